/*
 * Moves and collects one coin. While the magnet power is on, Update latches the coin once it is
 * within coinDistance of the magnet in x, then drags it toward the magnet each frame. When the
 * power ends, a latched coin jumps back to its start. OnTriggerEnter2D collects the coin when it
 * touches the magnet, or the player when the magnet power is off: it plays a sound, hides the
 * coin, resets its position and adds one coin to the score.
 */
using UnityEngine;

public class CoinsController : MonoBehaviour
{
	public AudioClip coinPicked;
	
	private float coinDistance = 5f;
	private float speed = 10f;
	private bool pathDetected;	

	private Vector3 startPosition;

	private Transform player;

	private Score labels;

	void Start ()
	{
		// Local start position, restored after collection or when the magnet turns off.
		startPosition = transform.localPosition;
		labels = GameObject.FindGameObjectWithTag (Tags.GUI.ToString ()).GetComponent<Score> ();
		player = InputManager.currentPlayer.transform;
	}
	
	void Update ()
	{
		
		if (InputManager.magneto)
		{
			var magnetObject = GameObject.FindGameObjectWithTag(Tags.Magnet.ToString());

			if (magnetObject && magnetObject.activeSelf)
			{
				var magnet = magnetObject.transform;

				if (pathDetected)
				{
					if (Vector3.Distance(magnet.position, transform.position) > 0.1f)
					{
						// Moves at speed units per second along the unit direction; with speed 10
						// and a 0.02 s frame that is 0.2 units, stopping within 0.1 of the magnet.
						var target = magnet.position - transform.position;
						target.Normalize();
						transform.Translate(
							target.x * speed * Time.deltaTime,
							target.y * speed * Time.deltaTime,
							0
							);
				}
				}
				else
				{
					// Coins on either side of the magnet qualify within coinDistance. For example, a
					// coin at -3 and a magnet at 0 gives 3, which is within 5.
					var distance = Mathf.Abs(transform.position.x - magnet.position.x);

					if (distance <= coinDistance)
					{
						pathDetected = true;
					}
				}
			}
		}
		else if(pathDetected)
		{
			transform.localPosition = startPosition;
			pathDetected = false;
		}
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (InputManager.magneto)
		{
			if (col.tag.Equals(Tags.Magnet.ToString()))
			{
				player.GetComponent<AudioSource>().PlayOneShot(coinPicked);
				pathDetected = false;
				// Deactivation stops Update; the coin keeps its start position for when it is
				// turned on again.
				gameObject.SetActive (false);
				transform.localPosition = startPosition;
				labels.AddCoin (1);
			}
		}
		else if(col.tag.Equals(Tags.Player.ToString()))
		{
			player.GetComponent<AudioSource>().PlayOneShot(coinPicked);
			gameObject.SetActive(false);
			transform.localPosition = startPosition;
			labels.AddCoin(1);
		}

	}
}
