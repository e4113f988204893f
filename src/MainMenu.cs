/*
 * Runs the main menu. Awake fills the coin and high-score labels from PlayerInfo, picks the menu
 * sound and shows the main panel. Buttons and the Escape key switch between the main, upgrade and
 * exit-confirm panels, lowering background music to 0.2 while the upgrade panel or the exit prompt
 * is open and restoring it to 1 when either closes. Play stops the Music object and runs a fade
 * tween, and the end of that tween loads scene index 1.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GameObject upgradePanel;
	public GameObject mainMenuPanel;
	public GameObject messageBox;
	public GameObject messageBoxExit;
	public AudioClip notificationClip;
	public UIPlayTween fadePlayTween;
	public UILabel coinLabel;
	public UILabel highScoreLabel;
	public AudioSource backgroundSource;
	private AudioSource audioSource;
	private PlayerInfo playerInfo;

	private void Update()
	{
		// Escape closes the first open panel in this order: message box, upgrade panel, exit
		// prompt. When none is open, it plays a notification and opens the exit prompt.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(messageBox.activeSelf)
			{
				messageBox.SetActive(false);
			}
			else if(upgradePanel.activeSelf)
			{
				backgroundSource.volume = 1f;
				upgradePanel.SetActive(false);
				mainMenuPanel.SetActive(true);
			}
			else if(messageBoxExit.activeSelf)
			{
				backgroundSource.volume = 1f;
				messageBoxExit.SetActive(false);
			}
			else
			{
				audioSource.PlayOneShot(notificationClip);
				backgroundSource.volume = 0.2f;
				messageBoxExit.SetActive(true);
			}
		}
	}

	void Awake()
	{
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
		playerInfo = Singleton<PlayerInfo>.Instance;
		coinLabel.text = playerInfo.coins.ToString();
		highScoreLabel.text = playerInfo.highScore.ToString();
		audioSource = Camera.main.GetComponent<AudioSource>();
		SoundControl.SetMenuSound();
		upgradePanel.SetActive(false);
		mainMenuPanel.SetActive(true);
	}

	void Start()
	{
		if(!backgroundSource.isPlaying)backgroundSource.Play();
	}

	public void OnUpgradeClick()
	{
		backgroundSource.volume = 0.2f;
		audioSource.PlayOneShot(notificationClip);
		if(!upgradePanel.activeSelf)upgradePanel.SetActive(true);
		mainMenuPanel.SetActive(false);
	}

	public void OnBackClick()
	{
		backgroundSource.volume = 1f;
		upgradePanel.SetActive(false);
		mainMenuPanel.SetActive(true);
	}

	public void OnMessageBoxOkClick()
	{
		messageBox.SetActive(false);
	}

	public void OnMessageBoxExitYesClick()
	{
		Application.Quit();
	}

	public void OnMessageBoxExitNoClick()
	{
		backgroundSource.volume = 1f;
		messageBoxExit.SetActive(false);
	}

	public void OnPlayClick()
	{
		GameObject.Find("Music").GetComponent<AudioSource>().Stop();
		fadePlayTween.Play(true);
	}

	public void OnFadePlayTweenFinished()
	{
		Application.LoadLevel(1);
	}
}
