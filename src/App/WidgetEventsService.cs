/*
 * Gives the widget host a WidgetEventsFactory built on the application context; binding requires
 * the BIND_REMOTEVIEWS permission.
 */
using Android.App;
using Android.Content;
using Android.Widget;

namespace Org.Fenvivel.JwPlanner.App
{
    [Service(Permission = "android.permission.BIND_REMOTEVIEWS")]
    public class WidgetEventsService : RemoteViewsService
    {
        public override RemoteViewsService.IRemoteViewsFactory OnGetViewFactory(Intent intent)
        {
            return new WidgetEventsFactory(this.ApplicationContext, intent);
        }
    }
}
