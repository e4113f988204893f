/*
 * Holds the player on a catapult and then launches them. When the player's trigger enters,
 * OnTriggerEnter2D makes their body kinematic, turns input events off and starts a timed pull.
 * FixedUpdate then moves the player from where they entered to the stretch point and redraws the
 * two elastic lines to follow. When the time runs out it restores physics, sets a fixed launch
 * velocity and snaps the lines back to minStretch. RefreshPowers must run first: it anchors the
 * lines, sets the ray origin that the line updates measure from, and re-arms the catapult by
 * clearing fire.
 */
using UnityEngine;

public class CatapultController : PowerUp
{
    public LineRenderer lineFront;
    public LineRenderer lineBack;

    public int stretchDistance;

    public Transform stretch;
    public Transform minStretch;
    private Ray catapultToStretch;

    public float timeTakenDuringLerp = 1f;
    public float catapultRightForce = 8.5f;
    public float catapultUpForce = 8f;

    private bool isLerping;
    private float timeStartedLerping;
    private Vector3 startPosition;

    private Transform player;
    private float playerRadius;
    /// <summary>
    /// Set on capture and cleared only by RefreshPowers, so the catapult fires once per refresh.
    /// </summary>
    private bool fire;

    void FixedUpdate()
    {
        //dragging during lerping
        if (isLerping)
        {
            //dragging update by timeStartedlerping
            float timeSinceStarted = Time.time - timeStartedLerping;

            //calculate a value from 0 - 1 stating dragging completeness
            float percentCompleted = timeSinceStarted / timeTakenDuringLerp;

            //check dragging complete
            if (percentCompleted > 1.0f)
            {
                // Reached once more than timeTakenDuringLerp seconds have passed. For example,
                // with 1 s, a step 0.5 s after capture has lerped the player halfway, and any step
                // after 1 s lands here. The body goes back to the physics simulation before the
                // launch velocity (catapultRightForce, catapultUpForce) is set.
                player.GetComponent<Rigidbody2D>().isKinematic = false;
                player.GetComponent<Rigidbody2D>().velocity = new Vector2(catapultRightForce, catapultUpForce);
                InputManager.enableEvents = true;
                isLerping = false;

                // Returns both line ends to minStretch now that the player has left.
                ResetDrag();
            }
            else
            {
                //perform dragging with lerping
                player.position = Vector3.Lerp(startPosition, stretch.position, percentCompleted);
                // Keeps the elastic ends on the player as it moves.
                LineRendererUpdate();
            }
        }        
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // While flying, the catapult ignores the player unless storming is also on.
        if (InputManager.flying && !InputManager.storming)
            return;

        if (col.tag.Equals(Tags.Player.ToString()) && !fire)
        {
            //take player transform
            player = col.transform;

            //get player radius to add during line stretching operation
            var boxCollider = col as BoxCollider2D;
            // Distance from the transform to the right edge of the box, in the collider's own
            // units, used to push the line ends just past the player; for example, offset.x 0.1
            // and size.x 1 give 0.6.
            playerRadius = boxCollider.offset.x + boxCollider.size.x / 2;

            //adjust player while locked on catapult
            player.GetComponent<Rigidbody2D>().isKinematic = true;
            // Marks the player grounded and not running, and turns input events off; FixedUpdate
            // turns events back on at launch.
            InputManager.isGrounded = true;
            InputManager.running = false;
            InputManager.enableEvents = false;
            player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            // The pull timer and its start point; FixedUpdate reads both while isLerping is true.
            timeStartedLerping = Time.time;
            startPosition = player.position;
            fire = true;
            isLerping = true;
        }
            
    }

    void LineRendererUpdate()
    {
        // Aims the ray from its origin toward the player; Ray normalises the direction, so
        // GetPoint takes a distance in world units.
        catapultToStretch.direction = player.transform.position - lineFront.transform.position;

        // The distance to the player plus playerRadius puts both line ends that far out along the
        // ray, e.g. 2 + 0.6 = 2.6 units.
        var position = catapultToStretch.GetPoint((player.transform.position - lineFront.transform.position).magnitude + playerRadius);

        // Index 1 is the moving end; index 0 stays where RefreshPowers anchored it.
        lineFront.SetPosition(1, position);
        lineBack.SetPosition(1, position);
    }

    void ResetDrag()
    {
        // Same ray step without the radius, so the ends rest exactly on minStretch.
        catapultToStretch.direction = minStretch.position - lineFront.transform.position;

        var position = catapultToStretch.GetPoint((minStretch.position - lineFront.transform.position).magnitude);

        lineFront.SetPosition(1, position);
        lineBack.SetPosition(1, position);
    }

    public override void RefreshPowers()
    {
        // The only place the ray origin is set, at the front line's anchor; its direction is
        // filled in before each use.
        catapultToStretch = new Ray(lineFront.transform.position, Vector3.zero);
        lineFront.sortingLayerName = "foreground";
        lineBack.sortingLayerName = "foreground";

        // The higher sorting order draws the front line over the back line within the foreground
        // layer.
        lineFront.sortingOrder = 3;
        lineBack.sortingOrder = 1;

        // Both ends start on each line's own anchor before ResetDrag moves the end points to
        // minStretch.
        lineFront.SetPosition(0, lineFront.transform.position);
        lineBack.SetPosition(0, lineBack.transform.position);

        lineFront.SetPosition(1, lineFront.transform.position);
        lineBack.SetPosition(1, lineBack.transform.position);

        ResetDrag();

        fire = false;
    }
}
