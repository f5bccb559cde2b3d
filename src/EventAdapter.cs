/*
 * Binds a list of event models to rows inflated from reminderlistitem, showing each event's time,
 * title and location for the day held in currentDate. Every row view handed out is recorded so
 * that DisposeViews can release them on NotifyDataSetChanged or when the adapter is disposed.
 */
using Android.Widget;
using Android.Views;
using AndroidX.Fragment.App;
using System.Collections.Generic;
using System;
using AndroidX.AppCompat.App;
using Android.Graphics;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public class EventAdapter : BaseAdapter<EventModel>
	{
		public readonly FragmentActivity context;
		public readonly IList<EventModel> items;
		public DateTime currentDate;

		/// <summary>
		/// Row views returned by GetView, kept without duplicates so they can be disposed together.
		/// </summary>
		private IList<View> views = new List<View>();

		public EventAdapter(FragmentActivity context, DateTime currentDate, IList<EventModel> items)
		{
			this.context = context;
			this.items = items;
			this.currentDate = currentDate;
			views = new List<View>(7);
		}

		private void DisposeViews()
		{
			foreach (View view in views) {
				view.Dispose();
			}
			views.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			DisposeViews();
			views = null;
		}

		/// <summary>
		/// Disposes the recorded row wrappers and empties the list before the base notification.
		/// </summary>
		public override void NotifyDataSetChanged()
		{
			DisposeViews();
			base.NotifyDataSetChanged();
		}

		#region implemented abstract members of BaseAdapter

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// Returns no Java object; callers get the model through the typed indexer instead.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = items[position];
			View view = convertView;
			if (view == null) {
				view = context.LayoutInflater.Inflate(Resource.Layout.reminderlistitem, parent, false);
			}

			// Start of the event on the adapter's day; for example, Hour 9 and Minute 30 give
			// 09:30 of currentDate, which is compared with now for the red highlight.
			DateTime startTime = currentDate.Date.AddHours(item.Hour).AddMinutes(item.Minute);
			// Only recurring events show the circle, and it turns red once the start time has
			// passed for an activated event; each child wrapper is disposed after use.
			using (ImageView circleView = view.FindViewById<ImageView>(Resource.Id.focusCircleView)) {
				if (item.RecurringType == RecurringType.EventOnce) {
					circleView.Visibility = ViewStates.Gone;
				} else {
					circleView.Visibility = ViewStates.Visible;
					if (startTime < DateTime.Now && item.Activated) {
						circleView.SetColorFilter(Color.Red);
					} else {
						circleView.SetColorFilter(Color.Black);
					}
				}
			}
			using (TextView timeView = view.FindViewById<TextView>(Resource.Id.timeView)) {
				timeView.Text = item.Time;
				// Both branches set the flag explicitly because a recycled convertView keeps the
				// previous row's paint flags.
				if (!item.Activated) {
					timeView.PaintFlags |= PaintFlags.StrikeThruText;
				} else {
					timeView.PaintFlags &= ~PaintFlags.StrikeThruText;
				}
				if (startTime < DateTime.Now && item.Activated) {
					timeView.SetTextColor(Color.Red);
				} else {
					timeView.SetTextColor(Color.Black);
				}
			}
			using (TextView titleView = view.FindViewById<TextView>(Resource.Id.titleView)) {
				titleView.Text = item.Title;
			}
			using (TextView locationView = view.FindViewById<TextView>(Resource.Id.locationView)) {
				locationView.Text = item.Location;
				locationView.Visibility = String.IsNullOrEmpty(item.Location) ? ViewStates.Gone : ViewStates.Visible;
			}

			// Recycling can hand the same row back repeatedly, so it is recorded only once.
			if (!views.Contains(view)) {
				views.Add(view);
			}

			return view;
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override EventModel this[int index]
		{  
			get { return items[index]; }
		}

		#endregion implemented abstract members of BaseAdapter
	}
}
