/*
 * Defines the power-up ids and a bar that drains a slider from 1 to 0 over totalSeconds, which
 * grows with the power's upgrade level. When the value reaches zero the component disables itself.
 * OnDisable then deactivates the object and resets the slider and color tween, which
 * ProgressBarPositionController picks up.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public enum PowerUps{
	Magnet,
	HeliCap,
	Storm,
	Plasma
}

[System.Serializable]
public class SelectPowers{
	public PowerUps power;
}

public class ProgressBarUpdate : MonoBehaviour
{
	public float seconds = 1.0f;
	public UISlider slider;
	public TweenColor tweenColor;
	public SelectPowers powers;
	public bool pauseProgressBar;
	public float totalSeconds = 6f;
	private float maxValue = 1.0f;
	private bool colorToggled;
	private float currentValue;
	private PlayerInfo playerInfo;
	
	void Start(){
		playerInfo= Singleton<PlayerInfo>.Instance;
		switch (powers.power) {
		case PowerUps.HeliCap:
			CalculateSeconds(playerInfo.heliCapIndex);
			break;
		case PowerUps.Magnet:
			CalculateSeconds(playerInfo.magnetIndex);
			break;
		case PowerUps.Plasma:
			CalculateSeconds(playerInfo.plasmaIndex);
			break;
		case PowerUps.Storm:
			CalculateSeconds(playerInfo.stormIndex);
			break;
		}
	}

	/// <summary>
	/// Adds 25% per upgrade level, compounded: 6 s at level 2 becomes 7.5 s and then 9.375 s.
	/// </summary>
	private void CalculateSeconds(int max){
		for(int i=0; i<max; i++){
			totalSeconds+= (25 * totalSeconds) / 100;
		}
	}

	void OnEnable ()
	{
		// Each activation refills the bar.
		currentValue = 1;
		StartCoroutine (Timer ());
	}

	void OnDisable(){
        gameObject.SetActive(false);
		colorToggled = false;
		tweenColor.enabled=true;
		tweenColor.PlayReverse ();
		StopAllCoroutines ();
		slider.value = maxValue;
	}

	IEnumerator Timer ()
	{
		while (true) {
			if(!pauseProgressBar){
				// Each tick of seconds removes 1/totalSeconds: with 6 s and 1 s ticks the bar is
				// empty after 6 ticks. While pauseProgressBar is set, the value holds and is
				// checked each frame.
				yield return new WaitForSeconds(seconds);
				currentValue-=maxValue/totalSeconds;
				slider.value = currentValue;
				if(currentValue<=0){
					enabled = false;
				}
			}else{
				yield return null;
			}
		}
	}

	public void Reset(){
		currentValue = maxValue;
		colorToggled = false;
		tweenColor.enabled=true;
		tweenColor.PlayReverse ();
		slider.value = maxValue;
	}

	public void OnSliderValueChange(){
		// Plays the warning tint once when the value falls to 40% or below; Reset and OnDisable
		// reverse it and clear colorToggled.
		if(slider.value*100 <=40 && !colorToggled){
			tweenColor.enabled=true;
			tweenColor.PlayForward();
			colorToggled=true;
		}
	}
}
