/*
 * Upgrade shop where coins buy levels for four powers. Each power's level is an index in
 * PlayerInfo into the coinsUpgrade prices. A purchase subtracts the price, raises and saves the
 * index, and refreshes that power's button, price label and progress bar and the count of
 * affordable upgrades. ProgressBarUpdate reads these same indices to lengthen each power's
 * duration.
 */
using UnityEngine;

public class UpgradeMenu : MonoBehaviour
{
    /// <summary>
    /// This private enum has a different order from the global PowerUps, but only serves as switch
    /// labels in this class.
    /// </summary>
    private enum PowerUps{
        Magnet,
        Plasma,
        Helicap,
        Storm
    }
	public GameObject helicapButton;
	public UILabel helicapLabel;
	public UIProgressBar helicapProgressBar;

	public GameObject magnetButton;
	public UILabel magnetLabel;
	public UIProgressBar magnetProgressBar;

	public GameObject plasmaButton;
	public UILabel plasmaLabel;
	public UIProgressBar plasmaProgressBar;

	public GameObject stormButton;
	public UILabel upgradelabel;
	public UIProgressBar stormProgressBar;

	public UILabel coinsLabel;
	public UILabel stormLabel;

	private PlayerInfo playerInfo;
	private float maxSteps = -1f;
	private int[] coinsUpgrade;
	public AudioClip notificationClip;
	public GameObject messageBox;
	private AudioSource audioSource;

	void Start ()
	{
		audioSource= Camera.main.GetComponent<AudioSource>();
		// maxSteps becomes 5, matching the five prices, so index 2 fills a bar to 0.4 and index 5
		// fills it.
		maxSteps += 6; // for index zero there will be one extra
		coinsUpgrade = new int[] {500, 1500, 5000, 10000, 30000};
		playerInfo = Singleton<PlayerInfo>.Instance;
		
		UpdateProgressBar(PowerUps.Magnet);

		UpdateProgressBar(PowerUps.Helicap);

		UpdateProgressBar(PowerUps.Storm);

		UpdateProgressBar(PowerUps.Plasma);

		UpdatePowerUpLabel ();
	}

	private void UpdateProgressBar(PowerUps powerup){
		switch (powerup) {
		case PowerUps.Helicap:
			// At index 5 every level is bought, so the button is hidden and no price is read past
			// the array's end.
			if(playerInfo.heliCapIndex >= coinsUpgrade.Length){
				helicapButton.SetActive(false);
			}else{
				helicapLabel.text=coinsUpgrade[playerInfo.heliCapIndex].ToString();
			}
			helicapProgressBar.value=playerInfo.heliCapIndex / maxSteps;
			break;
		case PowerUps.Magnet:
			if(playerInfo.magnetIndex >= coinsUpgrade.Length){
				magnetButton.SetActive(false);
			}else{
				magnetLabel.text=coinsUpgrade[playerInfo.magnetIndex].ToString();
			}
			magnetProgressBar.value=playerInfo.magnetIndex / maxSteps;
			break;
		case PowerUps.Plasma:
			if(playerInfo.plasmaIndex >= coinsUpgrade.Length){
				plasmaButton.SetActive(false);
			}else{
				plasmaLabel.text=coinsUpgrade[playerInfo.plasmaIndex].ToString();
			}
			plasmaProgressBar.value=playerInfo.plasmaIndex / maxSteps;
			break;
		case PowerUps.Storm:
			if(playerInfo.stormIndex >= coinsUpgrade.Length){
				stormButton.SetActive(false);
			}else{
				stormLabel.text=coinsUpgrade[playerInfo.stormIndex].ToString();
			}
			stormProgressBar.value=playerInfo.stormIndex / maxSteps;
			break;
		}
	}

	public void OnMagnetUpgradeClick(){
		// The handler needs an index below coinsUpgrade.Length; UpdateProgressBar hides the button
		// at the maximum. Example: 1800 coins at index 1 pays 1500, leaving 300, and the next
		// price is 5000.
		if (playerInfo.coins >= coinsUpgrade [playerInfo.magnetIndex]) {
			playerInfo.coins-=coinsUpgrade [playerInfo.magnetIndex];
			coinsLabel.text=playerInfo.coins.ToString();
			playerInfo.magnetIndex++;
			playerInfo.Save ();
			UpdateProgressBar (PowerUps.Magnet);
			UpdatePowerUpLabel ();
		} else {
			// Too few coins: only the sound and message box appear, and nothing is spent.
			audioSource.PlayOneShot(notificationClip);
			messageBox.SetActive(true);
		}
	}

	public void OnHelicapUpgradeClick(){
		if (playerInfo.coins >= coinsUpgrade [playerInfo.heliCapIndex]) {
			playerInfo.coins-=coinsUpgrade [playerInfo.heliCapIndex];
			coinsLabel.text=playerInfo.coins.ToString();
			playerInfo.heliCapIndex++;
			playerInfo.Save ();
			UpdateProgressBar (PowerUps.Helicap);
			UpdatePowerUpLabel ();
		} else {
			audioSource.PlayOneShot(notificationClip);
			messageBox.SetActive(true);
		}
	}

	public void OnStormUpgradeClick(){
		if (playerInfo.coins >= coinsUpgrade [playerInfo.stormIndex]) {
			playerInfo.coins-=coinsUpgrade [playerInfo.stormIndex];
			coinsLabel.text=playerInfo.coins.ToString();
			playerInfo.stormIndex++;
			playerInfo.Save ();
			UpdateProgressBar (PowerUps.Storm);
			UpdatePowerUpLabel ();
		} else {
			audioSource.PlayOneShot(notificationClip);
			messageBox.SetActive(true);
		}
	}

	public void OnPlasmaUpgradeClick(){
		if (playerInfo.coins >= coinsUpgrade [playerInfo.plasmaIndex]) {
			playerInfo.coins-=coinsUpgrade [playerInfo.plasmaIndex];
			coinsLabel.text=playerInfo.coins.ToString();
			playerInfo.plasmaIndex++;
			playerInfo.Save ();
			UpdateProgressBar (PowerUps.Plasma);
			UpdatePowerUpLabel ();
		} else {
			audioSource.PlayOneShot(notificationClip);
			messageBox.SetActive(true);
		}
	}

	/// <summary>
	/// Counts powers not yet maxed whose next price fits the current coins. Example: 2000 coins at
	/// indices 0, 1, 2 and 5 count 500 and 1500, so the count is 2.
	/// </summary>
	public void UpdatePowerUpLabel(){
		int count = 0;

		int coins = playerInfo.coins;
		
		if (playerInfo.heliCapIndex < coinsUpgrade.Length && coinsUpgrade[playerInfo.heliCapIndex] <= coins) {
			count ++;
		}
		
		if (playerInfo.magnetIndex < coinsUpgrade.Length && coinsUpgrade[playerInfo.magnetIndex] <= coins) {
			count ++;
		}
		
		if (playerInfo.plasmaIndex < coinsUpgrade.Length && coinsUpgrade[playerInfo.plasmaIndex] <= coins) {
			count ++;
		}

		if (playerInfo.stormIndex < coinsUpgrade.Length && coinsUpgrade[playerInfo.stormIndex] <= coins) {
			count ++;
		}

		upgradelabel.text = count.ToString ();
	}


}
