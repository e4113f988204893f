/*
 * Applies enemy contact damage. A collision with an Enemy-tagged object, at most once per
 * repeatDamagePeriod, removes damageAmount health bar steps, plays a hurt sound, flashes the body
 * red for a second and pushes the player.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
	public int damageAmount;
	public AudioClip playerHurt;
	public float hurtForce = 2f; //force to add when hit
	public float repeatDamagePeriod = 2f; //period of damage getting hit

	private float lastTimeHit;
	private SpriteRenderer bodyRenderer;
	
	private HealthBarUpdate healthBar;

	void Awake ()
	{
		healthBar = GameObject.Find ("Player - Health Bar").GetComponent<HealthBarUpdate> ();
	}

	void Start ()
	{
		bodyRenderer = GameObject.Find ("body").GetComponent<SpriteRenderer> ();
	}

	void Update ()
	{
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		// Strictly later than lastTimeHit plus the period: with 2 s and a hit at 10 s, the next
		// counts after 12 s; lastTimeHit starts at 0, so no hit counts in the first 2 s.
		if (col.gameObject.tag.Equals ("Enemy") && Time.time > lastTimeHit + repeatDamagePeriod)
		{
			TakeDamage ();
			lastTimeHit = Time.time;
		}
	}

	void TakeDamage ()
	{
		for (int i = 0; i < damageAmount; i++) {
			healthBar.RemoveHealth ();
		}
		GetComponent<AudioSource> ().PlayOneShot (playerHurt);
		StartCoroutine (ChangeColor ());
		ActForce ();
	}

	IEnumerator ChangeColor ()
	{
		bodyRenderer.color = Color.red;
		yield return new WaitForSeconds (1f);
		bodyRenderer.color = Color.white;
	}

	public void ActForce ()
	{
		// Pushes toward x = 0 with 1000 units of force; at x 3 the sign gives -1, and at x 0
		// Mathf.Sign gives 1, so the push goes left.
		float direction = Mathf.Sign (transform.position.x) * -1;
		Vector3 actionForce = Vector3.right * 1000f * direction;
		GetComponent<Rigidbody2D> ().AddForce (actionForce);
	}
}
