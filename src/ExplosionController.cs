/*
 * Mirrors the explosion in x to match the player's facing: a player scale.x of -1 turns a scale.x
 * of 2 into -2.
 */
using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    private Transform player;

	void Start ()
    {
        player = InputManager.currentPlayer.transform;

        var direction = Mathf.Sign (player.localScale.x);

        var scale = transform.localScale;
        scale.x = scale.x * direction;

        transform.localScale = scale;
	}
}
