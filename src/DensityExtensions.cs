/*
 * Extension methods on an Android Context that read the screen's width and height in pixels and
 * sort its dpi into a DisplayDensity bucket.
 */
using Android.Content;
using Android.Util;

namespace Org.Fenvivel.JwPlanner
{
    public static class DensityExtensions
    {
        public static int DisplayWidth(this Context context)
        {
            return context.Resources.DisplayMetrics.WidthPixels;
        }

        public static int DisplayHeight(this Context context)
        {
            return context.Resources.DisplayMetrics.HeightPixels;
        }

        public static DisplayDensity Density(this Context context)
        {
            int dpi = (int)context.Resources.DisplayMetrics.DensityDpi;
            // Each threshold is an inclusive upper bound: 160 dpi gives mdpi, 161 gives hdpi, and
            // anything above 480 falls to xxxhdpi.
            if (dpi <= 120)
                return DisplayDensity.ldpi;
            if (dpi <= 160)
                return DisplayDensity.mdpi;
            if (dpi <= 240)
                return DisplayDensity.hdpi;
            if (dpi <= 320)
                return DisplayDensity.xhdpi;
            if (dpi <= 480)
                return DisplayDensity.xxhdpi;
            return DisplayDensity.xxxhdpi;
        }
    }
}
