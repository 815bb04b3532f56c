/*
 * Drives an NGUI scroll view from held arrow buttons for touch input and shows or hides those
 * arrows as the content reaches either end. GuiScrollIndicator arrows report press and release
 * through GetPress, which sets the shared direction and scrolling flag. While an arrow is held,
 * Update scrolls by speed every frame, refreshes the arrows through CheckScrollLimit, and toggles
 * the extra objects on whether the view can move along the chosen axis.
 */
using UnityEngine;

public class GuiMobileScroll : MonoBehaviour 
{
	public GuiScrollIndicator lowerIndicator;
	public GuiScrollIndicator upperIndicator;
	public GameObject [] showWhenScrollPossible;
	public ScrollType direction;
	public float speed = 0.1f;

	public UIScrollView view;

	private GuiScrollIndicator.ScrollDir currentDir = GuiScrollIndicator.ScrollDir.Down;
	private bool isScrolling = false;
	

	public enum ScrollType
	{
		Horizontal,
		Vertical
	}


	/// <summary>
	/// Falls back to a scroll view on the same object when none is assigned, because every later
	/// method needs view to be set.
	/// </summary>
	void Start()
	{
		if(view == null && GetComponent<UIScrollView>() != null)
		{
			view = GetComponent<UIScrollView>();
		}
	}

	void Update()
	{
		if(isScrolling)
		{
			// Up scrolls by +speed and Down by -speed once per frame, so the amount is per frame,
			// not per second.
			if(currentDir == GuiScrollIndicator.ScrollDir.Up)
			{
				view.Scroll(speed);
			}
			else
			{
				view.Scroll(-speed);
			}
		}

		CheckScrollLimit();

		if(direction == ScrollType.Horizontal)
		{
			foreach(GameObject go in showWhenScrollPossible)
			{
				go.SetActive(view.shouldMoveHorizontally);
			}
		}
		else
		{
			foreach(GameObject go in showWhenScrollPossible)
			{
				go.SetActive(view.shouldMoveVertically);
			}
		}
	}

	public void GetPress(bool isDown , GuiScrollIndicator.ScrollDir dir)
	{
		isScrolling = isDown;

		currentDir = dir;
	}

	/// <summary>
	/// An arrow stays visible only while content extends past the panel edge on its side. Hiding it
	/// also releases any held press through the arrow's OnDisable.
	/// </summary>
	public void CheckScrollLimit()
	{
		if(LowerOverflow())
		{
			lowerIndicator.gameObject.SetActive(true);
		}
		else
		{
			lowerIndicator.gameObject.SetActive(false);
		}

		if(UpperOverflow())
		{
			upperIndicator.gameObject.SetActive(true);
		}
		else
		{
			upperIndicator.gameObject.SetActive(false);
		}
	}

	private bool UpperOverflow()
	{
		// Corners 0 and 2 are the panel's bottom-left and top-right, which give its visible
		// rectangle. For example, (-100,-50) and (100,50) give a box centred at 0 with size 200 by
		// 100, so content reaching y 80 counts as overflowing above.
		Vector3[] corners = view.panel.localCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Bounds b = new Bounds(center, corners[2] - corners[0]);
		
		Bounds bounds = view.bounds;
		
		if(direction == ScrollType.Horizontal)
		{
			if(bounds.max.x > b.max.x)
			{
				return true;
			}
		}
		else
		{
			if(bounds.max.y > b.max.y)
			{
				return true;
			}
		}
		
		return false;
	}

	private bool LowerOverflow()
	{
		Vector3[] corners = view.panel.localCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Bounds b = new Bounds(center, corners[2] - corners[0]);
		
		
		Bounds bounds = view.bounds;
		
		if(direction == ScrollType.Horizontal)
		{
			if(bounds.min.x < b.min.x)
			{
				return true;
			}
		}
		else
		{
			if(bounds.min.y < b.min.y)
			{
				return true;
			}
		}

		return false;
	}

	private int GetScrollPosition()
	{
		Vector3[] corners = view.panel.localCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Bounds b = new Bounds(center, corners[2] - corners[0]);
		
		
		Bounds bounds = view.bounds;
		if(direction == ScrollType.Horizontal)
		{
			if(bounds.min.x >= b.min.x)
			{
				return -1;
			}
			else if(bounds.max.x <= b.max.x)
			{
				return 1;
			}
		}
		else
		{
			if(bounds.min.y >= b.min.y)
			{
				return -1;
			}
			else if(bounds.max.y <= b.max.y)
			{
				return 1;
			}
		}
		
		return 0;
	}
}
