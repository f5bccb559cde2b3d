/*
 * Declares an empty Java-backed class with only a parameterless constructor.
 */
using System;
using Android.Content;
using Android.Runtime;

namespace Org.Fenvivel.JwPlanner
{
    public class AppBilling : Java.Lang.Object
    {
        public AppBilling()
        {
        }
    }
}
