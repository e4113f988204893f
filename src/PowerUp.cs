/*
 * Base for resettable pickups; each subclass restores its own state in RefreshPowers.
 */
using UnityEngine;

public abstract class PowerUp : MonoBehaviour
{
    public abstract void RefreshPowers();
}
