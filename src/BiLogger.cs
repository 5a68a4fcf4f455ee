/*
 * Wraps a Java logging class reached through Unity's Android bridge. log(category) starts an
 * event, chained addData calls attach key/value pairs, and send dispatches it. The Java classes
 * are looked up lazily. If the logger class cannot be created, bNoLib is set and every later call
 * becomes a no-op on a wrapper with no Java object. The static send helpers build one
 * fixed-category action event from enum names.
 */
using UnityEngine;

public class BiLogger
{
    public enum ObjType { Tab, View, Button, Gesture };
    public enum EvType { resume, pause, gaze, click, tiltleft, tiltright };

    const string KEY_OBJECTID = "a0";
    const string KEY_OBJECTTYPE = "a1";
    const string KEY_OBJECTNAME = "a2";

    /// <summary>
    /// Set only when creating the Java logger class fails. Because init and log test it first, they
    /// never retry the lookup afterwards.
    /// </summary>
    static bool bNoLib = false;

    static private AndroidJavaObject initActivity = null;
    static private AndroidJavaClass mUnityPlayer = null;
    static private AndroidJavaClass mLoggerJava = null;
    /// <summary>
    /// Static, so every constructor call replaces the single Java object that addData and send use
    /// on any instance.
    /// </summary>
    static AndroidJavaObject mThis = null;
    /// <summary>
    /// Empty means the build type has not been read yet; init fills it once and then reuses it.
    /// </summary>
    static string mBuildType = string.Empty;

    public static AndroidJavaClass UnityPlayer
    {
        get
        {
            // Created on first access and cached for later reads.
            if (mUnityPlayer == null)
            {
                mUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return mUnityPlayer;
        }
    }

    public static AndroidJavaObject currentActivity
    {
        get
        {
            // Read on every access rather than cached, so it returns the activity current at the
            // time of the call.
            return UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public static AndroidJavaClass LoggerJava
    {
        get
        {
            // On failure mLoggerJava stays null, and callers see bNoLib before reading this getter
            // again.
            if (mLoggerJava == null)
            {
                try
                {
                    mLoggerJava = new AndroidJavaClass("com.braribex.vr.bilog.BiLogger");
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("Failed to create BiLogger! Disable BI Data.");
                    Debug.LogWarning(e);
                    mLoggerJava = null;

                    bNoLib = true;
                }
            }
            return mLoggerJava;
        }
    }
    /// <summary>
    /// Returns early when the Java logger is unavailable. Otherwise it runs on every log call, so
    /// the Java init call below repeats each time.
    /// </summary>
    public static void init()
    {
        if (bNoLib || LoggerJava == null)
        {
            return;
        }

        LoggerJava.CallStatic("init", currentActivity, 1);

        // The build type is read only once. Any exception while reading it falls back to "debug".
        if(mBuildType == string.Empty)
        {
            try
            {
                AndroidJavaClass buildConfig = new AndroidJavaClass("com.braribex.vpc.BuildConfig");
                if (buildConfig != null)
                {
                    mBuildType = buildConfig.GetStatic<string>("BUILD_TYPE");
                }
                else
                {
                    mBuildType = "debug";
                    Debug.LogWarning("[BI] Failed to get build flag. Switch to debug mode");
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning("[BI] Failed to get build flag. Switch to debug mode");
                Debug.LogWarning(e);
                mBuildType = "debug";
            }
            finally
            {
                Debug.Log("[BI] BuildType = " + mBuildType);
            }
        }

        // ToLower makes "Debug" or "DEBUG" match too. Debug builds point the Java logger at the
        // "stage" environment.
        if (mBuildType.ToLower() == "debug")
        {
            LoggerJava.CallStatic("setEnvironment", "stage");
        }
    }
    private BiLogger(AndroidJavaObject obj)
    {
        mThis = obj;
    }

    /// <summary>
    /// With no Java library, returns a wrapper around null, so chained addData and send calls all
    /// do nothing.
    /// </summary>
    public static BiLogger log(string sCategory)
    {
        if (bNoLib || LoggerJava == null)
        {
            return new BiLogger(null);
        }
        init();
        AndroidJavaObject obj = LoggerJava.CallStatic<AndroidJavaObject>("log", sCategory);
        return new BiLogger(obj);
    }

    /// <summary>
    /// Wraps whatever the Java addData returns in a new wrapper. With no Java object, returns this
    /// unchanged so the chain still compiles and runs.
    /// </summary>
    public BiLogger addData(string key, string value)
    {
        if (mThis == null)
        {
            return this;
        }
        AndroidJavaObject obj = mThis.Call<AndroidJavaObject>("addData", key, value);
        return new BiLogger(obj);
    }

    public BiLogger addData(string key, int value)
    {
        if (mThis == null)
        {
            return this;
        }
        AndroidJavaObject obj = mThis.Call<AndroidJavaObject>("addData", key, value);
        return new BiLogger(obj);
    }

    public BiLogger addData(string key, bool value)
    {
        if (mThis == null)
        {
            return this;
        }
        AndroidJavaObject obj = mThis.Call<AndroidJavaObject>("addData", key, value);
        return new BiLogger(obj);
    }

    public BiLogger addData(string key, double value)
    {
        if (mThis == null)
        {
            return this;
        }
        AndroidJavaObject obj = mThis.Call<AndroidJavaObject>("addData", key, value);
        return new BiLogger(obj);
    }

    public BiLogger addData(string key, long value)
    {
        if (mThis == null)
        {
            return this;
        }
        AndroidJavaObject obj = mThis.Call<AndroidJavaObject>("addData", key, value);
        return new BiLogger(obj);
    }

    /// <summary>
    /// Dispatches the event built so far; does nothing when there is no Java object.
    /// </summary>
    public void send()
    {
        if (mThis == null)
        {
            return;
        }
        mThis.Call("send");
    }

    /// <summary>
    /// Enum.GetName yields the member name. For example, (EvType.click, "X", ObjType.Button) sends
    /// category "invrclient_action" with ev="click", a0="X", a1="Button".
    /// </summary>
    public static void send(EvType evType, string objectID, ObjType objectType)
    {
        log("invrclient_action").addData("ev", System.Enum.GetName(typeof(EvType), evType))
                            .addData(KEY_OBJECTID, objectID)
                            .addData(KEY_OBJECTTYPE, System.Enum.GetName(typeof(ObjType), objectType)).send();
    }

    /// <summary>
    /// Same as the three-argument form, plus the object name under key a2.
    /// </summary>
    public static void send(EvType evType, string objectID, ObjType objectType, string objectName)
    {
        log("invrclient_action").addData("ev", System.Enum.GetName(typeof(EvType), evType))
                            .addData(KEY_OBJECTID, objectID)
                            .addData(KEY_OBJECTTYPE, System.Enum.GetName(typeof(ObjType), objectType))
                            .addData(KEY_OBJECTNAME, objectName).send();
    }
}
