using UnityEngine;

/// <summary>
/// A touchable object. InputManager sends it the touch that begins over its collider, then the
/// moves and the lift while it holds focus.
/// </summary>
public class InputBase : MonoBehaviour
{
	public bool focus;

	public virtual bool OnTouchDown(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchUp(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchMove(Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchExit(Vector2 point)
	{
		return false;
	}
}
