/*
 * Loads translations for the chosen language from Resources/Language into LanguageDict, which
 * LocalizationText components read. The first instance becomes Instance, and later copies destroy
 * their GameObject. ChangeLanguage swaps the dictionary, refreshes the texts and saves the choice.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
	public static LocalizationManager Instance;
	public string language;
	public string[] availableLanguages;

	public System.Collections.Generic.Dictionary<string, string> LanguageDict = 
		new System.Collections.Generic.Dictionary<string, string> ();

	public string defaultLanguage = "English";
	private LocalizationSaveData localization;

	private void Awake ()
	{
		if(LocalizationManager.Instance == null)
		{	
			LocalizationManager.Instance = this;
		}
		else
		{
			Destroy (this.gameObject);
		}
	}

	private void Start ()
	{	
		language = SaveManager.Instance.data.language;
		this.LoadLanguage();
	}

	private void LoadLanguage ()
	{
		this.localization = SaveUtility.LoadResources<LocalizationSaveData> ("Language/" + language);

		foreach(LocalizationData data in localization.data)
		{
			// Keys are lowercased so lookups ignore case, and Dictionary.Add throws if two keys
			// differ only by case.
			this.LanguageDict.Add (data.key.ToLower (), data.value);
		}
	}

	public string ChoiceStartupLanguage()
	{
		foreach(string s in availableLanguages)
		{
			// Compares SystemLanguage enum names such as English with the list; if nothing
			// matches, defaultLanguage is used.
			if(s == Application.systemLanguage.ToString())
				return s;
		}

		return defaultLanguage;
	}

	public void ChangeLanguage(string name)
	{	
		language = name;
		SaveManager.Instance.data.language = name;

		this.localization = SaveUtility.LoadResources<LocalizationSaveData>("Language/" + name);
		this.LanguageDict.Clear();

		foreach(LocalizationData data in localization.data)
		{
			this.LanguageDict.Add (data.key.ToLower (), data.value);
		}

		// FindObjectsOfType skips inactive objects, which refresh through
		// LocalizationText.OnEnable instead.
		LocalizationText[] localizaionTexts = FindObjectsOfType<LocalizationText>();

		foreach(LocalizationText text in localizaionTexts)
		{
			text.Start();
		}
		SaveManager.Instance.SaveGameData ();
	}
}

[System.Serializable]
public class LocalizationSaveData
{
	public LocalizationData[] data;
}

[System.Serializable]
public class LocalizationData
{
	public string key;  
	public string value;
}
