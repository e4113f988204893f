/*
 * A flying enemy whose script sits on a child object, while the parent holds the Rigidbody2D,
 * Animator and DeadCharacter. FixedUpdate pushes the parent left at speed until death. Trigger
 * contacts with the player or projectiles go through Hurt, which lowers health and shrinks the
 * health bar. At zero health Hurt plays the death clip, awards score and starts the death
 * animation. Update destroys the parent once the UFO leaves the screen to the left or bottom.
 */
using UnityEngine;
using System.Collections;

public class AlienUFO : MonoBehaviour
{
	public AudioClip dieClip;
	public AudioSource audioSource;
    public Transform healthBar;

    public float speed;
    public float health;
    public SpriteRenderer[] spriteRenderers;


    private float _currentHealth;
    private Score score;
    private bool isDead;
    private Transform parent;
    private Animator anim;
    private enum AnimParam { Dead};

    private void Awake()
    {
        parent = transform.parent;
        anim = parent.GetComponent<Animator>();
        _currentHealth = health;
        score = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<Score>();
    }

    private void Update()
    {
        Vector3 posOnScreen = Camera.main.WorldToViewportPoint(this.transform.position);
        if (posOnScreen.x < 0 || posOnScreen.y < 0)
            Destroy(parent.transform.gameObject);
    }

    private void FixedUpdate()
    {
        if (!isDead)
            parent.GetComponent<Rigidbody2D>().velocity = Vector3.left * speed;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {

		if (!isDead) {
			if (col.tag.Equals (Tags.Player.ToString ()))
            {
				// A storming player deals damage equal to full health, which kills the UFO in one
				// hit.
				if (InputManager.storming) Hurt(health);
				else
					col.GetComponent<Player>().Hurt();
			}
			else if (col.gameObject.tag.Equals(Tags.Stone.ToString()) || col.gameObject.tag.Equals(Tags.Plasma.ToString()))
            {
				// The projectile's RockControl supplies the damage, and its tag is passed on to
				// decide the score bonus.
				if (!isDead) Hurt(col.GetComponent<RockControl>().damage, col.gameObject.tag);
				Destroy (col.gameObject);
			}
        }
    }

    void Hurt(float damage, string power = null)
    {
        StartCoroutine(ChangeColor());
        this._currentHealth -= damage;
        this._currentHealth = Mathf.Clamp(this._currentHealth, 0, this.health);
        // The bar's x scale is the remaining fraction. For example, health 10 with 4 left gives
        // 0.4.
        this.healthBar.localScale = new Vector3(this._currentHealth / this.health, this.healthBar.localScale.y, 1);

        if (this._currentHealth <= 0)
        {
			audioSource.Stop();

			audioSource.clip = dieClip;
			audioSource.loop = false;
			audioSource.Play();
            // A plasma kill scores 1000, and any other kill scores 500.
            if (power!=null && power.Equals(Tags.Plasma.ToString()))
               score.UpdateScore(1000, power,transform.position);
            else
                score.UpdateScore(500, null, transform.position);
            anim.SetTrigger(AnimParam.Dead.ToString());
			parent.GetComponent<DeadCharacter>().enabled = true;
			parent.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            this.isDead = true;
        }

    }

    IEnumerator ChangeColor()
    {
        spriteRenderers[0].color = Color.red;
        spriteRenderers[1].color = Color.red;
        yield return new WaitForSeconds(0.1f);
        spriteRenderers[0].color = Color.white;
        spriteRenderers[1].color = Color.white;
    }
}
