using UnityEngine;

/// <summary>
/// Sits on a UIScrollView of the Book's lists and, under pad control, scrolls the view so that the
/// hovered child comes to the view's origin (the job of UICenterOnChild, without its spring).
/// </summary>
public class UIAlignChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		if (target == null)
			return;
		centeredObject = target.gameObject;
		UIScrollView view = GetComponent<UIScrollView>();
		if (view == null)
			view = GetComponentInParent<UIScrollView>();
		if (view == null)
			return;

		// the child's position inside the scrolled content
		Vector3 offset = Vector3.zero;
		for (Transform t = target; t != null && t != view.transform; t = t.parent)
			offset += t.localPosition;
		view.MoveAbsolute(new Vector3(0f, -offset.y, 0f));
	}
}
