// Stand-in for the EasyTouch kit: on-screen buttons and screen touches, raised by the host.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonDownHandler(string buttonName);
	public delegate void ButtonUpHandler(string buttonName);
	public static event ButtonDownHandler On_ButtonDown;
	public static event ButtonUpHandler On_ButtonUp;
	public string buttonName;

	public void Press() => On_ButtonDown?.Invoke(buttonName);
	public void Release() => On_ButtonUp?.Invoke(buttonName);
	internal static void ClearEvents() { On_ButtonDown = null; On_ButtonUp = null; }
}

public class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public static event TouchStartHandler On_TouchStart;

	public static void Touch() => On_TouchStart?.Invoke(new Gesture());
	internal static void ClearEvents() => On_TouchStart = null;
}

/// <summary>
/// Gesture carries no data here, unlike EasyTouch's, which holds the touch position and more.
/// </summary>
public class Gesture { }
