/*
 * Each instance raises a shared offset by 1000 on Start and adds it to its child renderers'
 * sorting order.
 */
using UnityEngine;

public class IncreaseSortingOrder : MonoBehaviour
{
	private static int renderOrderOffset = 0;
	void Start ()
	{
		renderOrderOffset+=1000;
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		foreach (Renderer r in renderers) {
			r.sortingOrder += renderOrderOffset;
		}
	}
}
