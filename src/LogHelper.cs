/*
 * Extension methods that write Android debug log entries tagged with the object's runtime type
 * name plus a location; the short form uses an empty location.
 */
using Java.Lang;
using System;

namespace Org.Fenvivel.JwPlanner
{
    public static class LogHelper
    {
        public static void Log(this Java.Lang.Object obj, string message)
        {
            obj.Log(string.Empty, message, Array.Empty<object>());
        }
        public static void Log(this Java.Lang.Object obj, string location, string format, params object[] objects)
        {
            var heading = string.Format("{0} {1}", obj.GetType().Name, location);

            Android.Util.Log.Debug(heading, format, objects);
        }
    }
}
