// Stand-in for the app's Java plugin class LauncherUtil: the installed apps of the device folder
// and their icons; starting an app, leaving the launcher and stopping the monitor service are
// printed, not performed.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Phone;
using StbImageSharp;

namespace com.braribex.mobilevr.support
{
    public static class LauncherUtil
    {
        public static string getInstalledApps(object context)
        {
            JArray apps = new JArray();
            foreach (JObject app in Device.Apps())
            {
                JObject package = (JObject)app.DeepClone();
                package.Remove("icon");
                ImageResult icon = Device.Decode(Path.Combine(Device.Folder, (string)app["icon"] ?? string.Empty));
                package["iconWidth"] = icon?.Width ?? 0;
                package["iconHeight"] = icon?.Height ?? 0;
                apps.Add(package);
            }
            return new JObject { ["apps"] = apps }.ToString(Formatting.None);
        }

        public static byte[] getIcon(object context, string packageName)
        {
            JObject app = Device.Apps().FirstOrDefault(a => (string)a["packageName"] == packageName);
            return Device.Decode(Path.Combine(Device.Folder, (string)app?["icon"] ?? string.Empty))?.Data ?? new byte[0];
        }

        public static void startApp(object activity, string packageName)
        {
            Console.WriteLine("Phone: start app " + packageName);
        }

        public static void exitLauncher(object activity)
        {
            Console.WriteLine("Phone: leave the launcher");
        }

        public static void stopMonitorService(object activity)
        {
            Console.WriteLine("Phone: stop the monitor service");
        }
    }
}
