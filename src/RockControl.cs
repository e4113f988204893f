/*
 * Moves a thrown rock along x in the direction the player faced when it spawned.
 */
using UnityEngine;

public class RockControl : MonoBehaviour
{
	public float damage = 1f;
	public float speed = 5f;

	private Transform player;
	private float direction;

	void Awake ()
	{
	    player = InputManager.currentPlayer.transform;

        var scale = player.localScale;

        direction = Mathf.Sign (scale.x);
	}

	void FixedUpdate ()
	{
		// Set every step, so y stays 0 and the speed constant; scale.x -1 and speed 5 give (-5,
		// 0).
		GetComponent<Rigidbody2D>().velocity = Vector2.right * direction * speed;
	}
}
