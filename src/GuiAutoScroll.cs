/*
 * While the left mouse button is held during an item drag, hovering this object's collider starts
 * a coroutine that keeps nudging the slider. Moving off the collider or releasing the button stops
 * it. The co field ensures at most one scroll coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class GuiAutoScroll : MonoBehaviour {

	public UISlider view;
	public float dir;
	
	private IEnumerator co = null;
	
	void Update () {
		if (Input.GetMouseButton (0) && ItemShowcase.dragging) {
			RaycastHit hit;
			UIRoot root = FindObjectOfType<UIRoot>();
			if(root == null)
				return;
			Camera cam = root.GetComponentInChildren<Camera>();
			if(cam == null)
				return;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			// The ray comes from the UI camera and only hits within 50 units.
			if(collider.Raycast(ray, out hit, 50)){
				if(co == null)
				{
					co = Scroll();
					StartCoroutine(co);
				}
			} else {
				if(co != null)
				{
					StopCoroutine(co);
					co = null;
				}
			}
		} else {
			if(co != null)
			{
				StopCoroutine(co);
				co = null;
			}
		}
	}
	
	private IEnumerator Scroll()
	{
		while (true) {
			// Example: dir 1 adds 1/75 per step, roughly 0.67 per second at 0.02-second waits.
			view.value += dir / 75;
			yield return new WaitForSeconds(0.02f);
		}
	}
}
