/*
 * Binds ReportItemModel rows to ReportItemLayout views and highlights the row dated on the first
 * day of the current month. Every view it fills is remembered so that NotifyDataSetChanged and
 * Dispose can dispose them. items is public and is refilled in place by ReportAdapterHelper.Load.
 * The moved-minute indicators depend on Session.Instance.ConfigIsMoveMinutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using Org.Fenvivel.JwPlanner.Models;
using Android.Graphics.Drawables;

namespace Org.Fenvivel.JwPlanner
{
    public class ReportAdapter : BaseAdapter<ReportItemModel>
	{
		readonly FragmentActivity context;
		public readonly IList<ReportItemModel> items;
		public ReportPeriod currentPeriod;
		/// <summary>
		/// Row views handed out by GetView. The constructor replaces this list with one of capacity
		/// 12, and Dispose sets it to null, so the adapter cannot be used after disposal.
		/// </summary>
		IList<View> views = new List<View>();

		public ReportAdapter(FragmentActivity context, ReportPeriod currentPeriod, IList<ReportItemModel> items) : base() {
			this.context = context;
			this.items = items;
			this.currentPeriod = currentPeriod;
			this.views = new List<View>(12);
		}
        
		void DisposeViews() {
			foreach (var view in views)
				view.Dispose();
			views.Clear();
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			DisposeViews();
			views = null;
		}

		/// <summary>
		/// Releases the tracked views before the base notifies the list, which then asks GetView
		/// for fresh rows.
		/// </summary>
		public override void NotifyDataSetChanged() {
			DisposeViews();
			base.NotifyDataSetChanged();
		}

		public override long GetItemId(int position) {
			return position;
		}

		/// <summary>
		/// Always null; typed rows are read through the indexer or items.
		/// </summary>
		public override Java.Lang.Object GetItem(int position) {
			return null;
		}

		/// <summary>
		/// The indicator is visible only when the setting is on and the value is above zero. For 15
		/// it shows "15"; for 0 the text is empty and the indicator is Gone. With the setting off,
		/// the text is left untouched.
		/// </summary>
		void UpdateIncreasedMinutes(View view, int MinutesMoved) {
			using (var vIng = view.FindViewById(Resource.Id.report_item_inc_ing)) {
				vIng.Visibility = Session.Instance.ConfigIsMoveMinutes && MinutesMoved > 0 ? ViewStates.Visible : ViewStates.Gone;
			}
			if (Session.Instance.ConfigIsMoveMinutes) {
				using (var t = view.FindViewById<TextView>(Resource.Id.report_item_inc_t)) {
					t.Text = (MinutesMoved > 0) ? string.Format("{0}", MinutesMoved) : string.Empty;
				}
			}
		}

		void UpdateReducedMinutes(View view, int MinutesMoved) {
			using (var vIng = view.FindViewById(Resource.Id.report_item_red_ing)) {
				vIng.Visibility = Session.Instance.ConfigIsMoveMinutes && MinutesMoved > 0 ? ViewStates.Visible : ViewStates.Gone;
			}
			if (Session.Instance.ConfigIsMoveMinutes) {
				using (var t = view.FindViewById<TextView>(Resource.Id.report_item_red_t)) {
					t.Text = (MinutesMoved > 0) ? string.Format("{0}", MinutesMoved) : string.Empty;
				}
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent) {
			var item = items[position];
			var view = convertView;
			if (view == null) // no view to re-use, create new
				view = context.LayoutInflater.Inflate(Resource.Layout.ReportItemLayout, parent, false);

			// Today.AddDays(-Day + 1) is the first of the month: on the 17th it subtracts 16 days.
			// The comparison includes the time of day, so only a midnight date matches.
			if (item.Date == DateTime.Today.AddDays(-DateTime.Today.Day + 1))
			{
				using (var drawable = Application.Context.Resources.GetDrawable(Resource.Drawable.report_item_background_current_layout)) {
					(view as ViewGroup).Background = drawable;
				}
			}
			else {
				using (var drawable = Application.Context.Resources.GetDrawable(Resource.Drawable.report_item_background_layout)) {
					(view as ViewGroup).Background = drawable;
				}
			}

			UpdateIncreasedMinutes(view, item.MinutesIncreased);
			UpdateReducedMinutes(view, item.MinutesReduced);
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_date_t))
                c.Text = item.Date.ToString("MMMM yyyy").ToUpper();
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_note_t))
                c.Text = item.Comment;
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_studies_t))
                c.Text = item.Studies > 0 ? item.Studies.ToString(): null;
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_video_t))
                c.Text = item.Video > 0 ? item.Video.ToString() : null;
			using (var c = view.FindViewById<TextView>(Resource.Id.report_item_publications_t))
                c.Text = item.Publications > 0 ? item.Publications.ToString() : null;
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_hours_t))
                c.Text = (item.Hours == 0 && item.Minutes == 0) ? null : item.Time;
            using (var c = view.FindViewById<TextView>(Resource.Id.report_item_visits_t))
                c.Text = item.Visits > 0 ? item.Visits.ToString() : null;
			// The list recycles convertView, so the same view can come back; the check keeps each
			// view tracked once.
			if (!views.Contains(view))
				views.Add(view);
			return view;
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override ReportItemModel this[int index]
		{
			get { return items[index]; }
		}
	}
}
