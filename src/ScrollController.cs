using UnityEngine;

/// <summary>
/// Keeps the level going: sections (equal width, in order, left edge at their position) that the
/// camera has left behind move on after the last one, with their power-ups refreshed. It stops
/// itself while the player is held still; a helicap pickup turns it back on.
/// </summary>
public class ScrollController : MonoBehaviour
{
	public Transform[] sections;
	public float sectionWidth = 20f;
	public bool allowScrolling = true;
	private int firstSection;

	void Start ()
	{
		// Arms the catapult and brings the coins in before the player reaches them.
		foreach (Transform section in sections) {
			RefreshPowers (section);
		}
	}

	void Update ()
	{
		if (!InputManager.running && !InputManager.flying) {
			allowScrolling = false;
			enabled = false;
		} else if (allowScrolling) {
			Transform section = sections [firstSection];
			if (section.position.x + sectionWidth < Camera.main.ViewportToWorldPoint (Vector3.zero).x) {
				Vector3 position = section.position;
				position.x += sectionWidth * sections.Length;
				section.position = position;
				RefreshPowers (section);
				firstSection = (firstSection + 1) % sections.Length;
			}
		}
	}

	void RefreshPowers (Transform section)
	{
		foreach (PowerUp power in section.GetComponentsInChildren<PowerUp> ()) {
			power.RefreshPowers ();
		}
	}
}
