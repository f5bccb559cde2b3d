/*
 * Supplies the widget list's rows from the JSON that AlarmReceiver stores under KEY_WIDGET_EVENTS.
 * OnDataSetChanged reloads that JSON into data, and the host then reads Count and calls GetViewAt
 * for each position, which picks a layout by row type.
 */
using Android.Content;
using Android.Widget;
using System;
using System.Collections.Generic;

using Android.Views;
using Android.OS;

using Java.Text;
using Android.Graphics;
using Android.Provider;
using Java.Util;

using Newtonsoft.Json;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner.App
{
    public class WidgetEventsFactory : Java.Lang.Object, RemoteViewsService.IRemoteViewsFactory
    {
        private Context ctx;
        private IList<WidgetRec> data;
        private bool hasStableIds = true;
        private RemoteViews loadingView;
        /// <summary>
        /// Two view types, matching the Line and Title layouts used in GetViewAt.
        /// </summary>
        private int viewTypeCount = 2;

        public int Count
        {
            get { return data.Count; }
        }

        public bool HasStableIds
        {
            get { return hasStableIds; }
        }

        public RemoteViews LoadingView
        {
            get { return loadingView; }
        }

        public int ViewTypeCount
        {
            get { return viewTypeCount; }
        }

        public WidgetEventsFactory(Context ctx, Intent intent)
        {
            this.ctx = ctx;
            this.data = new List<WidgetRec>();
          
        }

        /// <summary>
        /// Each row's id is its position in the current list.
        /// </summary>
        public long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Line rows get the title-and-subtitle layout, Title rows the date header layout with the
        /// title only; any other type yields null.
        /// </summary>
        public RemoteViews GetViewAt(int position)
        {
            var rec = data[position];
            if (rec.WidgetType == WidgetType.Line)
            {
                RemoteViews rv = new RemoteViews(ctx.PackageName, Resource.Layout.item_widget_events);
                rv.SetTextViewText(Resource.Id.actTitleEvent, rec.Title);
                rv.SetTextViewText(Resource.Id.actSubTitleEvent, rec.SubTitle);
                return rv;

            }else if (rec.WidgetType == WidgetType.Title)
            {
                RemoteViews rv = new RemoteViews(ctx.PackageName, Resource.Layout.item_widget_events_title);
                rv.SetTextViewText(Resource.Id.actTitleEvent, rec.Title);
                return rv;
            }
            return null;
        }

        public void OnCreate()
        {

        }

        /// <summary>
        /// Called by the host after NotifyAppWidgetViewDataChanged; if loading throws, the list
        /// becomes a single Title row showing the exception message, so the error is visible in the
        /// widget.
        /// </summary>
        public void OnDataSetChanged()
        {
            try
            {
                loadList();
            }catch(Exception ex)
            {
                var wr = new WidgetRec();
                wr.WidgetType = WidgetType.Title;
                wr.Title = ex.Message;
                data.Clear();
                data.Add(wr);
            }

        }

    

        public void OnDestroy()
        {
        }

        private Java.Util.Date ToDate(int day, int month, int year)
        {
            string sday = String.Format("{0}.{1}.{2}",
                day,
                month,
                year);
            using (var format = new SimpleDateFormat("dd.MM.yyyy"))
            {
                format.TimeZone = Java.Util.TimeZone.GetTimeZone("UTC");
                return format.Parse(sday);
            }
        }

        /// <summary>
        /// No saved string means an empty list; otherwise data is replaced by a newly deserialized
        /// list rather than filled in place.
        /// </summary>
        private void loadList()
        {
            var str = Session.GetStringFromPreferences("KEY_WIDGET_EVENTS", null);
            if (str == null)
            {
                data.Clear();
                return;
            }
            data = (JsonConvert.DeserializeObject<List<WidgetRec>>(str));
        }
    }
}
