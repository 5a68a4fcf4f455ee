using UnityEngine;


namespace SmartLocalization.Editor
{
    /// <summary>
    /// Automatically localizes the text element.
    /// Sets the text to the localized key string
    /// whenever the language changes.
    /// </summary>
    
    [RequireComponent (typeof(TextMesh))]
	public class LocalizedText : MonoBehaviour 
	{
		/// <summary>
		/// Filled in Start; until then, language changes have no effect.
		/// </summary>
		private TextMesh textObject;
		
		public string localizedKey = "INSERT_KEY_HERE";

		// Use this for initialization
		void Start () 
		{
			textObject = GetComponent <TextMesh>();
			LanguageManager languageManager = LanguageManager.Instance;
			
			// Subscribes first, then applies the current language, so the text is correct from the
			// first frame.
			languageManager.OnChangeLanguage += OnChangeLanguage;		
			
			OnChangeLanguage( languageManager );
		}

        /// <summary>
        /// Prevents memory leaks
        /// </summary>
        void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        /// <summary>
        /// Gets the chosen value from the manager
        /// and updates the text based on this value.
        /// </summary>
        private void OnChangeLanguage(LanguageManager languageManager)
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
