using UnityEngine;

/// <summary>
/// Reads the touch each frame in world points. A new touch goes to the topmost object whose enabled
/// collider holds it; moves and the lift go to the object that took focus while its collider stays
/// on.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager Instance;

	InputBase focused;
	Vector2 touchPosition;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if(Input.touchCount == 0)
		{
			return;
		}
		Vector2 point = GetTouchPosition();
		// An object whose collider was turned off while it held the touch loses it.
		if(focused != null && !focused.GetComponent<Collider2D>().enabled)
		{
			focused.OnTouchExit(point);
			focused = null;
		}
		switch(Input.GetTouch(0).phase)
		{
			case TouchPhase.Began:
				InputBase target = topmostAt(point);
				if(target != null)
				{
					target.OnTouchDown(point);
				}
				break;
			case TouchPhase.Moved:
				if(focused != null)
				{
					focused.OnTouchMove(point);
				}
				break;
			case TouchPhase.Ended:
				if(focused != null)
				{
					focused.OnTouchUp(point);
				}
				break;
		}
	}

	/// <summary>
	/// The highest sorting order wins; between equals, the one nearer the camera, then the one
	/// made last.
	/// </summary>
	InputBase topmostAt(Vector2 point)
	{
		InputBase topmost = null;
		int topOrder = 0;
		foreach(InputBase input in FindObjectsOfType<InputBase>())
		{
			Collider2D inputCollider = input.GetComponent<Collider2D>();
			if(inputCollider == null || !inputCollider.enabled || !inputCollider.OverlapPoint(point))
			{
				continue;
			}
			SpriteRenderer inputRenderer = input.GetComponent<SpriteRenderer>();
			int order = inputRenderer != null ? inputRenderer.sortingOrder : 0;
			if(topmost == null || order > topOrder || (order == topOrder && input.transform.position.z <= topmost.transform.position.z))
			{
				topmost = input;
				topOrder = order;
			}
		}
		return topmost;
	}

	public void SetFocus(InputBase input)
	{
		focused = input;
	}

	public void RemoveFocus(InputBase input)
	{
		if(focused == input)
		{
			focused = null;
		}
	}

	/// <summary>
	/// The current touch in world points; the last one while no finger is down.
	/// </summary>
	public Vector2 GetTouchPosition()
	{
		if(Input.touchCount > 0)
		{
			touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		}
		return touchPosition;
	}
}
