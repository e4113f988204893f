/*
 * Each time it is enabled, it toggles the first child renderer on and off every 0.1 seconds for
 * blinkTime seconds. It then leaves the renderer visible and disables itself, and OnDisable stops
 * the coroutine.
 */
using UnityEngine;
using System.Collections;

public class BlinkCharacter : MonoBehaviour {


	public float blinkTime = 3f;

	private float _blinkStartTime;
	private Renderer _renderer;
	
	// Use this for initialization
	void Start () {
		
	}
	IEnumerator Blink(float blinkingSeconds)
	{
		while (true)
		{
			// Elapsed time is measured from the last OnEnable, so re-enabling the component
			// restarts the full blink period.
			if(Time.time-this._blinkStartTime<blinkTime)
			{
				this._renderer.enabled=!this._renderer.enabled;
				yield return new WaitForSeconds(blinkingSeconds);
			}
			else
			{
				this._renderer.enabled=true;
				enabled=false;
			}
			yield return null;
		}
	}
	
	void OnEnable()
	{
		this._renderer = this.GetComponentInChildren<Renderer> ();
		this._blinkStartTime = Time.time;
		// The coroutine is started by name so that StopCoroutine("Blink") in OnDisable can stop
		// it.
		StartCoroutine("Blink",0.1f);
	}

	void OnDisable()
	{
		StopCoroutine ("Blink");
	}
}
