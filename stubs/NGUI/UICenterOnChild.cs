// Stand-in for NGUI's UICenterOnChild: moves the scroll view above it so that a child sits in the
// middle of the visible region, remembers it as centeredObject and then calls onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target)
	{
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (view == null || target == null) return;
		UIPanel panel = view.panel;
		Vector3[] c = panel.localCorners;
		Vector3 regionCentre = (c[0] + c[2]) * 0.5f;
		Vector3 targetPos = NGUIMath.CalculateRelativeWidgetBounds(view.transform, target).center;
		Vector3 d = regionCentre - targetPos;
		if (view.movement == UIScrollView.Movement.Horizontal) d.y = 0f;
		if (view.movement == UIScrollView.Movement.Vertical) d.x = 0f;
		d.z = 0f;
		view.MoveRelative(d);
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}
