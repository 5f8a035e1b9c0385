using UnityEngine;

/// <summary>
/// Shows a level button locked, open or completed from its "level_N" progress, N being the
/// button's name. Only open and completed levels take a press.
/// </summary>
public class LevelButtonController : MonoBehaviour
{
	public SpriteRenderer stateRenderer;
	/// <summary>
	/// Locked, open and completed, in that order.
	/// </summary>
	public Sprite[] stateSprites;

	public void Init()
	{
		int state = PlayerPrefs.GetInt("level_" + gameObject.name);
		if(state != 1 && state != 2)
		{
			state = 0;
		}
		stateRenderer.sprite = stateSprites[state];
		GetComponent<Collider2D>().enabled = state != 0;
	}
}
