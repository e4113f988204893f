/*
 * Shows player health on a stepped slider, lowering the value by one step per lost health point.
 */
using UnityEngine;

public class HealthBarUpdate : MonoBehaviour 
{
	public UISlider slider;
	private float minimumSteps;
	private PlayerInfo playerInfo;

	// Use this for initialization
	private void Awake ()
	{
		// For example, a starting value of 1 with 11 steps gives a step of 0.1.
		minimumSteps = slider.value /(slider.numberOfSteps - 1);
	}

	private void OnEnable()
	{
		playerInfo = Singleton<PlayerInfo>.Instance;
		int _diff = playerInfo.maxHealth - playerInfo.health;
		for (int i = 0; i < _diff; i++) {
			slider.value-= minimumSteps;
		}
	}
	
	public void RemoveHealth()
	{
		 slider.value-= minimumSteps;
	}

	public void AddHealth() {
		slider.value += minimumSteps;
	}
}
