/*
 * Moves the camera right by exactly as much as the player moves right, and never follows the
 * player leftwards. When the player climbs above upPosition, the camera height eases up toward
 * yMargin above its starting height. Otherwise it eases back down, and the background is shifted
 * to match. Awake places the background at the view's top-left. OnEnable captures the player and
 * the height thresholds.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{


	public float speed = 1f;
	public float yMargin;
	public Transform background;
	public float ySmooth;

	private Transform player;
	private float currentYPosition;
	private bool isPlayerDown;
	private Vector3 lastPosition;
	private Vector3 velocity;
	private Vector3 platformPosition;
	private float upPosition;
	private float yPosition;
	private Vector3 topSide;


	void Awake ()
	{ 
		Camera.main.GetComponent<AudioSource> ().ignoreListenerPause = true;
		Vector3 bottomSide = GetComponent<Camera> ().ViewportToWorldPoint (Vector3.zero);
		topSide = GetComponent<Camera> ().ViewportToWorldPoint (Vector3.up);
		Vector3 backGroundPos = new Vector3 (bottomSide.x, topSide.y);
		background.position = backGroundPos;
	}

	void OnEnable ()
	{
		player = GameObject.FindGameObjectWithTag (Tags.Player.ToString ()).transform;
		BoxCollider2D playerCollider = player.GetComponent<BoxCollider2D> ();
		float playerHeight = playerCollider.size.y * Mathf.Abs (player.localScale.y) / 2;
		yPosition = transform.position.y;
		// upPosition is the view's top edge minus the player's half height and offset, the height
		// above which the player would start to leave the view.
		upPosition = topSide.y - Mathf.Abs (playerHeight + playerCollider.offset.y);
		lastPosition = player.position;
	}

	void LateUpdate ()
	{
		Vector3 position = transform.localPosition;

		// Leftward or zero movement leaves the camera where it is.
		if (player.position.x > lastPosition.x) {

			position.x += (player.position - lastPosition).x;

			if (player.position.y > upPosition) {
				// The lerp factor ySmooth times deltaTime makes the height ease in over several
				// frames instead of jumping.
				position.y = Mathf.Lerp (position.y, yPosition + yMargin, ySmooth * Time.deltaTime);
				AdjustBackgroundMargin (Positions.Up);
			} else if (position.y > this.yPosition) {
				position.y = Mathf.Lerp (position.y, this.yPosition, ySmooth * Time.deltaTime);
				AdjustBackgroundMargin (Positions.Down);
			}

		}

		this.transform.localPosition = position;
		lastPosition = player.transform.position;
	}

	/// <summary>
	/// Places the camera exactly yMargin above the Parent-tagged object, or the Platform-tagged one
	/// if there is no Parent. For example, camera at 5, platform at 2 and yMargin 4 give a gap of
	/// 3, so the camera moves up to 6. The position is written even when nothing changed.
	/// </summary>
	bool IsCameraMarginAdjusted (Vector3 cameraPos)
	{
		bool adjusted = false;
		GameObject platform = GameObject.FindGameObjectWithTag (Tags.Parent.ToString ());
		if (!platform)
			platform = GameObject.FindGameObjectWithTag (Tags.Platform.ToString ());

		if (platform) {
			platformPosition = platform.transform.position;
			if ((cameraPos.y - platformPosition.y) < yMargin) {
				cameraPos.y = cameraPos.y + (yMargin - (cameraPos.y - platformPosition.y));
				adjusted = true;
			} else if ((cameraPos.y - platformPosition.y) > yMargin) {
				cameraPos.y = cameraPos.y - ((cameraPos.y - platformPosition.y) - yMargin);
				adjusted = true;
			}
		}
		this.transform.position = cameraPos;
		return adjusted;
	}

	#region Enums

	enum Positions
	{
		Up,
		Down}

	;

	#endregion

	private void AdjustBackgroundMargin (Positions pos)
	{
		if (pos == Positions.Up) {
			// The background starts at topSide, so it is raised by yMargin once and then stays
			// there while it is no longer below topSide + yMargin.
			if (background.position.y < (this.topSide.y + this.yMargin)) {
				Vector3 newPos = new Vector3 (background.position.x, background.position.y + this.yMargin);
				background.position = newPos;
			}
		} else if (pos == Positions.Down) {
			// Moving down resets the background to the camera's current top edge.
			Vector3 newPos = new Vector3 (background.position.x, GetComponent<Camera> ().ViewportToWorldPoint (Vector3.up).y);
			background.position = newPos;
		}
	}
}
