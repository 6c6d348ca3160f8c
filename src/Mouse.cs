/*
 * Static helpers that treat the main mouse button or the first touch as one cursor, giving its
 * phase, its screen and world position, and the 2D collider under it.
 */
using UnityEngine;

public static class Mouse
{	public enum CursorPhase
	{
		ClickDown,
		ClickDuring,
		ClickUp,
		NoClick
	}

	public static CursorPhase Phase
	{
		get
		{
			if(Input.GetMouseButtonDown(0) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began))
				return CursorPhase.ClickDown;
			// Checked after ClickDown, so a held button or a moved, stationary or canceled touch
			// counts as ClickDuring.
			if(Input.GetMouseButton(0) || (Input.touchCount>0 && Input.GetTouch(0).phase != TouchPhase.Began && Input.GetTouch(0).phase != TouchPhase.Ended))
				return CursorPhase.ClickDuring;
			if(Input.GetMouseButtonUp(0) || (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Ended))
				return CursorPhase.ClickUp;

			return CursorPhase.NoClick;
		}
	}

	public static Vector2 PositionCursor
	{
		get
		{
			if(Input.touchCount>0)
			{
				return Input.GetTouch (0).position;
			}
			return Input.mousePosition;
		}
	}

	public static Vector2 PositionCursorInWord
	{
		get
		{
			// ScreenToWorldPoint returns a Vector3, and z is dropped on conversion to Vector2.
			return Camera.main.ScreenToWorldPoint (PositionCursor);
		}
	}

	public static GameObject GetSelectedObject()
	{
		// Uses Input.mousePosition, not PositionCursor; a ray with zero direction returns the
		// collider at that point, or null if there is none.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		
		if(hit)
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
