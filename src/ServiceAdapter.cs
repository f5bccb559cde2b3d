/*
 * Binds a month's service entries to ServiceItemLayout rows. Each row's weekday comes from dt plus
 * the item's Day number, with Saturday and Sunday drawn in light gray. As in the report adapter,
 * filled views are tracked and disposed on refresh. ServiceAdapterHelper loads, selects and edits
 * items. Each edit goes to the database through Session.Instance.SQL and to the in-memory list the
 * adapter reads.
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

namespace Org.Fenvivel.JwPlanner
{
	public class ServiceAdapter : BaseAdapter<ServiceItemModel>
	{
		readonly FragmentActivity context;
		public readonly IList<ServiceItemModel> items;
		/// <summary>
		/// Set to the first of the month by the constructor; Load assigns service.Date unchanged.
		/// </summary>
		public DateTime dt;
		IList<View> views = new List<View>();

		public ServiceAdapter(FragmentActivity context, DateTime dt, IList<ServiceItemModel> items) : base() {
			this.context = context;
			this.items = items;
			// A date of 17 March becomes 1 March.
			this.dt = dt.AddDays(-dt.Day + 1);
			this.views = new List<View>(7);
		}

		void DisposeViews() {
			foreach (var view in views)
				view.Dispose();
			views.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			DisposeViews();
			views = null;
		}

		public override void NotifyDataSetChanged() {
			DisposeViews();
			base.NotifyDataSetChanged();
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public void ShowWeekend(TextView lb, DayOfWeek weekDay)
		{
			if (weekDay == DayOfWeek.Saturday || weekDay == DayOfWeek.Sunday)
			{
				lb.SetTextColor(lb.Resources.GetColor(Resource.Color.lightGray));
			}
			else
			{
				lb.SetTextColor(lb.Resources.GetColor(Resource.Color.black));
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = items[position];
			var view = convertView;
			if (view == null) // no view to re-use, create new
				view = context.LayoutInflater.Inflate(Resource.Layout.ServiceItemLayout, parent, false);
			using (var c = view.FindViewById<TextView>(Resource.Id.service_day_t))
				c.Text = item.Day > 0 ? item.Day.ToString() : null;
			using (var lb = view.FindViewById<TextView>(Resource.Id.service_day_week_t))
			{
				try
				{
					// Day 1 maps to dt itself: with dt of 1 March, Day 5 gives 5 March. Day 0 gets
					// a null label but is still coloured. Any exception leaves the label as set so
					// far.
					var day = dt.AddDays(item.Day-1);
					// DayOfWeek casts to 0 for Sunday through 6 for Saturday, so the names array
					// is read Sunday-first.
					var weekDay = Session.ShortWeekDaysNames[(int)day.DayOfWeek].ToUpper();
					lb.Text = item.Day > 0 ? weekDay : null;
					ShowWeekend(lb, day.DayOfWeek);
				}
				catch (Exception)
				{
				}
			}
			using (var c = view.FindViewById<TextView>(Resource.Id.service_video_t))
				c.Text = item.Video > 0 ? item.Video.ToString() : null;
            using (var c = view.FindViewById<TextView>(Resource.Id.service_publications_t))
                c.Text = item.Publications > 0 ? item.Publications.ToString() : null;
            using (var c = view.FindViewById<TextView>(Resource.Id.service_hours_t))
                c.Text = (item.Hours == 0 && item.Minutes == 0) ? null : item.Time;
            using (var c = view.FindViewById<TextView>(Resource.Id.service_visits_t))
                c.Text = item.Visits > 0 ? item.Visits.ToString() : null;
			using(TextView vNote = view.FindViewById<TextView>(Resource.Id.service_note_t))
			{
				// The note cell is optional in the layout, so a missing view is skipped.
				if (vNote != null)
				{
					vNote.Text = item.Notes;
				}
			}
			if (!views.Contains(view))
				views.Add(view);
			return view;
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override ServiceItemModel this[int index]
		{
			get { return items[index]; }
		}
	}

	public static class ServiceAdapterHelper
	{
		public static ServiceAdapter ToServiceAdapter(this IListAdapter adapter) {
			return adapter is ServiceAdapter ? adapter as ServiceAdapter : ((adapter as HeaderViewListAdapter).WrappedAdapter as ServiceAdapter);
		}

		/// <summary>
		/// Returns null when no item is selected.
		/// </summary>
		public static ServiceItemModel FirstSelected(this ServiceAdapter adapter) {
			return adapter.items.FirstOrDefault(x => x.Selected);
		}
		
		public static int CountSelected(this ServiceAdapter adapter) {
			return adapter.items.Count(x => x.Selected);
		}

		/// <summary>
		/// A null service empties the list. After a load, every item's selection is cleared.
		/// </summary>
		static void LoadItems(ServiceModel service, IList<ServiceItemModel> items)	{
			if (service == null) {
				items.Clear();
				return;
			}

			Session.Instance.SQL.LoadServiceItemList(service.ServiceId, items);
			foreach (var item in items)
			{
				item.Selected = false;
			}
        }

		public static IList<ServiceItemModel> Create(ServiceModel service) {
			IList<ServiceItemModel> items = new List<ServiceItemModel>();
			LoadItems(service, items);
			return items;
		}

		public static void Load(this ServiceAdapter adapter, ServiceModel service) {
			adapter.dt = service.Date;
			LoadItems(service, adapter.items);
		}

		public static int Update(this ServiceAdapter adapter, ServiceItemModel item) {
			// Matches by ServiceItemId. With no match, IndexOf(null) gives -1, nothing is written,
			// and -1 is returned.
			var index = adapter.items.IndexOf(adapter.items.FirstOrDefault(x => x.ServiceItemId == item.ServiceItemId));
			if (index >= 0) {
				adapter.items[index] = item;
				Session.Instance.SQL.UpdateServiceItem(item);
			}
			return index;
		}

		public static void Add(this ServiceAdapter adapter, ServiceItemModel item) {
			// The object returned by UpdateServiceItem is added, not the argument.
			item = Session.Instance.SQL.UpdateServiceItem(item);
			adapter.items.Add(item);
		}

		/// <summary>
		/// Removes from the database first, then from the list; the list removal uses the item's
		/// equality.
		/// </summary>
		public static void Remove(this ServiceAdapter adapter, ServiceItemModel item)
		{
			Session.Instance.SQL.RemoveServiceItem(item);
			adapter.items.Remove(item);
		}
	}
}
