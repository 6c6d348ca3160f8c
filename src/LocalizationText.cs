/*
 * Writes the translation for key into the Text component on this object and remembers the language
 * used, so OnEnable can refresh it after a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationText : MonoBehaviour
{	
	public string key;
	public string language;

	public void Start ()
	{
		Text text = this.GetComponent<Text>();
		language = LocalizationManager.Instance.language;

		if(text!=null)
		{
			string strTranslated = string.Empty;

			if (LocalizationManager.Instance.LanguageDict.TryGetValue (key.ToLower (), out strTranslated))
			{	
				text.text = strTranslated ;
			} 
			else 
			{	
				Debug.Log ("Brak klucza");
			}
		}
		else
		{
			Debug.Log ("Brak tekstu | "+ transform.parent.name + "/" + name);
		}
	}

	public void OnEnable()
	{
		// An empty language means Start has not run yet, as on the first enable, so no refresh
		// happens then.
		if(language != LocalizationManager.Instance.language  &&  !string.IsNullOrEmpty(language))
		this.Start ();
	}
}
