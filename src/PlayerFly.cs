/*
 * Flies the player between fixed heights while enabled. OnEnable turns gravity off and makes
 * limits[1] the first target, flying upward; GlidePlayerUp and GlidePlayerDown pick a new target
 * and direction. While applyForce is false, FixedUpdate sets the vertical speed to upSpeed along
 * _targetDirection, and Update calls ClampVelocity. ClampVelocity sets applyForce once the target
 * is passed or the player is grounded, which stops the driven movement. EasyButton_On_ButtonUp
 * sets applyForce and runs the same check at once.
 */
using UnityEngine;

public class PlayerFly : MonoBehaviour
{
    /// <summary>
    /// Top and Bottom are 0 and 1, used to index limits.
    /// </summary>
    private enum Navigation { Top, Bottom};

    private Navigation naviDirection;

    public Transform[] limits;
    public Transform target;
    public float upSpeed;
    public float horizontalSpeed = 4f;

    private Vector3 _targetPos;

    private enum RunDirection { Top, Bottom, None }
    /// <summary>
    /// None is the state after OnEnable; Top and Bottom come from the glide calls.
    /// </summary>
    private RunDirection _direction;
    private BoxCollider2D _boxCollider;
    private Vector3 _targetDirection;
    private float distance = 0.5f;
    private bool collideWall;
    private Vector2 _center, _size;
    private bool _beginingMove;
    private Vector2 _magnetCenter, _magnetSize;
    private BoxCollider2D _magnetCollider;
    /// <summary>
    /// When true, FixedUpdate and Update leave the vertical velocity alone.
    /// </summary>
    private bool applyForce;
    
    // Use this for initialization
    void Awake ()
    {
        _boxCollider = GetComponent<BoxCollider2D>();
        _center = new Vector2(_boxCollider.offset.x, _boxCollider.offset.y);
        _size = new Vector2(_boxCollider.size.x, _boxCollider.size.y) / 2;
    }
	
    void OnEnable ()
    {
        // Zero gravity leaves vertical motion to FixedUpdate.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        //initial startup flying target
        target.gameObject.SetActive(true);
        // limits[1]; with _targetDirection up, the player climbs until at or above it.
        _targetPos = limits[(int)Navigation.Bottom].position;

        _targetDirection = Vector3.up;
        _direction = RunDirection.None;
        collideWall = false;
        applyForce = false;
        _beginingMove = true;
    }

    public void EasyButton_On_ButtonUp()
    {
        applyForce = true;
        ClampVelocity();
    }

    void SetMagnetProperties()
    {
        if (!_magnetCollider)
        {
            // Looked up once and cached; the half size feeds the target offset in GlidePlayerUp.
            _magnetCollider = GameObject.FindGameObjectWithTag(Tags.Magnet.ToString()).GetComponentInChildren<BoxCollider2D>();
            _magnetCenter = new Vector2(_magnetCollider.offset.x, _magnetCollider.offset.y);
            _magnetSize = new Vector2(_magnetCollider.size.x, _magnetCollider.size.y) / 2;
        }
    }
    
    public void GlidePlayerDown()
    {
        // Both glide calls do nothing while eligibleForDisable is set.
        if (!InputManager.eligibleForDisable)
        {
            // Descends only when airborne and above limits[0]; otherwise only the target changes.
            _targetPos = limits[0].position;

            if (!InputManager.isGrounded)
            {
                if (transform.position.y > _targetPos.y)
                {
                    _targetDirection = Vector3.down;
                    _direction = RunDirection.Bottom;
                    applyForce = false;
                }
            }
        }
    }

    public void GlidePlayerUp()
    {
        if (!InputManager.eligibleForDisable)
        {
            // Needs limits to hold at least three entries.
            _targetPos = limits[2].position;

            if (InputManager.magneto)
            {
                SetMagnetProperties();
                // Lowers the target by the full magnet height. For example, a size.y of 1 gives a
                // half size of 0.5 and lowers the target by 1.
                _targetPos.y -= 2 * _magnetSize.y;
            }

            //flying up when less height is there...
            if (transform.position.y < _targetPos.y)
            {
                _direction = RunDirection.Top;
                _targetDirection = Vector3.up;
                applyForce = false;
            }
            else if (!applyForce)
            {
                // Already at or above the target, so vertical driving stops.
                applyForce = true;
            }
        }
    }

    void FixedUpdate()
    {
        if (!applyForce)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x,
                _targetDirection.y * upSpeed);
        }
    }

    void Update()
    {
        if (!applyForce)
        {
            ClampVelocity();
        }
    }

    void ClampVelocity()
    {
        switch (_direction)
        {
            case RunDirection.Top:
                // Top and Bottom zero the vertical velocity on every call; FixedUpdate sets it
                // again while applyForce stays false, and this stops once the target is passed.
                if (transform.position.y > _targetPos.y)
                {
                    //force behaviour
                    applyForce = true;
                }
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                break;

            case RunDirection.Bottom:
                // Ends the descent once the player is below the target or grounded.
                if (_targetPos.y > transform.position.y || InputManager.isGrounded)
                {
                    //force behaviour
                    applyForce = true;
                }
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                break;
            case RunDirection.None:
                // Unlike the other cases, the velocity is zeroed only when the target is reached.
                if (transform.position.y >= _targetPos.y)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                    applyForce = true;
                }
                break;
        }
    }
}
