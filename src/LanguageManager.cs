using UnityEngine;

/// <summary>
/// The current language as the suffix of the localised sprite names.
/// </summary>
public class LanguageManager : Singleton<LanguageManager>
{
	[SerializeField]
	private string languageString = "_jp";

	public string ReturnLanguageString()
	{
		return languageString;
	}
}
