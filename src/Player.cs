/*
 * Base class for the controllable character. FixedUpdate drives forward running and jumps from
 * shared InputManager flags. Update turns those flags into Movement states for the subclass's
 * ControlPlayerAnimation and fires shots. Hurt spends health from the shared PlayerInfo. Death
 * comes from running out of health or from falling below the camera view; after a health death
 * Update also spawns blood, stops camera follow and enables DeadCharacter, and in both cases a
 * coroutine waits secondsWait, then pauses audio and sets the game-over flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody2D))]
public abstract class Player : MonoBehaviour
{
	public float upJumpForce;
	public Transform bloodSplatter;
	/// <summary>
	/// Index 0 is fired with the laser clip and index 1 with the plasma clip.
	/// </summary>
	public List<Powers> powers;
	public Transform firePoint;
	public float secondsWait;
	public float maxSpeed=5;
	public AudioClip hurt;
	public AudioClip laserClip;
	public AudioClip plasmaClip;

	private enum Direction
	{
		Left,
		Right
	}
	
	public enum Movement
	{
		Flying,
		Controlling,
		Running,
		Waiting,
		Jumping,
		Attack,
		Storming,
		Dead,
		JumpBegin
	}

	private HealthBarUpdate healthBar;
	private PlayerInfo playerInfo;
	private Score score;
	private float lastPosition;
	/// <summary>
	/// True after a fall or once the death effects have run, which stops Update from repeating
	/// them.
	/// </summary>
	private bool hasFell;
	/// <summary>
	/// The coroutine sets this before its first yield, so the game-over wait starts only once.
	/// </summary>
	private bool isCoroutineStarted;
	private bool isDead;

	public abstract void ControlPlayerAnimation (Movement movement);

	// Use this for initialization
	private void Start ()
	{
		healthBar = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<HealthBarUpdate>();
		playerInfo = Singleton<PlayerInfo>.Instance;
		lastPosition = transform.position.x;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (isDead) {
			if (!hasFell && !isCoroutineStarted) {
				// The instance overwrites the prefab field and is destroyed after its particle
				// system's duration.
				bloodSplatter = Instantiate (bloodSplatter, transform.position, Quaternion.identity)as Transform;
				Destroy (bloodSplatter.gameObject, bloodSplatter.GetComponent<ParticleSystem> ().duration);
				StartCoroutine (WaitAndShowGameOverScreen ());
				if (Camera.main.GetComponent<CameraFollow> ().enabled) {
					Camera.main.GetComponent<CameraFollow> ().enabled = false;
				}
				GetComponent<DeadCharacter> ().enabled = true;
				ControlPlayerAnimation (Movement.Dead);
				
				hasFell = true;
			} else if (!isCoroutineStarted) {
				StartCoroutine (WaitAndShowGameOverScreen ());
			}
		} else {
			// A firing request plays the attack animation once and is consumed; a shot spawns only
			// if fireGun is also set.
			if (InputManager.firing) {
				ControlPlayerAnimation (Movement.Attack);
				if (InputManager.fireGun) {
					StartShooting ();
				}
				InputManager.firing = false;
			} 

			// Storming takes priority over flying, flying over being airborne, and airborne over
			// grounded. While flying or airborne, a shot also fires whenever fireGun is set.
			if (InputManager.storming) {
				ControlPlayerAnimation (Movement.Storming);
			} else {
					if (InputManager.flying) {
						ControlPlayerAnimation (Movement.Flying);
						if (InputManager.fireGun) {
							StartShooting ();
						}
					} else {
						if (!InputManager.isGrounded) {
						if(InputManager.isDown) {ControlPlayerAnimation(Movement.JumpBegin);} else {
							ControlPlayerAnimation (Movement.Jumping);
						}
							if (InputManager.fireGun) {
								StartShooting ();
							}
						} else {
							if (InputManager.running) {
								ControlPlayerAnimation (Movement.Running);
							} else {
								ControlPlayerAnimation (Movement.Waiting);
							}
						}
					}
				}
			}
	}

	/// <summary>
	/// Ignored while dead or blinking, so the blink after each hit gives a short invulnerability.
	/// For example, health 1 drops to 0; health is then reset to maxHealth and the player is marked
	/// dead, with no hurt sound.
	/// </summary>
	public void Hurt ()
	{
		if(!isDead && !GetComponent<BlinkCharacter>().enabled)
		{
			playerInfo.health--;
			healthBar.RemoveHealth();
			if (playerInfo.health <= 0) {
				playerInfo.health = playerInfo.maxHealth; 
				isDead = true;
			} else {
				GetComponent<AudioSource>().PlayOneShot(hurt);
				GetComponent<BlinkCharacter>().enabled = true;
			}
		
		}
	}
	
	private void FixedUpdate()
	{
		if (!isDead) {
			Vector3 _viewportPos = Camera.main.WorldToViewportPoint (transform.position);
			// Falling below the bottom of the view kills the player, and the blood, camera and
			// DeadCharacter steps are skipped.
			if (_viewportPos.y < 0) {
				hasFell = true;
				isDead = true;
			} else {
				if (InputManager.running) {
					if (InputManager.isGrounded || InputManager.flying) {
						// Running always faces right, so a negative x scale is flipped back.
						if (transform.localScale.x < 0) {
							Vector3 _scale = transform.localScale;
							_scale.x *= -1;
							transform.localScale = _scale;
						}

						// A pending jump replaces the vertical velocity with upJumpForce and is
						// consumed; otherwise the horizontal speed is set to maxSpeed and vertical
						// motion is kept.
						if(InputManager.jump )
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, upJumpForce);
							InputManager.jump = false;
						}
						else
						{
							Vector2 _projectedVelocity = new Vector2(maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
							GetComponent<Rigidbody2D>().velocity = _projectedVelocity;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// When horizontal speed exceeds the limit, the whole velocity is rescaled along its direction
	/// to that length. For example, (6,8) with a limit of 5 becomes (3,4).
	/// </summary>
	private void ClampSpeed(float maxSpeed)
	{
		if(Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > maxSpeed)
		{
			Vector3 _currentVelocity = GetComponent<Rigidbody2D>().velocity.normalized;
			_currentVelocity *= maxSpeed;
			GetComponent<Rigidbody2D>().velocity = _currentVelocity;
		}
	}
	
	private IEnumerator WaitAndShowGameOverScreen()
	{
		// Stops the body before waiting, so the player does not drift during the death delay.
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		isCoroutineStarted = true;
		yield return new WaitForSeconds(secondsWait);
		AudioListener.pause = true;
		InputManager.isGameOver = true;
	}

	private void StartShooting()
	{
		int _index = 0;
		if (InputManager.enablePlasma) {
			GetComponent<AudioSource>().PlayOneShot(plasmaClip);
			_index = 1;
		} else {
			GetComponent<AudioSource>().PlayOneShot(laserClip);
		}

		Transform _explosion = Instantiate (powers[_index].explosion, firePoint.position, Quaternion.identity) as Transform;
		Transform _power = Instantiate (powers [_index].power, firePoint.position, Quaternion.identity) as Transform;

		// The muzzle explosion is parented to firePoint so it follows the gun, while the
		// projectile moves freely; each is destroyed after its own lifetime.
		_explosion.parent = firePoint;
	
		Destroy (_explosion.gameObject, powers[_index].explosionLifeTime);
		Destroy (_power.gameObject, powers[_index].powerLifeTime);
		// Clearing fireGun makes each request spawn exactly one shot.
		InputManager.fireGun = false;
	}
}
