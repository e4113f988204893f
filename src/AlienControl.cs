/*
 * An enemy that walks along ground platforms and probes around itself with short raycasts each
 * frame to find the player and the floor. Update runs the left and top probes until one of them
 * lands an attack, and runs the ground probe until the alien falls. The ground probe sets _onFloor
 * and lastPlatform. FixedUpdate uses _onFloor to decide whether to walk, and Update uses both to
 * decide whether to drop the alien. Stones and plasma entering its trigger kill it and award
 * score, as does touching a storming player. Kill is the one death path shared by these cases.
 */
using UnityEngine;
using System.Collections;

public class AlienControl : MonoBehaviour
{
    
	public AudioClip dieClip;
    public Transform groundCheck;
    public float maxSpeed;
	public SpriteRenderer alienRenderer;


	private enum Directions { Left, Top, Ground };
	private bool _isDead;
	private BoxCollider2D _boxCollider;
	private Vector2 _size;
	private Vector2 _center;
	private bool _onFloor;
	private bool _hasFell;
	private bool _hasAttacked;
	private string lastPlatform;
	private GameObject _message;
	private Score score;
	private Animator anim;
	private bool isPlatform2Enabled;

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
        // Half of the collider's world extents, using absolute scale so a mirrored sprite still
        // gets positive sizes. For example, collider size (1, 2) with scale (-2, 1) gives (1, 1).
        _size = new Vector2(_boxCollider.size.x * Mathf.Abs(transform.localScale.x), _boxCollider.size.y * Mathf.Abs(transform.localScale.y)) / 2;
        _center = new Vector2(_boxCollider.offset.x * Mathf.Abs(transform.localScale.x), _boxCollider.offset.y * Mathf.Abs(transform.localScale.y));
        score = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<Score>();
        anim = GetComponent<Animator>();
		// Starting at Platform2 means the fall branch in Update, which only drops an alien whose
		// last platform is Platform, cannot fire before the ground probe has hit anything.
		lastPlatform = Tags.Platform2.ToString ();
    }

    private void Start()
    {
        // Physical contact with the player is switched off, so player contact is found only by the
        // raycasts in ComputeRayCast. InputManager.currentPlayer must already exist by the time
        // Start runs.
        Physics2D.IgnoreCollision(InputManager.currentPlayer.GetComponent<Collider2D>(), _boxCollider, true);
    }

    /// <summary>
    /// Casts two rays from opposite corners of the collider and stops at the first hit. Left and
    /// Top test the player layer over the given distance. Ground tests the ground layer and
    /// replaces the distance with its own.
    /// </summary>
    private void ComputeRayCast(Directions direction, float distance = .1f)
    {
        switch (direction)
        {
            case Directions.Left:
                {
                    // Both rays start on the collider's left edge, one at each vertical corner,
                    // and are cast leftwards.
                    Vector3 bottom = transform.position + new Vector3(_center.x - _size.x, _center.y + _size.y);
                    Vector3 top = transform.position + new Vector3(_center.x - _size.x, _center.y - _size.y);
                    Vector3[] vectors = { top, bottom };
                    foreach (Vector3 v in vectors)
                    {
                        RaycastHit2D hit = Physics2D.Raycast(v, Vector3.left, distance, 1 << LayerMask.NameToLayer(Layers.Player.ToString()));
                        Debug.DrawRay(v, Vector3.left * 1, Color.blue);
                        if (hit && hit.collider)
                        {
                            // While the player is storming, the alien dies instead of hurting the
                            // player. In both cases _hasAttacked stops all later Left and Top
                            // probes.
                            if (InputManager.storming) Kill();
                            else
                                InputManager.currentPlayer.GetComponent<Player>().Hurt();
                            _hasAttacked = true;
                            // Leaving the loop keeps a single contact to one effect per probe.
                            break;
                        }
                    }
                }
                break;
            case Directions.Top:
                {
                    Vector3 left = transform.position + new Vector3(_center.x - _size.x, _center.y + _size.y);
                    Vector3 right = transform.position + new Vector3(_center.x + _size.x, _center.y + _size.y);
                    Vector3[] vectors = { left, right };
                    foreach (Vector3 v in vectors)
                    {
                        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.up, distance, 1 << LayerMask.NameToLayer(Layers.Player.ToString()));
                        Debug.DrawRay(v, Vector3.up, Color.blue);
                        if (hit && hit.collider)
                        {
							if (InputManager.storming)
								Kill ();
							else
								InputManager.currentPlayer.GetComponent<Player>().Hurt();
                            _hasAttacked = true;
                            break;
                        }
                    }
                }
                break;
            case Directions.Ground:
                {
                    Vector3 left = transform.position + new Vector3(_center.x - _size.x, _center.y);
                    Vector3 right = transform.position + new Vector3(_center.x + _size.x, _center.y);

                    Vector3[] vectors = { left, right };
                    // Reset before probing, so it stays false when neither ray hits.
                    _onFloor = false;
                    foreach (Vector3 v in vectors)
                    {
                        // The ray runs from the collider's vertical centre down to groundCheck.
                        // For example, v.y = 3 and groundCheck at 1.5 give a length of 1.5, so the
                        // 2f passed from Update is not used.
                        distance = v.y - groundCheck.position.y;
                        RaycastHit2D hit = Physics2D.Raycast(v, Vector2.down, distance, 1 << LayerMask.NameToLayer(Layers.Ground.ToString()));
                        Debug.DrawRay(v, Vector3.down, Color.blue);
                        if (hit && hit.collider)
                        {
							lastPlatform = hit.collider.tag;
                            if (hit.collider.tag.Equals(Tags.Platform2.ToString()))
                            {
                                
								// On Platform2 the body becomes kinematic. If its bottom edge,
								// position.y - (_size.y - _center.y), sits below the hit point, it
								// is snapped up so that edge rests on the platform.
								if (!GetComponent<Rigidbody2D>().isKinematic) GetComponent<Rigidbody2D>().isKinematic = true;
                                if (transform.position.y - (_size.y - _center.y) < hit.point.y)
                                    transform.position = new Vector3(transform.position.x, hit.point.y + (_size.y - _center.y));
                            }
                            else
							if (isPlatform2Enabled) {
								// Once the alien has collided with Platform2, other ground also
								// keeps it kinematic. Otherwise physics is handed back to the
								// rigidbody.
								if (!GetComponent<Rigidbody2D>().isKinematic) GetComponent<Rigidbody2D>().isKinematic = true;
							} else
								if (GetComponent<Rigidbody2D>().isKinematic) GetComponent<Rigidbody2D>().isKinematic = false;


                            _onFloor = true;
                            break;
                        }
                    }
                }
                break;
			
        }
    }

    private void Update()
    {
		// Dead aliens skip every probe, but the off-screen and fall checks below still run.
		if (!_isDead) 
		{
			if (!_hasAttacked) 
			{ 
				ComputeRayCast (Directions.Left, .1f);
				if (!_hasAttacked)
					ComputeRayCast (Directions.Top, .1f);
			}
			if (!_hasFell)
				ComputeRayCast (Directions.Ground, 2f);
		}
        // A viewport x or y below 0 means the alien has left the screen to the left or bottom.
        Vector3 posOnScreen = Camera.main.WorldToViewportPoint(this.transform.position);
        if (posOnScreen.x < 0 || posOnScreen.y < 0)
            Destroy(gameObject);
        else if (posOnScreen.x <= 1.0d && posOnScreen.x >= 0 && !_onFloor && !_hasFell)
		{
			// An alien that is horizontally on screen and has lost the floor after a Platform tile
			// is dropped once. Its velocity is zeroed, gravity is raised, and its collider becomes
			// a trigger so it falls through. In every such case kinematic is cleared so gravity
			// can act.
			if(lastPlatform.Equals(Tags.Platform.ToString()))
			{
				_hasFell = true;
				GetComponent<Rigidbody2D>().velocity = Vector3.zero;
				GetComponent<Rigidbody2D>().gravityScale = 10f;
				GetComponent<Collider2D>().isTrigger = true;
			}
			GetComponent<Rigidbody2D>().isKinematic = false;
        }
            

    }

    private void FixedUpdate()
	{
		// The horizontal speed follows localScale.x, so a positive scale walks left and a negative
		// one walks right, only while the alien stands on something.
		if (!_isDead && _onFloor)
			GetComponent<Rigidbody2D>().velocity = transform.localScale.x * Vector3.left * maxSpeed;
       
    }

    /// <summary>
    /// When the x speed exceeds maxSpeed, the whole velocity is rescaled so its magnitude equals
    /// maxSpeed.
    /// </summary>
    private void ClampSpeed()
    {
        if (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
        {
            this.GetComponent<Rigidbody2D>().velocity = this.GetComponent<Rigidbody2D>().velocity.normalized * maxSpeed;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // A stone scores 200 and plasma scores 400. Any other tag leaves scoreValue at 0, so the
        // alien is left untouched.
        int scoreValue = 0;
        if (!_isDead)
        {
            if (col.gameObject.tag.Equals(Tags.Stone.ToString()))
            {
                scoreValue = 200;
            }
            else if (col.gameObject.tag.Equals(Tags.Plasma.ToString()))
            {
                scoreValue = 400;
            }
            if (scoreValue > 0)
            {
                _isDead = true;
                Kill();
                score.UpdateScore(scoreValue, col.gameObject.tag, transform.position);
                // The projectile is removed after scoring, so it cannot hit anything else.
                Destroy(col.gameObject);
            }
        }
    }

    void Kill()
    {
        _isDead = true;
        // ChangeColor tints the sprite red for 0.1 seconds as a hit flash.
        StartCoroutine(ChangeColor());
		GetComponent<AudioSource>().Stop();

		GetComponent<AudioSource>().clip = dieClip;
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().Play();

        anim.SetTrigger("IsDead");
		// Enabling DeadCharacter moves the alien and its children to the Dead layer and sorting
		// settings when that component starts.
		GetComponent<DeadCharacter>().enabled = true;
		GetComponent<Collider2D>().isTrigger = true;
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		GetComponent<Rigidbody2D>().gravityScale = 4f;
    }

	void OnCollisionEnter2D(Collision2D col)
	{
		// Records that the alien has ever touched Platform2, which keeps it kinematic on other
		// ground in ComputeRayCast.
		if (col.collider.tag.Equals (Tags.Platform2.ToString()))
			isPlatform2Enabled = true;

	}
    IEnumerator ChangeColor()
    {
        alienRenderer.color=Color.red;
		yield return new WaitForSeconds (0.1f);
		alienRenderer.color=Color.white;
    }
}
