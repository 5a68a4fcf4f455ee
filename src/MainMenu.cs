/*
 * Switches the app between its top-level panels. Each Show method turns on one content view (or
 * youkuPrompt) and turns every other one off, recolors the three navigation labels, and reports
 * the new state through EnvironmentController.instance.SetApplicationState. Most of these methods
 * also send a BiLogger event tagged gaze or click from gazeInput.gazeEnabled, so gazeInput has to
 * be found in Start before any of them run. Start first localizes every Text under this object
 * according to the device language, then opens the splash layout.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

using SmartLocalization;

/// <summary>
/// Main application controller. Triggers navigation to different modules within the app.
/// </summary>
public class MainMenu : MonoBehaviour
{
    // UI elements
    public GameObject navigationBar;
    public GameObject mainView;
    public GameObject appsView;
    public GameObject videoView;
    public GameObject galleryView;
    public GameObject settingsView;
    public GameObject searchView;
    /// <summary>
    /// topView and navigationBar stay visible in every Show method except ShowSplashView, which
    /// hides both.
    /// </summary>
    public GameObject topView;

    /// <summary>
    /// Shown instead of videoView when the install check in ShowVideoView fails; every other Show
    /// method hides it.
    /// </summary>
    public GameObject youkuPrompt;

    /// <summary>
    /// Navigation labels: the apps, gallery and video views each give one of them
    /// selectedNavigationColor, while the settings, splash and search views leave all three at
    /// normalNavigationColor.
    /// </summary>
    public Text appsText;
    public Text galleryText;
    public Text youtubeText;

    public Color selectedNavigationColor;
    public Color normalNavigationColor;

    /// <summary>
    /// Assigned in Start and read by each logging method; until then, or if the scene has no
    /// GazeInputModule, those methods throw a NullReferenceException.
    /// </summary>
    private GazeInputModule gazeInput;

    /// <summary>
    /// Refreshed from MobileVRSupportLib on each ShowVideoView call, so an install made while the
    /// app is running is seen the next time the video tab opens.
    /// </summary>
    private bool isYoukuInstalled;

    // Show the video list view
    public void ShowVideoView()
    {
        // Event type follows the current input mode: gaze when gazeInput.gazeEnabled is true,
        // otherwise click. The other logging methods repeat this pattern.
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "VideoChannel/YoukuLatest", BiLogger.ObjType.Button);
        
        isYoukuInstalled = MobileVRSupportLib.CheckIsYoukuInstalled();

        // Both branches keep topView and navigationBar visible so the other tabs stay reachable;
        // they differ only in whether videoView or youkuPrompt is shown.
        if (isYoukuInstalled)
        {
            appsView.SetActive(false);
            youkuPrompt.SetActive(false);
            videoView.SetActive(true);
            galleryView.SetActive(false);
            settingsView.SetActive(false);
            searchView.SetActive(false);
            topView.SetActive(true);
            navigationBar.SetActive(true);
        }
        else
        {
            appsView.SetActive(false);
            youkuPrompt.SetActive(true);
            videoView.SetActive(false);
            galleryView.SetActive(false);
            settingsView.SetActive(false);
            searchView.SetActive(false);
            topView.SetActive(true);
            navigationBar.SetActive(true);
        }

        appsText.color = normalNavigationColor;
        galleryText.color = normalNavigationColor;
        youtubeText.color = selectedNavigationColor;

        // Reported in both branches, so the application state is VideoView even while only
        // youkuPrompt is visible.
        EnvironmentController.instance.SetApplicationState(ApplicationState.VideoView);
    }

    // Show the apps view
    public void ShowAppsView()
    {
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "App", BiLogger.ObjType.Tab);

        isYoukuInstalled = MobileVRSupportLib.CheckIsYoukuInstalled();

        appsView.SetActive(true);
        videoView.SetActive(false);
        galleryView.SetActive(false);
        settingsView.SetActive(false);
        searchView.SetActive(false);
        topView.SetActive(true);
        navigationBar.SetActive(true);
        youkuPrompt.SetActive(false);
        
        appsText.color = selectedNavigationColor;
        galleryText.color = normalNavigationColor;
        youtubeText.color = normalNavigationColor;

        EnvironmentController.instance.SetApplicationState(ApplicationState.AppView);
    }

    // Show the gallery view
    public void ShowGalleryView()
    {
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "Gallery", BiLogger.ObjType.Tab);

        appsView.SetActive(false);
        videoView.SetActive(false);
        galleryView.SetActive(true);
        settingsView.SetActive(false);
        searchView.SetActive(false);
        topView.SetActive(true);
        navigationBar.SetActive(true);
        youkuPrompt.SetActive(false);

        appsText.color = normalNavigationColor;
        galleryText.color = selectedNavigationColor;
        youtubeText.color = normalNavigationColor;

        EnvironmentController.instance.SetApplicationState(ApplicationState.GalleryView);
    }

    // Show the settings view
    public void ShowSettingsView()
    {
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "Settings", BiLogger.ObjType.Tab);

        appsView.SetActive(false);
        videoView.SetActive(false);
        galleryView.SetActive(false);
        settingsView.SetActive(true);
        searchView.SetActive(false);
        topView.SetActive(true);
        navigationBar.SetActive(true);
        youkuPrompt.SetActive(false);

        appsText.color = normalNavigationColor;
        galleryText.color = normalNavigationColor;
        youtubeText.color = normalNavigationColor;

        EnvironmentController.instance.SetApplicationState(ApplicationState.SettingsView);
    }

    /// <summary>
    /// Startup layout, called from Start: settingsView is shown with topView and navigationBar
    /// hidden, so the tab bar stays out of reach until another Show method runs. It logs the same
    /// Settings element and sets the same SettingsView state as ShowSettingsView.
    /// </summary>
    public void ShowSplashView()
    {
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "Settings", BiLogger.ObjType.Tab);

        appsView.SetActive(false);
        videoView.SetActive(false);
        galleryView.SetActive(false);
        settingsView.SetActive(true);
        searchView.SetActive(false);
        topView.SetActive(false);
        navigationBar.SetActive(false);
        youkuPrompt.SetActive(false);

        appsText.color = normalNavigationColor;
        galleryText.color = normalNavigationColor;
        youtubeText.color = normalNavigationColor;
        EnvironmentController.instance.SetApplicationState(ApplicationState.SettingsView);
    }

    // Show the search view
    public void ShowSearchView()
    {
        // This method sends no BiLogger event, so it never reads gazeInput.
        appsView.SetActive(false);
        videoView.SetActive(false);
        galleryView.SetActive(false);
        settingsView.SetActive(false);
        searchView.SetActive(true);
        topView.SetActive(true);
        navigationBar.SetActive(true);
        youkuPrompt.SetActive(false);

        appsText.color = normalNavigationColor;
        galleryText.color = normalNavigationColor;
        youtubeText.color = normalNavigationColor;

        EnvironmentController.instance.SetApplicationState(ApplicationState.SearchView);
    }

    /// <summary>
    /// Changes the LanguageManager language, then replaces the text of each Text under this object,
    /// inactive ones included, when that text begins with KEY_. The replacement is the value looked
    /// up by that key. Once a label is replaced it no longer holds its key, so a later call with
    /// another language code only changes labels whose text still begins with KEY_. Does nothing
    /// when LanguageManager.Instance is null.
    /// </summary>
    public void LocalizeStrings(string pLangCode)
    {
        if (LanguageManager.Instance != null)
        {
            LanguageManager.Instance.ChangeLanguage(pLangCode);
            Text[] textObjs = GetComponentsInChildren<Text>(true);
            if (textObjs.Length > 0)
            {
                foreach (Text i in textObjs)
                {
                    string value = i.text;
                    // Example: a label reading KEY_TITLE is replaced by its looked-up value, while
                    // a label reading Play is left as is.
                    if (value.StartsWith("KEY_"))
                        i.text = LanguageManager.Instance.GetTextValue(value);
                }
            }
        }
    }

    public void Start()
    {
        // Init localized
        gazeInput = FindObjectOfType<GazeInputModule>();
        // Maps the device language to a locale code. Chinese and ChineseTraditional both map to
        // zh-TW, and every language not listed falls back to en-US, the same as English.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                LocalizeStrings("en-US");
                break;
            case SystemLanguage.French:
                LocalizeStrings("fr-FR");
                break;
            case SystemLanguage.German:
                LocalizeStrings("de-DE");
                break;
            case SystemLanguage.Italian:
                LocalizeStrings("it-IT");
                break;
            case SystemLanguage.Spanish:
                LocalizeStrings("es-ES");
                break;
            case SystemLanguage.Chinese:
                LocalizeStrings("zh-TW");
                break;
            case SystemLanguage.ChineseSimplified:
                LocalizeStrings("zh-CN");
                break;
            case SystemLanguage.ChineseTraditional:
                LocalizeStrings("zh-TW");
                break;
            case SystemLanguage.Arabic:
                LocalizeStrings("ar-SA");
                break;
            case SystemLanguage.Czech:
                LocalizeStrings("cs-CZ");
                break;
            case SystemLanguage.Danish:
                LocalizeStrings("da-DK");
                break;
            case SystemLanguage.Dutch:
                LocalizeStrings("nl-NL");
                break;
            case SystemLanguage.Finnish:
                LocalizeStrings("fi-FI");
                break;
            case SystemLanguage.Japanese:
                LocalizeStrings("ja-JP");
                break;
            case SystemLanguage.Korean:
                LocalizeStrings("ko-KR");
                break;
            case SystemLanguage.Norwegian:
                LocalizeStrings("nb-NO");
                break;
            case SystemLanguage.Polish:
                LocalizeStrings("pl-PL");
                break;
            case SystemLanguage.Russian:
                LocalizeStrings("ru-RU");
                break;
            case SystemLanguage.Swedish:
                LocalizeStrings("sv-SE");
                break;
            default:
                LocalizeStrings("en-US");
                break;
        }

        // Must come after gazeInput is assigned above, because ShowSplashView reads it for its log
        // event.
        ShowSplashView();
    }

    /// <summary>
    /// Logs the install button press and hands off to MobileVRSupportLib.LaunchYoukuWelcomePage; no
    /// view or navigation state changes here.
    /// </summary>
    public void ShowYoukuWelcomePage()
    {
        BiLogger.EvType evType = gazeInput.gazeEnabled ? BiLogger.EvType.gaze : BiLogger.EvType.click;
        BiLogger.send(evType, "Install/Youku", BiLogger.ObjType.Button);

        MobileVRSupportLib.LaunchYoukuWelcomePage();
    }
}
