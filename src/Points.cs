/*
 * A bonus pickup: when the player touches it, it plays its sound, adds bonusPoints to the score at
 * its position and destroys itself.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
    public int bonusPoints = 1000;
	public AudioClip coinPicked;

    private Score score;

    void Awake()
    {
        score = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<Score>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag.Equals(Tags.Player.ToString()))
        {
			// PlayClipAtPoint uses its own temporary source, so the sound outlives this object.
			AudioSource.PlayClipAtPoint (coinPicked, transform.position);
            score.UpdateScore(bonusPoints, null, transform.position);
            Destroy(this.gameObject);
        }
    }
}
