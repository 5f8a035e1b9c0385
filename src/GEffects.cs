using UnityEngine;

/// <summary>
/// A timed transition of a sprite, run by a component that removes itself when it ends. Fade is a
/// COLOR transition of the alpha.
/// </summary>
public class GEffects : MonoBehaviour
{
	TRANSITION_TYPE type;
	SpriteRenderer target;
	float duration, from, to, delay, time;
	Callback onStart, onComplete;

	public static void Fade(GameObject obj, float duration, float from, float to, float delay, Callback onStart, Callback onComplete)
	{
		GEffects effect = obj.AddComponent<GEffects>();
		effect.type = TRANSITION_TYPE.COLOR;
		effect.target = obj.GetComponent<SpriteRenderer>();
		effect.duration = duration;
		effect.from = from;
		effect.to = to;
		effect.delay = delay;
		effect.onStart = onStart;
		effect.onComplete = onComplete;
		effect.apply(0);
	}

	void apply(float t)
	{
		if(type == TRANSITION_TYPE.COLOR)
		{
			Color color = target.color;
			color.a = from + (to - from) * t;
			target.color = color;
		}
	}

	void Update()
	{
		time += Time.deltaTime;
		if(time < delay)
		{
			return;
		}
		if(onStart != null)
		{
			onStart();
			onStart = null;
		}
		float t = duration > 0 ? Mathf.Clamp01((time - delay) / duration) : 1;
		apply(t);
		if(t >= 1)
		{
			Destroy(this);
			if(onComplete != null)
			{
				onComplete();
			}
		}
	}
}
