using UnityEngine;
using System.Collections;

/// <summary>
/// The enemy wave at the tree. CameraController enables it; it spawns enemyCount enemies at its
/// position, secondsBetweenEnemies apart. When the last one is killed the level is cleared and
/// PauseGame fades the screen out to the next level.
/// </summary>
public class WaveScript : MonoBehaviour
{
	public Transform enemy;
	public int enemyCount = 3;
	public float secondsBetweenEnemies = 2f;
	private int killedEnemies;

	void OnEnable ()
	{
		StartCoroutine (SpawnEnemies ());
	}

	IEnumerator SpawnEnemies ()
	{
		for (int i = 0; i < enemyCount; i++) {
			Instantiate (enemy, transform.position, Quaternion.identity);
			yield return new WaitForSeconds (secondsBetweenEnemies);
		}
	}

	public void KillEnemies ()
	{
		killedEnemies++;
		if (killedEnemies >= enemyCount) {
			InputManager.screenFading = true;
		}
	}
}
