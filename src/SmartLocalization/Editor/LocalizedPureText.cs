using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Automatically localizes the text element.
    /// Sets the text to the localized key string
    /// whenever the language changes.
    /// </summary>
    
    [RequireComponent (typeof(Text))]
    public class LocalizedPureText : MonoBehaviour 
    {
		private Text textObject;
		
		/// <summary>
		/// Looked up again on every language change. The default is a placeholder key.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";

		// Use this for initialization
		void Start () 
        { 			
			textObject = GetComponent <Text>();

			LanguageManager languageManager = LanguageManager.Instance;
			
			languageManager.OnChangeLanguage += OnChangeLanguage;

			OnChangeLanguage( languageManager );
		}

		/// <summary>
		/// Prevents memory leaks
		/// </summary>
		void OnDestroy()
		{
            // Unsubscribes only while a manager still exists.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
		}

        /// <summary>
        /// Changes the key and applies it at once. Before Start runs, textObject is still null, so
        /// nothing changes until then.
        /// </summary>
        public void UpdateText(string textID)
        {
            localizedKey = textID;

            OnChangeLanguage(LanguageManager.Instance);
        }

        /// <summary>
        /// Gets the chosen value from the manager
        /// and updates the text based on this value.
        /// </summary>
        public void OnChangeLanguage(LanguageManager languageManager)
        {
            string localizedValue = languageManager.GetTextValue(localizedKey);
			
			// An empty lookup result leaves the current text as it is.
			if(textObject!=null && localizedValue != string.Empty)
			{
				textObject.text = localizedValue;
			}
		}
	}
}
