/*
 * When it starts, moves the object and every descendant to the Dead layer and draws their
 * renderers at order -5 on the Character sorting layer. It also makes their rigidbodies dynamic
 * and tags them Finish. Because this runs in Start, enabling it again later does not repeat it.
 */
using UnityEngine;

public class DeadCharacter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		foreach (Transform t in this.GetComponentsInChildren<Transform>()) {

			GameObject child = t.gameObject;
			child.layer = LayerMask.NameToLayer("Dead");

			if (child.GetComponent<Renderer>())
			{
				child.GetComponent<Renderer>().sortingLayerName="Character";
				child.GetComponent<Renderer>().sortingOrder=-5;
			}
			
			if(child.GetComponent<Rigidbody2D>())
			child.GetComponent<Rigidbody2D>().isKinematic=false;
			
			child.tag = "Finish";
		}
	}
}
