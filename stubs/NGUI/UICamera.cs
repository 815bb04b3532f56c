// Stand-in for NGUI's UICamera: sends the UI's pointer and key messages (OnHover, OnPress,
// OnSelect, OnClick, OnDragStart, OnDrag, OnDragOver, OnDrop, OnDragEnd, OnKey) to objects as
// NGUI does, through SendMessage without requiring a receiver, and keeps the hovered and
// selected object. The start drives it with the Host* calls; nothing is ray-cast: the start
// names the object, and an object whose collider is disabled cannot be reached.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 delta;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static bool disableController;

	public bool useMouse = true;
	public bool useController = true;
	public KeyCode submitKey0 = KeyCode.Return;
	public KeyCode submitKey1 = KeyCode.JoystickButton0;

	static GameObject mHover;
	static GameObject mSelected;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// <summary>Setting it sends OnHover(false) to the old object and OnHover(true) to the new one.</summary>
	public static GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value) return;
			GameObject old = mHover;
			mHover = value;
			Notify(old, "OnHover", false);
			Notify(mHover, "OnHover", true);
		}
	}

	static void Select(GameObject go)
	{
		if (mSelected == go) return;
		GameObject old = mSelected;
		mSelected = go;
		Notify(old, "OnSelect", false);
		Notify(mSelected, "OnSelect", true);
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	static bool Reachable(GameObject go)
	{
		Collider col = go != null ? go.GetComponent<Collider>() : null;
		bool ok = go != null && go.activeInHierarchy && (col == null || col.enabled);
		if (!ok && go != null) Debug.Log("UICamera: " + go.name + " cannot be reached (inactive or collider off)");
		return ok;
	}

	/// <summary>The pointer moves onto go.</summary>
	public static void HostHover(GameObject go)
	{
		if (Reachable(go)) hoveredObject = go;
	}

	/// <summary>The pointer moves onto go and presses and releases there without a click.</summary>
	public static void HostPress(GameObject go)
	{
		if (!Reachable(go)) return;
		hoveredObject = go;
		currentTouch.delta = Vector2.zero;
		Notify(go, "OnPress", true);
		Select(go);
		Notify(go, "OnPress", false);
	}

	/// <summary>The pointer moves onto go and clicks it: OnPress(true), OnSelect, OnPress(false), OnClick.</summary>
	public static void HostClick(GameObject go)
	{
		if (!Reachable(go)) return;
		HostPress(go);
		Notify(go, "OnClick", null);
	}

	/// <summary>Drags from onto to and lets go there: from gets OnPress, OnDragStart and OnDrag, to gets
	/// OnDragOver and OnDrop with from, then from gets OnDragEnd. The drag delta is the way from one to the other.</summary>
	public static void HostDrag(GameObject from, GameObject to)
	{
		if (!Reachable(from)) return;
		bool toReached = Reachable(to);
		hoveredObject = from;
		Vector3 d = to != null ? NGUIMath.ToWorld(to.transform, Vector3.zero) - NGUIMath.ToWorld(from.transform, Vector3.zero) : Vector3.zero;
		currentTouch.delta = new Vector2(d.x, d.y);
		Notify(from, "OnPress", true);
		Select(from);
		Notify(from, "OnDragStart", null);
		Notify(from, "OnDrag", currentTouch.delta);
		if (toReached) Notify(to, "OnDragOver", from);
		Notify(from, "OnPress", false);
		if (toReached) Notify(to, "OnDrop", from);
		Notify(from, "OnDragEnd", null);
		currentTouch.delta = Vector2.zero;
		if (toReached) hoveredObject = to;
	}

	/// <summary>A key press goes to the selected object (the hovered one when none is selected).</summary>
	public static void HostKey(KeyCode key)
	{
		Notify(mSelected != null ? mSelected : mHover, "OnKey", key);
	}

	/// <summary>Typed text goes into the selected input field.</summary>
	public static void HostType(string text)
	{
		UIInput input = mSelected != null ? mSelected.GetComponent<UIInput>() : null;
		if (input != null) input.Type(text);
	}
}
