/*
 * Shows a loading message in the active language, looked up by language code in a table filled in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using com.calnero.localization;

public class WelcomeSceneLoadingText : MonoBehaviour
{
	#region Editor Variables
	[SerializeField]
	private TextMeshProUGUI Text;

	[SerializeField]
	private StringStringDictionary LanguageKeysToLoadingTexts;
	#endregion

	#region Callbacks
	private void OnValidate()
	{
		// In the editor, fills an empty text reference from this GameObject.
		if (Text == null)
		{
			Text = GetComponent<TextMeshProUGUI>();
		}
	}
	#endregion

	#region Execution
	private void Start()
	{
		if (LanguageKeysToLoadingTexts.TryGetValue(LocalizationManager.GetActiveLanguageCode(), out string loadingText))
		{
			Text.text = loadingText;
		}
		else
		{
			// Fallback used when the active language code has no entry in the table.
			Text.text = "Loading...";
		}
	}
	#endregion
}
