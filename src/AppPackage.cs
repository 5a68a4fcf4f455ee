using System;

/// <summary>
/// One installed app as the plugin's getInstalledApps reply gives it.
/// </summary>
[Serializable]
public class AppPackage {
    public string packageName;
    public long firstInstallTime;
    public long lastUpdateTime;
    public int versionCode;
    public string versionName;
    public string applicationName;
    public int iconWidth;
    public int iconHeight;
}

[Serializable]
public class AppPackageList {
    public AppPackage[] apps;
}
