/*
 * Keeps the run's score and coins in PlayerInfo and shows them. Start gives a bonus of 1000 points
 * per currentLevel, or shows the help pointer when the level is 0. After that, ScoreCalculator
 * adds the player's distance moved times scoreMultiplier every 0.5 s. UpdateScore can float a
 * "+value" text at a world position, and it raises and saves the high score when the run beats it.
 */
using UnityEngine;
using System.Collections;

public class Score : MonoBehaviour
{
	public UILabel score;
	public GameObject hudPanel;
	public GameObject bonousScoreObj;
	public Transform target;
	public UILabel HighScore;
	public UILabel coinsLabel;
	public float scoreMultiplier;
	public GameObject pointer;
	public float secondsToShow;
	private string highScore;
	private HUDText hudText;
	private UIFollowTarget followTarget;
	private PlayerInfo playerInfo;
	private float lastTime;
	private Vector3 lastDistance;
	private Transform player;
	private int minimumBonusPoint = 1000;

	void Start(){
		playerInfo = Singleton<PlayerInfo>.Instance;
		if (playerInfo.currentLevel > 0) {
			UILabel label = bonousScoreObj.transform.GetChild (0).GetComponent<UILabel> ();
			// Example: currentLevel 2 adds 2000 at once and shows "+2000".
			int value = minimumBonusPoint * playerInfo.currentLevel;
			label.text=string.Format("+{0}", value.ToString());
			playerInfo.currentScore += value;
			StartCoroutine (DisplayBonusScore ());
		} else if(pointer) {
			StartCoroutine (DisplayHelp ());
		}
		score.text = playerInfo.currentScore.ToString ();
		coinsLabel.text = playerInfo.currentCoins.ToString ();
		hudText = hudPanel.GetComponentInChildren<HUDText> ();
		followTarget = hudPanel.AddComponent<UIFollowTarget> ();
		followTarget.target = target;
		player = InputManager.currentPlayer.transform;
		lastDistance = player.position;
		// The first call adds 0 because lastDistance was just set to the player's position. Invoke
		// follows scaled time, so scoring stops while Time.timeScale is 0.
		InvokeRepeating ("ScoreCalculator", 0, 0.5f);
	}

	IEnumerator DisplayBonusScore(){
		bonousScoreObj.SetActive (true);
		yield return new WaitForSeconds (secondsToShow);
		bonousScoreObj.SetActive (false);
	}

	IEnumerator DisplayHelp(){
		pointer.SetActive (true);
		yield return new WaitForSeconds (secondsToShow);
		pointer.SetActive (false);
	}
		
	public void UpdateScore (long value, string bullet=null, params Vector3[] pos)
	{
		// Only pos[0] is used. Without a position no floating text appears; plasma hits show blue
		// and all others green.
		if (pos.Length>0) {
			target.position = pos [0];
			if(bullet!=null && bullet.Equals(Tags.Plasma.ToString())){
				hudText.Add (string.Format("+{0}", value.ToString ()), Color.blue, .1f);
			}else{
				hudText.Add (string.Format("+{0}", value.ToString ()), Color.green, .1f);
			}
		}
		playerInfo.currentScore += value;
		score.text = playerInfo.currentScore.ToString ();
		if (playerInfo.currentScore > playerInfo.highScore) {
			// The new-high-score label appears once per run, and not when the previous high score
			// was 0. PauseGame clears showHighScoreTag on restart or on the way to the main menu.
			if(playerInfo.highScore>0 && !playerInfo.showHighScoreTag){
				HighScore.gameObject.SetActive(true);
			}
			if(!playerInfo.showHighScoreTag){
				playerInfo.showHighScoreTag=true;
			}
			playerInfo.highScore = playerInfo.currentScore;
			// Saves on each increase while the run leads.
			playerInfo.Save ();
		}
	}

	public void AddCoin(int coin){
		// Adds to the saved lifetime coins and to the run's count, and each coin also scores one
		// point.
		playerInfo.coins += coin;
		playerInfo.Save ();
		playerInfo.currentCoins += coin;
		coinsLabel.text = playerInfo.currentCoins.ToString ();
		UpdateScore (coin);
	}

	private void ScoreCalculator(){
		// Truncates: 0.3 units at multiplier 2 gives 0.6, which scores 0, and the fraction is
		// dropped because lastDistance is updated anyway.
		long distance = (long)(Vector3.Distance (player.position, lastDistance) * scoreMultiplier);
		UpdateScore (distance);
		lastDistance = player.position;
	}
}
