/*
 * Lists Android screen density buckets, coded 0 to 5 from lowest to highest.
 */
using Android.Content;

namespace Org.Fenvivel.JwPlanner
{
    public enum DisplayDensity
    {
        ldpi = 0,
        mdpi = 1,
        hdpi = 2,
        xhdpi = 3,
        xxhdpi = 4,
        xxxhdpi = 5,
    }
}
