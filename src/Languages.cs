using UnityEngine;

/// <summary>
/// Keeps the current language, by the name that the flags and the "Language" setting use.
/// LanguageAudio loads voices of this language.
/// </summary>
public class Languages : MonoBehaviour
{
	public static Languages Instance;

	public string language = "English";

	void Awake()
	{
		Instance = this;
	}

	public void SetLanguageByName(string name)
	{
		language = name;
	}
}
