/*
 * Puts this particle system's renderer on layerName at sorting order 100, once at Start.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
	public string layerName;

	void Start ()
	{
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = layerName;
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = 100;
	}
}
