using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the screens and moves between them: a transition releases the current screen, stops its
/// sounds, hides it, then shows and starts the next. The splash comes first.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public enum Scenes {Splash, Menu, Levels, Playground}

	/// <summary>
	/// One controller a scene, in the order of Scenes.
	/// </summary>
	public List<BaseController> screens;
	public GameObject fadeScreen;
	public AudioSource music;

	public bool IsLayoutBack;

	BaseController current;

	void Awake()
	{
		Instance = this;
		AudioController.Init();
	}

	void Start()
	{
		LayoutTransition(Scenes.Splash);
	}

	void Update()
	{
		IsLayoutBack = Input.GetKeyDown(KeyCode.Escape);
		if(current != null)
		{
			current.Process();
		}
	}

	public void LayoutTransition(Scenes scene)
	{
		if(current != null)
		{
			current.Release();
			AudioController.Release();
			current.self.SetActive(false);
		}
		current = screens[(int)scene];
		current.self.SetActive(true);
		current.Init();
	}
}
