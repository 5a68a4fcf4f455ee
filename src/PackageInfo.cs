/*
 * Describes an installed app package, copied from an AppPackage. The icon is loaded lazily and the
 * last-used time is looked up when read.
 */
using System;
using UnityEngine;

public class PackageInfo {
    public string packageName;
    public long firstInstallTime;
    public long lastUpdateTime;
    public int versionCode;
    public string versionName;
    public string applicationName;
    public int iconWidth;
    public int iconHeight;

    private byte[] iconlocal;

    public PackageInfo(AppPackage app) {
        packageName = app.packageName;
        firstInstallTime = app.firstInstallTime;
        lastUpdateTime = app.lastUpdateTime;
        versionCode = app.versionCode;
        versionName = app.versionName;
        applicationName = app.applicationName;
        iconWidth = app.iconWidth;
        iconHeight = app.iconHeight;
    }

    /// <summary>
    /// Fetches the icon on first read and caches it. A null result is fetched again on the next
    /// read.
    /// </summary>
    public byte[] icon {
        get {
            if (iconlocal == null) {
                iconlocal = MobileVRSupportLib.GetIcon(this);
                return iconlocal;
            }

            return iconlocal;
        }

    }

    /// <summary>
    /// Not stored: each read asks RecentApp again using the package name.
    /// </summary>
    public DateTime lastUsedTime {
        get {
            return RecentApp.GetLastUsedTime(packageName);
        }
    }
}
