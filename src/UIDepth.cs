/*
 * At start, applies a sorting order: for UI, to this object's Canvas (adding one if absent);
 * otherwise to the renderers found under it.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {

	public int order = 0;
	public bool isUI = true;

	// Use this for initialization
	void Start () {
		if (isUI) {
			var canvas = GetComponent<Canvas> ();
			if (null == canvas) {
				canvas = gameObject.AddComponent<Canvas> ();
			}
			// Without overrideSorting, a nested Canvas keeps its parent's sorting order.
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		} else {
			var renders = GetComponentsInChildren<Renderer> ();
			foreach (var render in renders) {
				render.sortingOrder = order;
			}		
		}
	}
}
