/*
 * Groups a power transform and an explosion transform with a lifetime value for each.
 */
using UnityEngine;

[System.Serializable]
public class Powers
{
	public Transform power;
	public float powerLifeTime;
	public Transform explosion;
	public float explosionLifeTime;
}
