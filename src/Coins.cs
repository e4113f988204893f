/*
 * Re-enables collectables for a new run: RefreshPowers walks every descendant of this transform
 * recursively and turns back on any that are inactive.
 */
using UnityEngine;

public class Coins : PowerUp
{
    public override void RefreshPowers()
    {
        updatePowers(transform);
    }

    void updatePowers(Transform coins)
    {
        foreach (Transform coin in coins)
        {
            if (!coin.gameObject.activeSelf)
            {
                coin.gameObject.SetActive(true);
            }

            updatePowers(coin);
        }
    }
}
