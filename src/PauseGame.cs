/*
 * Runs the in-play pause, resume, game-over and level-change screens, and speeds the game up over
 * time. Update polls InputManager's static flags each frame: game over freezes time and builds the
 * scoreboard once, Escape toggles pause, and Menu or Home can only pause. Pausing zeroes
 * Time.timeScale, pauses the AudioListener and stops every coroutine. Resuming reverses the pause
 * tween, and OnToggleFinished then restores the HUD and runs a countdown on real time before it
 * restores the stored time scale. Restart and main menu reset the run's PlayerInfo values before
 * loading a scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class PauseGame : MonoBehaviour
{
	public GameObject pauseGamePanel;
	public GameObject scoreBoardPanel;
	public GameObject guiPanel;
	public UILabel timerLabel;
	public UIPlayTween playTween;
	public TweenTransform pauseMenuTween;
	public TweenTransform gameOverTween;
	public GameObject easyTouchButtons;
	public UILabel highScore;
	public UILabel score;
	public float speedIncreasingSeconds = 45;
	/// <summary>
	/// OnScreenFadingFinished loads the first entry that differs from the current scene's name, so
	/// these two levels alternate.
	/// </summary>
	private string[] scenes = new string[]{"Level - City", "Level - Cave"};
	private bool showCounter;
	private PlayerInfo playerInfo;
	/// <summary>
	/// Keeps the game-over screen from being rebuilt on every frame after game over, because Update
	/// keeps running.
	/// </summary>
	private bool hasGameOverScreenShowed;
	private bool gamePaused;
	private AudioSource _cameraAudioSource;
	
	void Awake ()
	{
		playerInfo = Singleton<PlayerInfo>.Instance;
		// AudioListener.pause is static and outlives scene loads, so the saved sound setting is
		// applied again here.
		SoundControl.SetSound ();
		_cameraAudioSource= Camera.main.GetComponent<AudioSource>();
		// Started by name so StopAllCoroutines in OnPauseButtonClick ends it; StartLabelTimer
		// restarts it when play resumes.
		StartCoroutine ("IncreaseSpeed");
	}

	void Update(){
		// Game over is tested first, so key presses are ignored once the run has ended.
		if (InputManager.isGameOver) {
			if(!hasGameOverScreenShowed){
				Time.timeScale = 0;
                if (!_cameraAudioSource.isPlaying)
                {
                    _cameraAudioSource.Play();
                }
				highScore.text = playerInfo.highScore.ToString ();
				score.text = playerInfo.currentScore.ToString ();
				scoreBoardPanel.SetActive (true);
				easyTouchButtons.SetActive (false);
				guiPanel.SetActive (false);
				// The tween's parent is switched on first; the tween needs an active object to
				// animate.
				gameOverTween.transform.parent.gameObject.SetActive(true);
				gameOverTween.PlayForward ();
				hasGameOverScreenShowed=true;
			}
		} else if (InputManager.screenFading) {
			playTween.Play(true);
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			if(!gamePaused){
				OnPauseButtonClick();
			}else{
				OnContinueClick();
			}
		} else if (Input.GetKeyDown (KeyCode.Menu) || Input.GetKeyDown (KeyCode.Home)) {
			if(!gamePaused){
				OnPauseButtonClick();
			}
		}
	}

	public void OnPauseButtonClick(){
		AudioListener.pause=true;
		if (!_cameraAudioSource.isPlaying)
		{
			_cameraAudioSource.Play();
		}
		highScore.text = playerInfo.highScore.ToString ();
		score.text = playerInfo.currentScore.ToString ();
		scoreBoardPanel.SetActive (true);
		gamePaused = true;
		showCounter = false;
		pauseMenuTween.PlayForward();
		easyTouchButtons.SetActive (false);
		pauseGamePanel.SetActive (true);
		guiPanel.SetActive (false);
		// Hides the countdown label if pause is pressed mid-countdown; StopAllCoroutines below
		// also ends StartLabelTimer, so time stays at 0.
		if(timerLabel.gameObject.activeSelf){
			timerLabel.gameObject.SetActive(false);
		}
		Time.timeScale=0;
		// Also stops IncreaseSpeed until play resumes.
		StopAllCoroutines();
	}

	/// <summary>
	/// Every speedIncreasingSeconds of scaled time (45 by default) this adds 0.1 to the stored
	/// scale and applies it clamped to the range 1 to 1.5. The loop ends once the stored value
	/// passes 1.5.
	/// </summary>
	private IEnumerator IncreaseSpeed(){
		while (playerInfo.currentTimeScale<=1.5f) {
			yield return new WaitForSeconds(speedIncreasingSeconds);
			if(!gamePaused){
				playerInfo.currentTimeScale+=0.1f;
				Time.timeScale=Mathf.Clamp(playerInfo.currentTimeScale, 1, 1.5f);
			}
		}
	}
	
	public void OnScreenFadingFinished(){
		string levelName = Application.loadedLevelName;
		// Score.Start turns currentLevel into a bonus of 1000 points per level in the next scene.
		playerInfo.currentLevel++;
		for(int i=0; i<scenes.Length; i++){
			if(!levelName.Equals(scenes[i])){
				Application.LoadLevel(scenes[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Time stays frozen here; setting showCounter lets OnToggleFinished finish resuming once the
	/// reversed tween is done.
	/// </summary>
	public void OnContinueClick(){
		_cameraAudioSource.Stop();
		gamePaused = false;
		showCounter = true;
		pauseMenuTween.PlayReverse ();
	}

	/// <summary>
	/// showCounter is false after a pause and true only after OnContinueClick, so only the resume
	/// path restores the HUD.
	/// </summary>
	public void OnToggleFinished(){
		if (showCounter) {
			scoreBoardPanel.SetActive(false);
			timerLabel.gameObject.SetActive (true);
			easyTouchButtons.SetActive(true);
			showCounter = false;
			pauseGamePanel.SetActive (false);
			guiPanel.SetActive (true);
			StartCoroutine (StartLabelTimer ());
		}
	}
	/// <summary>
	/// Uses realtimeSinceStartup because Time.timeScale is 0 and scaled waits would never end. It
	/// shows 3, then 2 after 0.5 s, then 1, and after a further 0.5 s currentSecond reaches 0 and
	/// play resumes, 1.5 s in all.
	/// </summary>
	IEnumerator StartLabelTimer(){
		float totalSeconds = 0f;
		int currentSecond = 3;
		float currentPauseTime = Time.realtimeSinceStartup + .5f;
		timerLabel.text=currentSecond.ToString();
		while (true) {
			if(Time.realtimeSinceStartup > currentPauseTime){
				currentSecond--;
				if(currentSecond<=totalSeconds){
					break;
				}else{
					timerLabel.text = currentSecond.ToString();
					currentPauseTime=Time.realtimeSinceStartup + .5f;
				}
			}
			yield return null;
		}
		// Undoes the listener pause set in OnPauseButtonClick, unless the saved setting is muted.
		SoundControl.SetSound ();
		Time.timeScale = playerInfo.currentTimeScale;
		timerLabel.gameObject.SetActive(false);
		StartCoroutine ("IncreaseSpeed");
	}

	public void OnScoreTweenPositionFinished(){
	}

	
	
	public void OnRestartClick(){
		// Time.timeScale is global and persists into the loaded scene. Only run values are reset;
		// highScore and lifetime coins stay.
		Time.timeScale=1;
		playerInfo.showHighScoreTag = false;
		playerInfo.currentCoins = 0;
		playerInfo.currentScore = 0;
		playerInfo.currentLevel = 0;
		playerInfo.health = playerInfo.maxHealth;
		playerInfo.currentTimeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void OnMainMenuClick(){
		Time.timeScale=1;
		playerInfo.showHighScoreTag = false;
		playerInfo.currentCoins = 0;
		playerInfo.currentScore = 0;
		playerInfo.currentLevel = 0;
		playerInfo.health = playerInfo.maxHealth;
		playerInfo.currentTimeScale = 1;
		Application.LoadLevel ("MainMenu");
	}
	
	private void OnApplicationPause(bool pauseStatus){
		// Pauses automatically when the app goes to the background, unless it is already paused or
		// the run is over.
		if (pauseStatus && !gamePaused && !InputManager.isGameOver) {
			OnPauseButtonClick();
		}
	}
}
