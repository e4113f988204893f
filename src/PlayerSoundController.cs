/*
 * Plays the player's state sounds on one AudioSource. Each On method switches to its clip only
 * when that clip is not already assigned, stopping whatever played, so repeated calls do not
 * restart a sound. Walking, flying and storming loop, while jumping and dying play once. Walking
 * and jumping are ignored while flying, jumping also needs the player airborne, and flying needs
 * the flying flag.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerSoundController : MonoBehaviour
{
    public AudioClip walking;
    public AudioClip jumping;
    public AudioClip dead;
    public AudioClip flying;
    public AudioClip storming;

    private AudioSource audioSource;

    void Awake()
    {
        this.audioSource = GetComponent<AudioSource>();
    }

    public void OnWalking()
    {
        if (!InputManager.flying)
        {
            if (audioSource.clip != walking)
            {
                this.audioSource.Stop();
                this.audioSource.clip = walking;
                this.audioSource.loop = true;
                this.audioSource.Play();
            }
        }
    }

    public void OnJumping()
    {
        if (!InputManager.flying)
        {
            if (!InputManager.isGrounded)
            {
                // Compares the assigned clip, not whether it is playing, so after a jump sound
                // ends another plays only once a different clip has been assigned.
                if (audioSource.clip != jumping)
                {
                    this.audioSource.Stop();
                    this.audioSource.clip = jumping;
                    this.audioSource.loop = false;
                    this.audioSource.Play();
                }
            }
        }
    }

    public void OnDying()
    {
        if (audioSource.clip != dead)
        {
            this.audioSource.Stop();
            this.audioSource.clip = dead;
            this.audioSource.loop = false;
            this.audioSource.Play();
        }
    }

    public void OnStorming()
    {
        // Runs whatever the flying or grounded flags say.
        if (audioSource.clip != storming)
        {
            this.audioSource.Stop();
            this.audioSource.clip = storming;
            this.audioSource.loop = true;
            this.audioSource.Play();
        }
    }

    public void OnFlying()
    {
        Debug.Log("flying " );
        if (InputManager.flying)
        {
            if (audioSource.clip != flying)
            {
                this.audioSource.Stop();
                this.audioSource.clip = flying;
                this.audioSource.loop = true;
                this.audioSource.Play();
            }
        }
    }

    public void OnWait()
    {
        // Clears the clip too, so a following call for the same clip plays it again.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
            audioSource.clip = null;
        }
    }
}
