/*
 * Keeps player state in static flags that other code reads and writes, and turns touch button
 * input into firing flags. Each frame, unless jumping, it casts rays down from the bottom corners
 * of the player's box collider onto the Ground layer to set isGrounded. While eligibleForDisable
 * is set, the same check ends flying mode once ground comes within reach. It also matches the
 * magnet object's active state to the magneto flag. Awake stores the scaled collider extents and
 * resets every flag, so values from an earlier scene do not carry over.
 */
using UnityEngine;

[RequireComponent(typeof (Player))]
public class InputManager : MonoBehaviour {

	public Transform target;

	public GameObject magnet;

	public static GameObject currentPlayer;

	public Transform minimumDistance;

	public static bool controlMovement;

	public static bool playerMoved;

	public static bool firing;

	public static bool running = true;

	public static bool flying;

	public static bool magneto;

	public static bool storming;

	public static bool isGrounded;

	public static bool jump;

	public static bool enableEvents = true;

	public static bool enablePlasma;

	public static bool eligibleForDisable;

	public static bool restart;

	public static bool isGameOver;

	public static bool fireGun;

	public static bool isDown;

	public static bool screenFading;

	private bool isShootingEnabled;

	private BoxCollider2D _boxCollider;

	private Vector2 size;

	private Vector2 center;

	private GameObject lastPlatform;

	private void Awake() {
	
		_boxCollider = GetComponent<BoxCollider2D> ();

		// Half extents of the collider in world units. Scale uses its absolute value so a mirrored
		// sprite still gives positive extents; a 1x2 box at scale (-2, 1) gives (1, 1).
		size = new Vector2 (_boxCollider.size.x * Mathf.Abs (transform.localScale.x), _boxCollider.size.y * Mathf.Abs (transform.localScale.y)) / 2;

		center = new Vector2 (_boxCollider.offset.x * Mathf.Abs (transform.localScale.x), _boxCollider.offset.y * Mathf.Abs (transform.localScale.y));

		currentPlayer = gameObject;
		
		ResetToDefault ();
	}

	private void OnEnable() {
	
		EasyButton.On_ButtonDown += new EasyButton.ButtonDownHandler(Shoot);
		EasyTouch.On_TouchStart += new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
		EasyButton.On_ButtonUp += new EasyButton.ButtonUpHandler(EasyButton_On_ButtonUp);

	}

	void EasyTouch_On_TouchStart (Gesture gesture)
	{
		isShootingEnabled = false;
	}
		
		/// <summary>
		/// isShootingEnabled latches after one press, so a held button fires once until button up
		/// or a new touch clears the latch. fireGun is set on every accepted press, but firing only
		/// when grounded and not flying.
		/// </summary>
		void Shoot( string buttonName) {
			
			// While the game is paused (timeScale 0 or below), presses are ignored.
			if (Time.timeScale <= 0)
				return;
			
			switch(buttonName) {
			case "Shoot" :
				
				if (!storming && !isShootingEnabled) {
					isShootingEnabled = true;
					if (!flying && isGrounded) {
			
						firing = true;
					}
					fireGun = true;
				}
				break;
			}
		}


	void EasyButton_On_ButtonUp (string buttonName)
	{
		isShootingEnabled = false;
	}

	void OnDisable() {
	
		UnsubscribeEvent ();
	}

	/// <summary>
	/// Unsubscribes the event.
	/// </summary>
	private void UnsubscribeEvent() {
		// Removing a newly built delegate works because delegates compare equal by target and
		// method.
		EasyButton.On_ButtonDown -= new EasyButton.ButtonDownHandler(Shoot);
		EasyTouch.On_TouchStart -= new EasyTouch.TouchStartHandler(EasyTouch_On_TouchStart);
		EasyButton.On_ButtonUp -= new EasyButton.ButtonUpHandler(EasyButton_On_ButtonUp);
	}
	
	private void Update() {

		if (!jump)
			CalculateOrigin ();

		if (magneto) {
		
			if (!magnet.activeSelf) {
			
				magnet.SetActive(true);
			}
		} else {
		
			if(magnet.activeSelf) {
			
				magnet.SetActive(false);
			}
		}

	}

	private void CalculateOrigin() {


		// A kinematic body skips the ground check, so isGrounded keeps its last value.
		if (GetComponent<Rigidbody2D>().isKinematic) {
		
			return;
		}

		Vector3 leftOrigin = transform.position + new Vector3 (center.x - size.x, center.y - size.y);
		Vector3 rightOrigin = transform.position + new Vector3 (center.x + size.x, center.y- size.y);

		if (!eligibleForDisable) {

			// The ray length is the vertical gap from the left corner down to target, so ground
			// counts only within that distance.
			float distance = Mathf.Abs (leftOrigin.y - target.position.y);

			Vector3 [] origins = { leftOrigin, rightOrigin };

			for (int i = 0; i < origins.Length; i++) {
			
				RaycastHit2D hit = Physics2D.Raycast (origins[i], Vector3.down, distance, 1 << LayerMask.NameToLayer (Layers.Ground.ToString()));

				Debug.DrawRay (origins[i], Vector3.down,Color.blue);

				if (hit && hit.collider != null) {

					// Stepping onto a different platform clears isDown, so the next Platform2
					// becomes solid again.
					if (lastPlatform && !lastPlatform.Equals (hit.collider.gameObject) && isDown) {
				
						isDown = false;
					}

					if (hit.collider.tag.Equals (Tags.Platform2.ToString ())) {

						// While isDown is set, a Platform2 collider becomes a trigger so the
						// player drops through it; otherwise it is kept solid.
						if (!isDown && hit.collider.isTrigger)
							hit.collider.isTrigger = false;
						else if (isDown && !hit.collider.isTrigger)
							hit.collider.isTrigger = true;


					}

					lastPlatform = hit.collider.gameObject;
					isGrounded = true;
					// The first hit ends the check, and the left corner is tested first.
					return;

				}

			}

			isGrounded = false;

		} else {

			// Landing from flight restores gravity and running, turns off PlayerFly, and turns on
			// blinking unless storming.
			Vector3 [] origins = {  rightOrigin, leftOrigin };

			float distance = Mathf.Abs (leftOrigin.y - minimumDistance.position.y);

			foreach (Vector3 o in origins) {

				RaycastHit2D hit = Physics2D.Raycast (o, Vector3.down, distance, 1 << LayerMask.NameToLayer (Layers.Ground.ToString()));
				
				Debug.DrawRay (o, Vector3.down, Color.yellow);
				
				if (hit && hit.collider != null) {

					flying = false;
					eligibleForDisable = false;

					isGrounded = true;
					
					GetComponent<Rigidbody2D> ().gravityScale = 1f;
					GetComponent<PlayerFly> ().enabled = false;

					if (!running)
						running = true;

					if (!storming )
						GetComponent<BlinkCharacter> ().enabled = true;
					return;

				}

			}
			
			isGrounded = false;
		}
	}

	private void ResetToDefault() {
	
		fireGun = false;

		controlMovement = false;
		
		playerMoved = false;
		
		firing = false;
		
		running = true;
		
		flying = false;
		
		magneto = false;
		
		storming = false;
		
		isGrounded = false;
		
		jump = false;
		
		enableEvents = true;
		
		enablePlasma = false;
		
		eligibleForDisable = false;
		
		restart = false;
		
		isGameOver = false;

		isDown = false;

		screenFading = false;
	}
}

public static class RendererExtensions
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		// This is true when the renderer's bounds overlap the camera frustum, even if the renderer
		// is hidden behind other objects.
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
