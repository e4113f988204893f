/*
 * Defines the tag and layer name enums and a power-up pickup. The pickup computes its right edge
 * in Awake, and Update destroys its parent once that point passes the left edge of the camera
 * view. On player contact it plays a sound and spawns a timed effect. It then grants one power by
 * setting the matching InputManager flag and adding a progress bar, or for life adds health, and
 * destroys its parent.
 */
using UnityEngine;

public enum Layers { Player, Enemy, Ground, Dead, Slope, Magnet, Water }

/// <summary>
/// Names are turned into tag strings with ToString, so each must match a tag defined in the Unity
/// project.
/// </summary>
public enum Tags { GUI, Player, Platform, Platform2, Parent, Stone, Plasma, Magnet, CutPoint, Wave, Script }

public class TagsControl : MonoBehaviour
{
    public GameObject effect;

    public AudioClip powerCollectClip;

    public bool storm = false;
    public bool magnet = false;
    public bool helicap = false;
    public bool plasma = false;
    public bool life = false;

    private Vector3 actualPos;
    private ProgressBarPositionController controller;
    private HealthBarUpdate healthBar;

    private PlayerInfo playerInfo;

	void Awake () 
    {
        //get the actual pos
        actualPos = transform.position;
        // Right edge in x: position plus half the scaled collider width; x 10, scale 2 and width 1
        // give 11.
        actualPos.x += transform.localScale.x * GetComponent<BoxCollider2D>().size.x / 2;

        controller = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<ProgressBarPositionController>();

        healthBar = GameObject.FindGameObjectWithTag(Tags.GUI.ToString()).GetComponent<HealthBarUpdate>();

        playerInfo = Singleton<PlayerInfo>.Instance;
	}

    void Update()
    {
        //destroying object once leaving the screen
        var viewPos = Camera.main.WorldToViewportPoint(actualPos);
        
        // Left of the viewport; the parent object, and this one with it, is destroyed.
        if (viewPos.x < 0)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(Tags.Player.ToString()))
        {
            col.GetComponent<AudioSource>().PlayOneShot(powerCollectClip);

            effect = Instantiate (effect, transform.position, Quaternion.identity) as GameObject;
            // The effect lives for one particle system duration.
            Destroy (effect, effect.GetComponent<ParticleSystem> ().duration);

            // An else-if chain: only the first set flag, in the order storm, magnet, helicap,
            // plasma, life, is granted.
            if (storm)
            {
                
                if (!InputManager.storming)
                {
                    InputManager.storming = true; 
                }

                controller.AddStormProgressBar();
            }
            else if(magnet)
            {
                
                if (!InputManager.magneto)
                {
                    InputManager.magneto = true;
                    
                }
                controller.AddMagnetProgressBar();
            }
            else if (helicap)
            {
                
                // Turns scrolling on when the player is not already running.
                if (!InputManager.running)
                {
                    var scrollController = GameObject.FindGameObjectWithTag(Tags.Script.ToString()).GetComponent<ScrollController>();
                    scrollController.allowScrolling = true;
                    scrollController.enabled = true;
                }
                if (!InputManager.flying)
                {
                    InputManager.flying = true;
                    // Enabling PlayerFly runs its OnEnable, which starts the flight.
                    col.GetComponent<PlayerFly>().enabled = true;
                }
                controller.AddHeliCapProgressBar();
            }
            else if (plasma)
            {
                if (!InputManager.enablePlasma)
                {
                    InputManager.enablePlasma = true;
                }
                controller.AddPlasmaProgressBar();
            }
            else if(life) {
                // Raises the stored health and adds one health bar step.
                playerInfo.health++;
                healthBar.AddHealth();
            }

            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
