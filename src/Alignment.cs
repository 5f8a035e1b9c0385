using UnityEngine;

/// <summary>
/// Puts its object at a fixed place against the screen's edge: anchor is a point of the screen
/// (0 to 1 each way), offset the distance from it in world units.
/// </summary>
public class Alignment : MonoBehaviour
{
	public Vector2 anchor;
	public Vector2 offset;

	public void SetAlignment()
	{
		Vector3 edge = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * anchor.x, Screen.height * anchor.y, 0));
		transform.position = new Vector3(edge.x + offset.x, edge.y + offset.y, transform.position.z);
	}
}
