/*
 * Turns on-screen up and down presses into shared InputManager flags or PlayerFly glide calls for
 * the current player's transform, which Start caches; up and down presses are ignored while time
 * is paused or events are disabled.
 */
using UnityEngine;

public class Buttons : MonoBehaviour
{
	Transform player;

	void Start()
	{
		player = InputManager.currentPlayer.transform;
	}

	public void OnUpClick()
	{
		if (Time.timeScale <= 0)
						return;
		Debug.Log ("button up with events " + InputManager.enableEvents + " and ground " + InputManager.isGrounded);
		if (InputManager.enableEvents) {
			if (InputManager.flying && player.GetComponent<PlayerFly> ().enabled) {
				player.GetComponent<PlayerFly> ().GlidePlayerUp ();
			}
			else if (InputManager.isGrounded) {
				// When grounded but flying without storming, an up press sets no jump.
				if(InputManager.flying && !InputManager.storming)
				{
					return;
				}
				InputManager.jump = true;
				InputManager.isDown = false;
			}
		}
	}

	public void OnDownClick()
	{
		if (Time.timeScale <= 0)
			return;
		if (InputManager.enableEvents) {

			if (InputManager.flying && player.GetComponent<PlayerFly> ().enabled) {
				player.GetComponent<PlayerFly> ().GlidePlayerDown ();
			}
			else if (InputManager.isGrounded) {
				InputManager.isDown = true;
			}
		}
	}

	/// <summary>
	/// A button release matters only while flying with PlayerFly enabled; it has no pause or event
	/// check.
	/// </summary>
	public void OnButtonUP()
	{
			if (InputManager.flying && player.GetComponent<PlayerFly>().enabled) {
				player.GetComponent<PlayerFly>().EasyButton_On_ButtonUp();
			}
	}
}
