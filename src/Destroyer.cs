/*
 * Provides two private hooks that destroy this object, immediately or 0.3 seconds later.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour 
{
	private void DestroyOnWait()
	{
		Destroy (gameObject, 0.3f);
	}

	private void DestroyGameObject()
	{
		Destroy (gameObject);
	}
}
