/*
 * At Start, forces the camera's aspect ratio to targetX / targetY whatever the screen's shape, so
 * targetY must not be zero. The design fields, Awake and Resize hold no logic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


//http://gamedev.stackexchange.com/questions/119058/how-to-resize-a-camera-in-a-16-9-aspect-ratio
[RequireComponent (typeof(Camera))]
public class ResizeCamera : MonoBehaviour
{
	
	float DesignOrthographicSize;
	float DesignAspect;
	float DesignWidth;
	public float targetX;
	public float targetY;
	
	public void Awake ()
	{
	}

	void Start ()
	{
		Camera cam = GetComponent<Camera> ();
		cam.aspect = targetX / targetY;

	}
	
	public void Resize ()
	{
	}
}
