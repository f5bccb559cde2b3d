/*
 * Moves the checked events in the event list to a new time, either shifted by a number of minutes
 * or set to a given time. Both Apply overloads walk the list's checked positions, uncheck each
 * row, mark its item activated, set its hour and minute, then rebuild its schedule through Update.
 * The shifted time needs eventMove.currentDate, and a callback into eventMove refreshes hidden
 * views.
 */
using System;

using Android.App;
using Android.Views;
using Android.Content.PM;
using Android.Widget;

namespace Org.Fenvivel.JwPlanner
{
#region Public Classes

	/// <summary>
	/// Holds the IEventMove it is given; Dispose releases nothing.
	/// </summary>
	public class EventMove : IDisposable
	{
		#region Private Members

		private IEventMove eventMove;

		#endregion

		#region Constructors

		public EventMove(IEventMove eventMove)
		{
			this.eventMove = eventMove;
		}
		
		#endregion

		#region Public Methods

		public void Dispose()
		{
		}

		public void Apply(View view, int minutes)
		{
			using (var lv = view.FindViewById<ListView>(Resource.Id.eventList))
			{
				var adapter = lv.Adapter.ToEventAdapter();

				using(var list = lv.CheckedItemPositions)
				{
					// Walks the sparse array from its last entry to its first; key indexes the
					// array, and KeyAt maps it to a list position.
					for (var i = list.Size(); i > 0; i--)
					{
						int key = i - 1;

						if (list.ValueAt(key))
						{
							var position = list.KeyAt(key);
							var item = adapter.items[position];

							lv.SetItemChecked(position, false);

							item.Selected = false;
							item.Activated = true;

							var dt = DateTime.Now;
							// The shift starts from the event's own time on the current date, or
							// from now if that time has already passed.
							var recDate = eventMove.currentDate.AddHours(item.Hour).AddMinutes(item.Minute);

							if(recDate > dt)
								dt = recDate;

							dt = dt.AddMinutes(minutes);

							item.Hour = (short)dt.Hour;
							// Integer division rounds the minute down to the picker interval, e.g.
							// 37 with an interval of 5 gives 7 * 5 = 35.
							item.Minute = (short)(dt.Minute/Session.Instance.ConfigTimePickerInterval * Session.Instance.ConfigTimePickerInterval);

							Update(adapter, item, dt);
						}
					}
				}
			}
		}

		public void Apply(View view, DateTime dt)
		{
			using (var lv = view.FindViewById<ListView>(Resource.Id.eventList))
			{
				var adapter = lv.Adapter.ToEventAdapter();

				using(var list = lv.CheckedItemPositions)
				{
					for (var i = list.Size(); i > 0; i--)
					{
						int key = i - 1;

						if (list.ValueAt(key))
						{
							var position = list.KeyAt(key);
							var item = adapter.items[position];

							lv.SetItemChecked(position, false);

							item.Selected = false;
							item.Activated = true;
							item.Hour = (short)dt.Hour;
							item.Minute = (short)(dt.Minute/Session.Instance.ConfigTimePickerInterval * Session.Instance.ConfigTimePickerInterval);

							Update(adapter, item, dt);
						}
					}
				}
			}
		}
		#endregion

		#region Private Methods
		void DoUpdateHiddenViews(object sender, EventArgs args)
		{
			eventMove.UpdateHiddenViews();
		}

		void Update(EventAdapter adapter, Models.EventModel item, DateTime dt)
		{
			var schedule = new Recurring(dt, item);
			// DoUpdateHiddenViews is passed so that the adapter can call back into eventMove.
			adapter.Update(item, schedule, DoUpdateHiddenViews);
				
			adapter.NotifyDataSetChanged();
		}
		#endregion
	}
#endregion
}
