/*
 * Drives a ground enemy that walks toward the player, attacks when rays in front of it hit the
 * player or a cut point, and dies when damage drains its health. Start spawns a separate health
 * bar object, which Update keeps above the enemy and mirrored with it. On death, Update waits for
 * BlinkCharacter to turn itself off, then spawns an explosion, destroys the enemy and its bar, and
 * notifies WaveScript. FixedUpdate chooses attack, run or wait on each physics step, and trigger
 * contacts deal damage or start the tree-cutting animation.
 */
using UnityEngine;

public class Enemy: MonoBehaviour
{

	public float speed;
	public float raycastDistance;
	public LayerMask enemyMask;
	public int plasmaDamage;
	/// <summary>
	/// Starting health; it is also the divisor for the bar's fill fraction and is set to zero on
	/// death.
	/// </summary>
	public float Health;

	public Transform explosion;
	/// <summary>
	/// Holds the prefab until Start replaces it with the spawned instance, which lives outside the
	/// enemy's hierarchy and must be destroyed separately.
	/// </summary>
	public Transform healthBar;
	private Animator treeAnim;
	private Animator anim;
	private Player player;
	private BoxCollider2D _boxCollider;

	private enum AnimationParam
	{
		Attack,
		Running,
		Wait
	}
	
	/// <summary>
	/// Time the attack animation last began; the cut-point trigger resets it once more than
	/// timeWait seconds have passed.
	/// </summary>
	private float _startTime;
	/// <summary>
	/// Set by the ray scan and cleared at the end of each FixedUpdate, so it describes only the
	/// current step.
	/// </summary>
	private bool _hasHit;
	/// <summary>
	/// The bar's original scale, read only when the bar is zeroed on death.
	/// </summary>
	private Vector3 _healthScale;
	private bool _isDead;
	private float _currentHealth;
	private Transform _bar;
	private Score score;
	public float timeWait=3;

	// Use this for initialization
	void Start()
	{
		player = InputManager.currentPlayer.GetComponent<Player>();
		anim = GetComponent<Animator>();
		// Looks up a scene object by its exact name; if the object is absent, Start fails with a
		// null reference.
		treeAnim = GameObject.Find("Tree - 3").GetComponent<Animator>();
		_boxCollider = GetComponent<BoxCollider2D>();
		healthBar = Instantiate(healthBar,transform.position,Quaternion.identity)as Transform;
		_currentHealth = Health;
		// The spawned bar needs a child named Health, whose x scale shows the fill.
		_bar = healthBar.Find("Health");
		_healthScale = _bar.localScale;
		score = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<Score>();
	}

	// Update is called once per frame
	void Update()
	{
		if (_isDead)
		{
			// Hurt enables the blink on death, and the enemy stays until the blink has finished.
			// WaveScript is told after Destroy, which takes effect at the end of the frame.
			if(!GetComponent<BlinkCharacter>().enabled)
			{
				Instantiate(explosion, transform.position, Quaternion.identity);
				Destroy(healthBar.gameObject);
				Destroy(gameObject);
				GameObject.FindGameObjectWithTag(Tags.Wave.ToString()).GetComponent<WaveScript>().KillEnemies();
			}
		}

		// Only x is compared, but when it differs the bar is placed one unit above the enemy.
		if (healthBar.position.x != transform.position.x) {
			Vector3 _original = transform.position;
			_original.y += 1f;
			healthBar.position = _original;
		}

		// Mirrors the bar whenever the enemy flips, so their facing stays matched.
		if (Mathf.Sign(transform.localScale.x) != Mathf.Sign(healthBar.localScale.x)) {
			Vector3 _scale = healthBar.localScale;
			_scale.x *= -1;
			healthBar.localScale = _scale;
		}

	}

	void FixedUpdate()
	{
		if (!_isDead) {
			Vector3 _viewportPos = Camera.main.WorldToViewportPoint (transform.position);
			// Once the enemy's x reaches the right edge of the viewport or passes inside it,
			// physics stops pushing it and its collider becomes a trigger, so contacts arrive
			// through OnTriggerEnter2D.
			if (_viewportPos.x <= 1) {
				GetComponent<Rigidbody2D>().isKinematic = true;
				GetComponent<Collider2D>().isTrigger = true;
			}

			Vector2 _offset = new Vector2 (_boxCollider.offset.x, _boxCollider.offset.y);
			Vector2 _size = new Vector2 (_boxCollider.size.x, _boxCollider.size.y) / 2;
			float _dir = Mathf.Sign (transform.localScale.x);
			// Both ray origins sit on the front edge of the collider in the facing direction; the
			// top is at offset.y plus half height, the bottom at offset.y minus half height.
			Vector3 _topPos = transform.position + new Vector3 (_size.x * _dir + _offset.x * _dir, _offset.y + _size.y);
			Vector3 _botPos = transform.position + new Vector3 (_size.x * _dir + _offset.x * _dir, _offset.y - _size.y);
				
			// Casts a forward ray every 0.5 units from the bottom edge to the top edge. For
			// example, a collider of height 2 with offset 0 gives origins at −1, −0.5, 0, 0.5 and
			// 1 relative to the transform: five rays.
			while (_botPos.y <= _topPos.y) {
				RaycastHit2D hitInfo = Physics2D.Raycast (_botPos, _dir * Vector3.right, raycastDistance, enemyMask);
					
				Debug.DrawRay (_botPos, _dir * Vector3.right, Color.blue);
				if (hitInfo && hitInfo.collider) {
					if (hitInfo.collider.tag.Equals (Tags.Player.ToString ()) || hitInfo.collider.tag.Equals (Tags.CutPoint.ToString ())) {
						_hasHit = true;
						break;
					}
				}
					
				_botPos.y += 0.5f;
			}


			// When nothing is ahead, the enemy moves at its speed in the chosen direction and
			// keeps its vertical velocity; a direction of zero means it stands and waits.
			if (!_hasHit) {
				float _direction = GetDirection ();
				GetComponent<Rigidbody2D>().velocity = new Vector2 (_direction * speed, GetComponent<Rigidbody2D>().velocity.y);
				ControlAnimation (_direction == 0 ? AnimationParam.Wait : AnimationParam.Running);
			} else {
				ControlAnimation (AnimationParam.Attack);
			}

			_hasHit = false;
		} else {
			// A dead enemy is held in place until Update removes it.
			GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Returns −1, 0 or +1. The enemy keeps walking the way it faces, stops when the player is
	/// within one player-collider width of it on either side, and flips only when the player is
	/// more than that width behind it. For example, facing right at x=0 with width 1: a player at
	/// 0.5 or −0.5 gives 0, a player at 3 gives +1, and a player at −2 flips the enemy and gives
	/// −1.
	/// </summary>
	float GetDirection()
	{
		float _direction = 0;
		float _playerRange = player.GetComponent<BoxCollider2D> ().size.x;
		if (transform.localScale.x < 0) {
			if((transform.position.x - player.transform.position.x) < _playerRange)
			{
				if(player.transform.position.x < transform.position.x)
				{
					_direction = 0;
				}
				else
				{
					if(player.transform.position.x > transform.position.x)
					{
						if((player.transform.position.x - transform.position.x) > _playerRange)
						{
							Flip();
							_direction = Mathf.Sign(transform.localScale.x);
						}
					}
					else
					{
						_direction = Mathf.Sign(transform.localScale.x);
					}
				}
			}
			else
			{
				if(player.transform.position.x > transform.position.x)
				{
					if((player.transform.position.x - transform.position.x) > _playerRange)
					{
						Flip();
						_direction = Mathf.Sign(transform.localScale.x);
					}
				}
				else
				{
					_direction = Mathf.Sign(transform.localScale.x);
				}
			}
		} else {
			if((player.transform.position.x - transform.position.x) < _playerRange)
			{
				if(player.transform.position.x > transform.position.x)
				{
					_direction = 0;
				}
				else
				{
					if(player.transform.position.x < transform.position.x)
					{
						if((transform.position.x - player.transform.position.x) > _playerRange)
						{
							Flip();
							_direction = Mathf.Sign(transform.localScale.x);
						}
					}
					else
					{
						_direction = Mathf.Sign(transform.localScale.x);
					}
				}
			}
			else
			{
				if(player.transform.position.x < transform.position.x)
				{
					if((transform.position.x - player.transform.position.x) > _playerRange)
					{
						Flip();
						_direction = Mathf.Sign(transform.localScale.x);
					}
				}
				else
				{
					_direction = Mathf.Sign(transform.localScale.x);
				}
			}
		}
		return _direction;
	}

	/// <summary>
	/// Turns the enemy toward the player without moving it; an equal x counts as the player being
	/// to the right.
	/// </summary>
	void FollowPlayer()
	{
		if (player.transform.position.x < transform.position.x) {
			if(Mathf.Sign(transform.localScale.x) > 0)
			{
				Flip();
			}
		} else {
			if(Mathf.Sign(transform.localScale.x) < 0)
			{
				Flip();
			}
		}
	}

	/// <summary>
	/// Keeps the Attack and Wait animator bools exclusive: Attack and Wait each set their own bool
	/// and clear the other, while Running clears both. Each bool is written only when it changes,
	/// and entering Attack records _startTime.
	/// </summary>
	void ControlAnimation(AnimationParam param)
	{
		switch (param) {
		case AnimationParam.Attack:
			if(!anim.GetBool(AnimationParam.Attack.ToString()))
			{
				anim.SetBool(AnimationParam.Attack.ToString(),true);
				_startTime = Time.time;
			}
			
			if(anim.GetBool(AnimationParam.Wait.ToString()))
			{
				anim.SetBool(AnimationParam.Wait.ToString(),false);
			}
			break;

		case AnimationParam.Running:
			if(anim.GetBool(AnimationParam.Attack.ToString()))
			{
				anim.SetBool(AnimationParam.Attack.ToString(),false);
			}

			if(anim.GetBool(AnimationParam.Wait.ToString()))
			{
				anim.SetBool(AnimationParam.Wait.ToString(),false);
			}
			break;

		case AnimationParam.Wait:
			if(anim.GetBool(AnimationParam.Attack.ToString()))
			{
				anim.SetBool(AnimationParam.Attack.ToString(),false);
			}

			if(!anim.GetBool(AnimationParam.Wait.ToString()))
			{
				anim.SetBool(AnimationParam.Wait.ToString(),true);
			}
			break;
		}

	}

	/// <summary>
	/// Damage reaching the remaining health kills the enemy.
	/// </summary>
	public void Hurt(float damage)
	{
		// For example, with Health 100 and 30 left, damage 30 kills (0 ≤ 0), while damage 10
		// leaves 20 and a bar x scale of 0.2. On death Health becomes 0, so the bar's x scale is
		// 0, and the animation freezes while BlinkCharacter runs.
		if ((_currentHealth - damage) <= 0) {
			Health = 0;
			GetComponent<BlinkCharacter>().enabled = true;
			_isDead = true;
			_bar.localScale = new Vector3 (_healthScale.x * Health * 0.01f, _bar.localScale.y, 1);
			anim.speed = 0;
		} else {
			_currentHealth -= damage;
			_bar.localScale = new Vector3 (_currentHealth / Health, _bar.localScale.y, 1);
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Contacts are ignored once the enemy is dead.
		if (!_isDead) {
			// A cut point starts the tree-cutting trigger unless that state is already playing.
			if (col.tag.Equals (Tags.CutPoint.ToString ())) {
				if(!treeAnim.GetCurrentAnimatorStateInfo(0).IsName("TreeCutting"))
				{
					treeAnim.SetTrigger("IsCutting");
				}
				if(Time.time - _startTime > timeWait) _startTime = Time.time;
			}
			else if(col.tag.Equals(Tags.Player.ToString()))
			{
				// A storming player takes no harm and instead hurts the enemy by 0.1.
				if(InputManager.storming)
				{
					Hurt(0.1f);
				}
				else 
				{
					player.Hurt();
				}
			}
			else if(col.tag.Equals(Tags.Stone.ToString()) || col.tag.Equals(Tags.Plasma.ToString()))
			{
				// A stone carries its own damage in RockControl, while plasma uses plasmaDamage;
				// the projectile is destroyed in both cases.
				Hurt(col.tag.Equals(Tags.Stone.ToString()) ? col.GetComponent<RockControl>().damage : plasmaDamage);
				Destroy(col.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Negates the x scale. The sign of that scale sets the ray direction, the movement and the
	/// bar's mirroring.
	/// </summary>
	void Flip()
	{
		Vector3 _scale = transform.localScale;
		_scale.x *= -1;
		transform.localScale = _scale;
	}
}
