/*
 * Hides its own GameObject when OnHighScoreFinish is called.
 */
using UnityEngine;

public class GUIAnimationController : MonoBehaviour
{

	public void OnHighScoreFinish()
	{
		this.gameObject.SetActive(false);
		
	}
}
