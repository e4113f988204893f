/*
 * Declares settings and references for a bullet counter: a maximum count, a label, a colour tween,
 * the gun and two shoot buttons; currentBullets is static and shared by every instance.
 */
using UnityEngine;

public class BulletsController : MonoBehaviour
{
	public int maxBullets = 10;
	public float offset = 0;
	public float animationSeconds = 1f;

	private UILabel bulletText;
	private static int currentBullets;
	private Vector3 textPosition;
	private Vector3 lastPosition;
	private TweenColor tweenColor;
	private Player player;
	public Transform gun;
	public GameObject shootButton;
	public GameObject dummyShootButton;
}
