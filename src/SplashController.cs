/*
 * Shows the splash screen; Init starts a coroutine that waits two seconds, then transitions to the
 * menu.
 */
using UnityEngine;
using System.Collections;

public class SplashController : BaseController
{
	public static BaseController Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	IEnumerator NextScene()
	{
		yield return new WaitForSeconds(2);
		GameManager.Instance.LayoutTransition(GameManager.Scenes.Menu);
	}
	
	public override void Init ()
	{
		StartCoroutine(NextScene());
	}
}
