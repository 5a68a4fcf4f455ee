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
    /// Oldest first by lastUsedTime; equal times fall back to packageName, so only the same name
    /// and time compare equal.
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
        // ToArray copies, so later changes to the list do not reach apps.
        apps = list.ToArray();
    }
}
