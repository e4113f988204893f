/*
 * Places power-up progress bars into a fixed set of slot positions and frees the slots as the bars
 * switch off. Awake copies the local positions of points into availablePoints as free slots. Each
 * Add method either puts its bar in a free slot and tracks it in enableProgressBars, or restarts
 * the bar's timer if it is already showing. Each frame, Update moves the bars behind a finished
 * one up a slot, returns the freed slot, untracks the finished bars and clears their power state
 * through RemovePower. progressBars must be ordered like the PowerUps enum, because that enum
 * indexes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProgressBarPositionController : MonoBehaviour
{
	public Transform[] progressBars;
	public Transform[] points;
	private List<Vector3> availablePoints=new List<Vector3>();
	private List<GameObject> enableProgressBars = new List<GameObject> ();
	private PlayerInfo playerInfo;

	/// <summary>
	/// Walks points in order and takes the first slot still in availablePoints, matched on x and y,
	/// then removes it so it isn't handed out twice. When no slot matches, Find returns
	/// Vector3.zero, which the sqrMagnitude test skips; with none free the getter returns
	/// Vector3.zero.
	/// </summary>
	private Vector3 AvailablePoint{
		get{
			Vector3 point = Vector3.zero;

			for(int i=0; i<points.Length; i++){
				Vector3 slot = points[i].localPosition;
				Vector3 freePoint = availablePoints.Find(p=>p.x == slot.x && p.y == slot.y);
				if( (point - freePoint).sqrMagnitude>0){
					point=freePoint;
					availablePoints.Remove(freePoint);
					break;
				}
			}

			return point;
		}
	}

	void Awake(){
		foreach(Transform t in points){
			availablePoints.Add(t.localPosition);
		}
		playerInfo = Singleton<PlayerInfo>.Instance;
	}

	void Update(){
		// Shifts every bar after an inactive one back one slot and frees the last slot. Example:
		// A, B and C sit at P0, P1 and P2 and B goes off, so C moves to P1 and P2 is freed. If A
		// and B both go off, C ends at P0 and P1 and P2 are freed.
		for (int i=0; i<enableProgressBars.Count; i++) {
			if (!enableProgressBars [i].activeSelf) {
				Vector3 vToAdd = enableProgressBars [i].transform.localPosition;

				for (int j = i + 1; j < enableProgressBars.Count; j++) {
					Vector3 vTobeSwap = enableProgressBars [j].transform.localPosition;
					enableProgressBars [j].transform.localPosition = vToAdd;
					vToAdd = vTobeSwap;
				}

				availablePoints.Add (vToAdd);
			}
		}

		// Goes backwards so removals don't disturb the entries still to be checked. Each finished
		// object is matched back to its progressBars index, which tells RemovePower which power
		// ended.
		for (int i = enableProgressBars.Count-1; i>=0; i--) {
			if (!enableProgressBars [i].activeSelf) {
				for(int j=0; j<progressBars.Length; j++){
					if(enableProgressBars [i].gameObject.Equals(progressBars[j].gameObject)){
						RemovePower(j);
						break;
					}
				}
				enableProgressBars.Remove(enableProgressBars[i]);
			}
		}
	}

	public void AddHeliCapProgressBar ()
	{
		// A bar goes inactive when its ProgressBarUpdate empties and deactivates it. The component
		// is re-enabled before the object is activated, so OnEnable refills it and starts its
		// timer.
		if (!progressBars [(int)PowerUps.HeliCap].gameObject.activeSelf) {
			progressBars [(int)PowerUps.HeliCap].transform.localPosition=AvailablePoint;
			progressBars [(int)PowerUps.HeliCap].GetComponent<ProgressBarUpdate> ().enabled=true;
			progressBars [(int)PowerUps.HeliCap].gameObject.SetActive (true);
			enableProgressBars.Add (progressBars [(int)PowerUps.HeliCap].gameObject);
		} else {
			// Already showing, so the bar refills in place without moving to another slot.
			progressBars [(int)PowerUps.HeliCap].GetComponent<ProgressBarUpdate> ().Reset ();
		}
	}

	public void AddStormProgressBar ()
	{
		if (!progressBars [(int)PowerUps.Storm].gameObject.activeSelf) {
			progressBars [(int)PowerUps.Storm].transform.localPosition=AvailablePoint;
			progressBars [(int)PowerUps.Storm].GetComponent<ProgressBarUpdate> ().enabled=true;
			progressBars [(int)PowerUps.Storm].gameObject.SetActive (true);
			enableProgressBars.Add (progressBars [(int)PowerUps.Storm].gameObject);
		} else {
			progressBars [(int)PowerUps.Storm].GetComponent<ProgressBarUpdate> ().Reset ();
		}
	}

	public void AddMagnetProgressBar ()
	{
		if (!progressBars [(int)PowerUps.Magnet].gameObject.activeSelf) {
			progressBars [(int)PowerUps.Magnet].transform.localPosition=AvailablePoint;
			progressBars [(int)PowerUps.Magnet].GetComponent<ProgressBarUpdate> ().enabled=true;
			progressBars [(int)PowerUps.Magnet].gameObject.SetActive (true);
			enableProgressBars.Add (progressBars [(int)PowerUps.Magnet].gameObject);
		} else {
			progressBars [(int)PowerUps.Magnet].GetComponent<ProgressBarUpdate> ().Reset ();
		}
	}

	public void AddPlasmaProgressBar()
	{
		if (!progressBars [(int)PowerUps.Plasma].gameObject.activeSelf) {
			progressBars [(int)PowerUps.Plasma].transform.localPosition=AvailablePoint;
			progressBars [(int)PowerUps.Plasma].GetComponent<ProgressBarUpdate> ().enabled=true;
			progressBars [(int)PowerUps.Plasma].gameObject.SetActive (true);
			enableProgressBars.Add (progressBars [(int)PowerUps.Plasma].gameObject);
		} else {
			progressBars [(int)PowerUps.Plasma].GetComponent<ProgressBarUpdate> ().Reset ();
		}
	}


	/// <summary>
	/// powerId is a progressBars index cast to PowerUps. HeliCap only sets eligibleForDisable,
	/// while Storm turns BlinkCharacter back on for the current player unless it is flying.
	/// </summary>
	private void RemovePower(int powerId){
		switch ((PowerUps)powerId) {
		case PowerUps.Magnet:
			InputManager.magneto=false;
			break;
		case PowerUps.HeliCap:
			if(!InputManager.eligibleForDisable){
				InputManager.eligibleForDisable=true;
			}
			break;
		case PowerUps.Storm:
            if (!InputManager.flying)
            {
                InputManager.currentPlayer.GetComponent<BlinkCharacter>().enabled = true;
            }
			InputManager.storming=false;
			break;
		case PowerUps.Plasma:
			InputManager.enablePlasma=false;
			break;
		}
	}
}
