/*
 * Drives the player from keyboard and mouse. Update reads input each frame, sets the long idle
 * animation flag, raises running jump and throw requests, and spawns a stone when a click hits the
 * Enemy layer. FixedUpdate applies movement or climbing velocity and turns those requests into
 * animator triggers, clearing each flag so it fires once. Touching a CutPoint1 or CutPoint2
 * collider turns the player sideways onto that point and starts a climb that ends when an upward
 * ray hits something.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{

	public float speed = 5f;
	public Transform stone;
	public float maxIdleTimeAllowed = 4f;

	private bool runningJump;
	private bool throwLeft;
	private bool throwRight;

	private bool grounded;
	public Animator anim;
	private bool allowClimb;
	private Transform groundCheck;

	private Vector3 cutPointPosition;

	private float lastTimeMoved;
	private float lastTimeJumped;
	
	public Transform leftPoint;
	public Transform rightPoint;

	public LayerMask jumpLayerMask;

	void Awake ()
	{
		groundCheck = transform.Find ("groundCheck");
	}

	void Update ()
	{
		// longIdle switches on after more than maxIdleTimeAllowed seconds without an arrow key and
		// off again on the next move; with 4 s and a last move at 10 s, it turns on once Time.time
		// passes 14.
		if (!anim.GetBool ("longIdle") && Time.time - lastTimeMoved > maxIdleTimeAllowed)
		{
			anim.SetBool ("longIdle", true);
		}
		else if (anim.GetBool ("longIdle") && Time.time - lastTimeMoved <= maxIdleTimeAllowed)
		{
			anim.SetBool ("longIdle", false);
		}

		var start = transform.position;
		start.y += 0.5f;
		// Line from half a unit above the player down to groundCheck, on jumpLayerMask only;
		// finding no collider on it is the condition for a running jump.
		var hit = Physics2D.Linecast (start, groundCheck.position, jumpLayerMask);

		Debug.DrawLine (start, groundCheck.position, Color.red);

		if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.LeftArrow))
		{
			lastTimeMoved = Time.time;

			if (hit.collider == null)
			{
				// 0 means no jump yet; otherwise a new jump needs more than 1 s since the last,
				// e.g. a jump at 3 s allows the next after 4 s.
				if (lastTimeJumped == 0f)
				{
					runningJump = true;
				}
				else if (Time.time - lastTimeJumped > 1f)
				{
					runningJump = true;
				}
			}
		}

		if (Input.GetMouseButtonDown (0) && Time.timeScale != 0)
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// Casts along the camera ray through the cursor and keeps only colliders on the Enemy
			// layer, so clicks elsewhere throw nothing.
			RaycastHit2D[] hits = Physics2D.RaycastAll (ray.origin, ray.direction, Mathf.Infinity, 1 << LayerMask.NameToLayer ("Enemy"));

			if (hits.Length > 0)
			{
				var point = Vector3.zero;
				// The side of the click from the player; Mathf.Sign returns 1 for zero, so a click
				// level with the player throws right.
				var sign = Mathf.Sign (ray.origin.x - transform.position.x);
				if (sign < 0)
				{
					throwLeft = true;
					point = leftPoint.position;
				}
				else if (sign >= 0)
				{
					throwRight = true;
					point = rightPoint.position;
				}

				// The stone spawns at the chosen side point; the animator trigger follows in
				// FixedUpdate.
				Instantiate (stone, point, Quaternion.identity);
			}
		}
	}

	void FixedUpdate ()
	{
		// Cache the horizontal input.
		float h = Input.GetAxis ("Horizontal");

		// While climbing, the player moves straight up at speed until the short upward ray hits,
		// then stands upright at the hit point.
		if (allowClimb)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, speed);

			RaycastHit2D hit = Physics2D.Raycast (transform.position, Vector2.up, 0.5f);

			if (hit)
			{
				transform.rotation = Quaternion.identity;
				transform.position = hit.point;
				allowClimb = false;
			}
		}
		else if (h * GetComponent<Rigidbody2D>().velocity.x < speed)
		{
			// Skipped only while input and velocity share a sign at speed or beyond: with speed 5,
			// h 1 and velocity.x 5 the product is 5, not below 5; with h 0 it runs and stops
			// horizontal motion.
			GetComponent<Rigidbody2D>().velocity = new Vector2 (h * speed, GetComponent<Rigidbody2D>().velocity.y);

			//animator is controlling horizontal direction as well
			anim.SetFloat ("Speed", h);

			var pos = transform.position;
			// World x of the screen's right edge at depth 10; the player is clamped between minus
			// and plus this value.
			var max = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 10)).x;

			pos.x = Mathf.Clamp (transform.position.x, -1 * max, max);

			transform.position = pos;
		}

		if (runningJump)
		{
			anim.SetTrigger ("Jump");
			lastTimeJumped = Time.time;
			runningJump = false;
		}

		if (throwLeft)
		{
			anim.SetTrigger ("ThrowLeft");
			throwLeft = false;
		}

		if (throwRight)
		{
			anim.SetTrigger ("ThrowRight");
			throwRight = false;
		}
	}


	void OnCollisionEnter2D (Collision2D col)
	{
		if (col.collider.tag.Equals ("CutPoint1"))
		{
			// Turns the player 90 degrees and puts it on the cut point; FixedUpdate then climbs.
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 90));
			transform.position = col.transform.position;
			allowClimb = true;
		}
		else if (col.collider.tag.Equals ("CutPoint2"))
		{
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -90));
			transform.position = col.transform.position;
			allowClimb = true;
		}
	}
}
