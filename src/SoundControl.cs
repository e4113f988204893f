/*
 * Stores a sound on/off choice in PlayerPrefs under SoundKey (0 off, 1 on, default 1) and applies
 * it to AudioListener. SetSound also pauses or unpauses the listener for gameplay, while
 * SetMenuSound sets only the volume and always unpauses.
 */
using UnityEngine;
using System;

public class SoundControl : MonoBehaviour {
	public UISprite soundIcon;
	private string[] soundIcons = new string[]{"mute_0", "unmute"};

	private static string soundKey = "SoundKey";

	void Awake(){
		int value = PlayerPrefs.GetInt(soundKey, 1);
		// The saved value indexes soundIcons, so 0 shows the first icon and 1 the second.
		soundIcon.spriteName = soundIcons[value];
	}

	public void OnClick(){
		// Switches to the first icon not currently shown; landing on index 0 mutes and saves 0.
		for(int i =0; i<soundIcons.Length; i++){
			if(!soundIcons[i].Equals(soundIcon.spriteName)){
				soundIcon.spriteName = soundIcons[i];
				if(i==0){
					AudioListener.volume=0;
					PlayerPrefs.SetInt(soundKey, 0);
					PlayerPrefs.Save();
				}else{
					AudioListener.volume=1;
					PlayerPrefs.SetInt(soundKey, 1);
					PlayerPrefs.Save();
				}
				break;
			}
		}
	}

	public static void SetSound(){
		int value = PlayerPrefs.GetInt(soundKey, 1);
		if (value == 0) {
			AudioListener.volume=0;
			AudioListener.pause=true;
		} else {
			AudioListener.volume=1;
			AudioListener.pause=false;
		}
	}

	public static void SetMenuSound(){
		int value = PlayerPrefs.GetInt(soundKey, 1);
		if (value == 0) {
			AudioListener.volume=0;
		} else {
			AudioListener.volume=1;
		}

		if (AudioListener.pause) {
			AudioListener.pause=false;
		}
	}

}
