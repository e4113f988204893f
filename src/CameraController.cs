/*
 * A trigger power-up that waits until the player comes within playerDistance to its left. It then
 * takes over movement, turns off CameraFollow and slides the main camera cameraDistance units
 * right over timeTakenDuringLerp seconds. When the slide ends it disables itself and enables
 * WaveScript on "Enemy Spawner". RefreshPowers turns it back on.
 */
using UnityEngine;

public class CameraController : PowerUp {


    private Vector3 _startPosition;
    private Vector3 _endPosition;
    public float playerDistance = 5f;
    public float cameraDistance = 4f;
    public float timeTakenDuringLerp = 1; 
	private float _timeStartedLerping; 
	private bool _isLerping;


	private GameObject lastTree;

	private void Update ()
	{
		// Setting controlMovement to true on trigger stops this check from firing again.
		if (!InputManager.controlMovement) {
			if (transform.position.x > InputManager.currentPlayer.transform.position.x) {
				if (transform.position.x - InputManager.currentPlayer.transform.position.x < playerDistance) {
					InputManager.controlMovement = true;
					InputManager.running = false;
					Camera.main.GetComponent<CameraFollow> ().enabled = false;
					StartLerping ();
				}
			}
		}
	}

	private void FixedUpdate ()
	{
		if (_isLerping) {  
			float timeSinceStarted = Time.time - _timeStartedLerping;  
			// The fraction of the slide completed, for example 0.5 seconds into a 1 second slide
			// gives 0.5. Reaching 1 or more ends the slide.
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;  
			Camera.main.transform.position = Vector3.Lerp (_startPosition, _endPosition, percentageComplete);  
			if (percentageComplete >= 1.0f) {
				_isLerping = false;
				enabled = false;
				GameObject.Find ("Enemy Spawner").GetComponent<WaveScript> ().enabled = true;
			}
		}
	}

	private void StartLerping ()
	{
		_timeStartedLerping = Time.time;
		_startPosition = Camera.main.transform.position;
		_endPosition = _startPosition + Vector3.right * cameraDistance;
		_isLerping = true;
	}

    public override void RefreshPowers()
    {
        this.enabled = true;
    }
}
