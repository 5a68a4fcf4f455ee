/*
 * Each start of an app is stored as a package name plus DateTime ticks. Add reloads the stored
 * list, drops any older entry for that package, appends the new one, sorts it and writes it back
 * at once. Load falls back to an empty list when the stored value gives no list.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class RecentAppData : IComparable<RecentAppData>
{
    public string packageName;
    public long lastUsedTime;

    public RecentAppData( string name, long time )
    {
        packageName = name;
        lastUsedTime = time;
    }

    /// <summary>
    /// Sorts ascending by ticks, so List.Sort puts the oldest first; equal times fall back to
    /// package name so the order stays fixed.
    /// </summary>
    public int CompareTo( RecentAppData other )
    {
        if( lastUsedTime > other.lastUsedTime )
        {
            return 1;
        }
        if( lastUsedTime < other.lastUsedTime )
        {
            return -1;
        }
        return packageName.CompareTo( other.packageName );
    }
}

[Serializable]
public class RecentAppList
{
    public RecentAppData[] apps;
    public RecentAppList( List<RecentAppData> list )
    {
        apps = list.ToArray();
    }
}

/// <summary>
/// When each app was last started from the launcher, kept in PlayerPrefs as a RecentAppList, oldest
/// first, so it survives a restart.
/// </summary>
public static class RecentApp
{
    const string PREFS_KEY = "RecentApps";

    public static void Add( string packageName )
    {
        List<RecentAppData> list = Load();
        // Keeps one entry per package: starting A twice leaves a single A carrying the newer
        // ticks.
        list.RemoveAll( app => app.packageName == packageName );
        list.Add( new RecentAppData( packageName, DateTime.Now.Ticks ) );
        list.Sort();
        // The array sits inside a wrapper object because JsonUtility does not serialize a bare
        // top-level list.
        PlayerPrefs.SetString( PREFS_KEY, JsonUtility.ToJson( new RecentAppList( list ) ) );
        PlayerPrefs.Save();
    }

    /// <summary>
    /// DateTime.MinValue for an app never started from here.
    /// </summary>
    public static DateTime GetLastUsedTime( string packageName )
    {
        RecentAppData app = Load().Find( a => a.packageName == packageName );
        return app != null ? new DateTime( app.lastUsedTime ) : DateTime.MinValue;
    }

    static List<RecentAppData> Load()
    {
        RecentAppList saved = JsonUtility.FromJson<RecentAppList>( PlayerPrefs.GetString( PREFS_KEY, string.Empty ) );
        // A null wrapper or null array gives an empty list, so Add and GetLastUsedTime never get
        // null.
        return saved != null && saved.apps != null ? new List<RecentAppData>( saved.apps ) : new List<RecentAppData>();
    }
}
