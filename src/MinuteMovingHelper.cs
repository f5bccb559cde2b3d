/*
 * Attaches a service item to the service record for a date and creates that record when the
 * database has none. If the service has a nonzero moved-minutes entry, it shows a dialog with the
 * minute count. Confirming passes the entry to the given callback or, without one, stores it with
 * UpdateServiceMoving; cancelling only closes the dialog.
 */
using System;
using Android.Content;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    public static class MinuteMovingHelper
    {
        public static void AddServiceItem(this Context context, ServiceItemModel item, DateTime dt, EventHandlerMinuteMoving doUpdateServiceMoving=null)
        {
            var service = Session.Instance.SQL.GetService(dt);

            if (service == null) service = Session.Instance.SQL.CreateService(dt);

            var moving = Session.Instance.SQL.GetMoveMinutes(service);

            if (moving != null && moving.Minutes != 0)
            {
                using (var builder = new Android.App.AlertDialog.Builder(context))
                {
                    builder.SetTitle(context.Resources.GetString(Resource.String.DialogMovingMsgTitle));
                    builder.SetMessage(string.Format(context.Resources.GetString(Resource.String.DialogMovingMsg), moving.Minutes));
                    builder.SetPositiveButton(context.Resources.GetString(Resource.String.DialogPositive), new System.EventHandler<DialogClickEventArgs>((sender, args) =>
                    {
                        (sender as IDialogInterface).Dismiss();

                        if(doUpdateServiceMoving != null) doUpdateServiceMoving(moving);
                        else Session.Instance.SQL.UpdateServiceMoving(moving);
                    }));
                    builder.SetNegativeButton(context.Resources.GetString(Resource.String.DialogNegative), new System.EventHandler<DialogClickEventArgs>((sender, args) =>
                    {
                        (sender as IDialogInterface).Cancel();
                    }));

                    using (var dlg = builder.Create())
                    {
                        dlg.Show();
                    }
                }
            }

            // The dialog does not block, so ServiceId is set before the user answers, whatever the
            // answer is.
            item.ServiceId = service.ServiceId;
        }
    }
}
