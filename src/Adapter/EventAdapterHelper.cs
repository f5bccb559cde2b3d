/*
 * Extension and helper methods that keep an EventAdapter's in-memory item list and the SQLite
 * event tables in step. Add, Remove, Update and Activate each open a transaction on the shared
 * Session connection and call private helpers that write the event row, its once, every-day,
 * every-week or every-month row and its per-day state rows. They then commit or roll back and
 * refresh alarms through AlarmReceiver.UpdateAlert. Load and Create fill a list from LoadEventList
 * for one date, and Load also records that date in currentDate, which Activate later uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Content.Res;
using Android.Graphics;
using Org.Fenvivel.JwPlanner.Models;
using Android.Content;
using Mono.Data.Sqlite;
using Org.Fenvivel.JwPlanner.App;

namespace Org.Fenvivel.JwPlanner
{
	public static class EventAdapterHelper
	{
		/// <summary>
		/// Returns the adapter directly, or unwraps it from the HeaderViewListAdapter that a list
		/// view with header or footer views puts around it.
		/// </summary>
		public static EventAdapter ToEventAdapter(this IListAdapter adapter)
		{
			if (adapter is EventAdapter)
				return adapter as EventAdapter;
			else
				return (adapter as HeaderViewListAdapter).WrappedAdapter as EventAdapter;
		}
		
		public static EventModel FirstSelected(this EventAdapter adapter)
		{
			return adapter.items.FirstOrDefault(x => x.Selected);
		}
		
		public static int CountSelected(this EventAdapter adapter)
		{
			return adapter.items.Count(x => x.Selected);			
		}
		
		/// <summary>
		/// Compares two counts; with nothing selected both are 0, so the result is true.
		/// AllSelectedActivated below uses the same rule.
		/// </summary>
		public static bool AllSelectedIsEventOnce(this EventAdapter adapter)
		{
			return (adapter.items.Count(x => x.Selected) == adapter.items.Count(x => x.Selected && x.RecurringType == RecurringType.EventOnce));
		}
		
		public static bool AllSelectedActivated(this EventAdapter adapter)
		{
			return (adapter.items.Count(x => x.Selected) == adapter.items.Count(x => x.Selected && x.Activated));
		}
		
		private static void LoadItems(DateTime dt, IList<EventModel> items)
		{
			Session.Instance.SQL.LoadEventList(dt, items);
		}
		
		public static IList<EventModel> Create(DateTime dt)
		{
			IList<EventModel> result = new List<EventModel>();
			LoadItems(dt, result);
			return result;
		}
		
		/// <summary>
		/// Stores dt first because Activate writes its state rows for adapter.currentDate.
		/// </summary>
		public static void Load(this EventAdapter adapter, DateTime dt)
		{
			adapter.currentDate = dt;
			LoadItems(dt, adapter.items);
		}
		
		/// <summary>
		/// Shows a cancellable single-choice dialog of the RecurringEventAlert options with none
		/// preselected (-1); eventHandle receives the picked index in args.Which.
		/// </summary>
		private static void EditRecurringEventDlg(Context context, EventHandler<DialogClickEventArgs> eventHandle)
		{
			using (var builder = new AlertDialog.Builder(context))
			using (AlertDialog dlg = builder
				.SetTitle(Resource.String.ActivateEventTitle)
				.SetNegativeButton(Application.Context.Resources.GetString(Resource.String.BtnCancel), (sender, args) => {
					(sender as IDialogInterface).Cancel();
				})
				.SetSingleChoiceItems(Application.Context.Resources.GetStringArray(Resource.Array.RecurringEventAlert), -1, eventHandle).Create())
				dlg.Show();
		}
		
		private static void UpdateEveryWeek(EventModel item, bool[] weekDays)
		{
			var everyWeek = new EveryWeekModel(){ EventId=item.EventId, WeekDays=weekDays};
			Session.Instance.SQL.UpdateEveryWeek(everyWeek);
		}
		
		private static void UpdateEveryMonth(EventModel item, short? day, short? weekDay)
		{
			var everyMonth = new EveryMonthModel(){ EventId=item.EventId, Day=day, WeekDay=weekDay};
			Session.Instance.SQL.UpdateEveryMonth(everyMonth);
		}
		
		private static void UpdateEventState(EventModel item, DateTime dt)
		{
			var es = new EventStateModel(){ EventId=item.EventId, Date=dt, Activated=item.Activated};
			Session.Instance.SQL.UpdateEventState(es);
		}
		
		private static void UpdateEventOnce(EventModel item, DateTime dt)
		{
			var eo = new EventOnceModel(){ EventId=item.EventId, Date=dt, Activated=item.Activated};
			Session.Instance.SQL.UpdateEventOnce(eo);
		}
		
		private static void UpdateEveryDay(EventModel item)
		{
			var ed = new EveryDayModel(){ EventId=item.EventId, Completed=null};
			Session.Instance.SQL.UpdateEveryDay(ed);
		}
		
		/// <summary>
		/// Reads the stored every-day row and writes it back with Completed cleared when activated
		/// is true, or set to currentDate when it is false; the week and month versions below do
		/// the same for their tables.
		/// </summary>
		private static void CompleteEveryDay(EventModel item, DateTime currentDate, bool activated)
		{
			var ed = Session.Instance.SQL.GetEveryDay(item.EventId);
			ed.Completed = activated ? (DateTime?)null : currentDate;
			Session.Instance.SQL.UpdateEveryDay(ed);
		}
		
		private static void CompleteEveryWeek(EventModel item, DateTime currentDate, bool activated)
		{
			var ew = Session.Instance.SQL.GetEventEveryWeek(item.EventId);
			ew.Completed = activated ? (DateTime?)null : currentDate;
			Session.Instance.SQL.UpdateEveryWeek(ew);
		}
		
		private static void CompleteEveryMonth(EventModel item, DateTime currentDate, bool activated)
		{
			var em = Session.Instance.SQL.GetEventEveryMonth(item.EventId);
			em.Completed = activated ? (DateTime?)null : currentDate;
			Session.Instance.SQL.UpdateEveryMonth(em);
		}
		
		/// <summary>
		/// Applies an edited schedule to the list item with the same EventId and returns that
		/// item's index. It returns -1 when no item matches; nothing is then written to the
		/// database, but alarms are still refreshed.
		/// </summary>
		public static int Update(this EventAdapter adapter, EventModel item, Recurring recurring, EventHandler<EventArgs> HandleUpdateHiddenViews)
		{
			int result = adapter.items.IndexOf(adapter.items.FirstOrDefault( x => x.EventId == item.EventId));
			using (SqliteTransaction transaction = Session.Instance.SQL.DbConnection.BeginTransaction())
			{
				try
				{
					if (result >= 0)
					{
						if (recurring.RecurringType == RecurringType.EventOnce)
						{
							// When recurring.Equals(item) holds, only the dates are rewritten in
							// place; otherwise the event is removed and added again under the new
							// schedule.
							if (recurring.Equals(item))
							{
								item.StartDate = recurring.Date;
								item.FinishDate = recurring.FinishDate;
								Session.Instance.SQL.UpdateEvent(item);
								UpdateEventOnce(item, recurring.Date);
							}
							else
							{
								DoRemove(adapter, item);
								DoAdd(adapter, item, recurring);
								HandleUpdateHiddenViews(adapter, null);
							}
						}
						else
						{
							if (recurring.Equals(item))
							{
								item.FinishDate = recurring.FinishDate;
								Session.Instance.SQL.UpdateEvent(item);
							}
							else
							{
								DateTime? dt = item.StartDate;
								// If the series still starts on the edited date, the whole series
								// is rebuilt from its original start date without asking.
								if (dt == recurring.Date)
								{
									DoRemove(adapter, item);
									recurring.SetDate(item.StartDate.Value);
									DoAdd(adapter, item, recurring);
									HandleUpdateHiddenViews(adapter, null);
								}
								else
								{
									// Otherwise the user chooses, and the handler runs later, when
									// an option is picked. Option 0 reloads the stored event,
									// re-adds it with its finish date set to the day before
									// recurring.Date, and then adds item under recurring. Option 1
									// rebuilds the whole series from item's original start date.
									EditRecurringEventDlg(adapter.context, (sender, args) =>  {
										switch (args.Which)
										{
											case 0:
												EventModel eventModel = Session.Instance.SQL.GetEvent(item.EventId);
												Recurring newRecurring = new Recurring(eventModel.StartDate.Value, eventModel);
												DoRemove(adapter, item);
												newRecurring.FinishDate = recurring.Date.AddDays(-1);
												DoAdd(adapter, eventModel, newRecurring);
												DoAdd(adapter, item, recurring);
												// Both branches refresh the slot and call
												// NotifyDataSetChanged themselves because they run
												// after this method has returned.
												adapter.items[result] = item;
												adapter.NotifyDataSetChanged();
												HandleUpdateHiddenViews(adapter, null);
												break;
											case 1:
												DoRemove(adapter, item);
												recurring.SetDate(item.StartDate.Value);
												DoAdd(adapter, item, recurring);
												adapter.items[result] = item;
												adapter.NotifyDataSetChanged();
												HandleUpdateHiddenViews(adapter, null);
												break;
										}
										(sender as IDialogInterface).Dismiss();
									});
								}
							}
						}
					}
					transaction.Commit();
				}
				catch (System.Exception ex)
				{
					// A rollback undoes this call's database writes, but item's fields may already
					// have been changed in memory.
					Console.WriteLine(ex.Message);
					transaction.Rollback();
				}
			}
			if (result >= 0)
				adapter.items[result] = item;
			AlarmReceiver.UpdateAlert(adapter.context, false);
			return result;
		}
		
		/// <summary>
		/// Writes the event row with the schedule's type and dates, then the matching schedule row.
		/// A one-time event gets FinishDate equal to its date and returns early. Recurring types
		/// then go through DoActivateAllPrev with today and false, which stamps Completed with
		/// today.
		/// </summary>
		private static void DoAdd(EventAdapter adapter, EventModel item, Recurring recurring)
		{
			switch (recurring.RecurringType)
			{
				case RecurringType.EventOnce:
					item.RecurringType = recurring.RecurringType;
					item.StartDate = recurring.Date;
					item.FinishDate = recurring.Date;
					Session.Instance.SQL.UpdateEvent(item);
					UpdateEventOnce(item, recurring.Date);
					return;
				case RecurringType.EveryDay:
					item.RecurringType = recurring.RecurringType;
					item.StartDate = recurring.Date;
					item.FinishDate = recurring.FinishDate;
					Session.Instance.SQL.UpdateEvent(item);
					UpdateEveryDay(item);
					break;
				case RecurringType.EveryWeek:
					item.RecurringType = recurring.RecurringType;
					item.StartDate = recurring.Date;
					item.FinishDate = recurring.FinishDate;
					Session.Instance.SQL.UpdateEvent(item);
					UpdateEveryWeek(item, recurring.EveryWeek.WeekDays);
					break;
				case RecurringType.EveryMonth:
					item.RecurringType = recurring.RecurringType;
					item.StartDate = recurring.Date;
					item.FinishDate = recurring.FinishDate;
					Session.Instance.SQL.UpdateEvent(item);
					UpdateEveryMonth(item, recurring.EveryMonth.Day, recurring.EveryMonth.WeekDay);
					break;
			}
			DoActivateAllPrev(item, DateTime.Today, false);
		}
		
		/// <summary>
		/// The item joins adapter.items only after the commit succeeds, so a failed write leaves
		/// the list unchanged; the callback and the alarm refresh run in either case.
		/// </summary>
		public static void Add(this EventAdapter adapter, EventModel item, Recurring recurring, EventHandler<EventArgs> HandleUpdateHiddenViews)
		{
			using (SqliteTransaction transaction = Session.Instance.SQL.DbConnection.BeginTransaction())
			{
				try
				{
					DoAdd(adapter, item, recurring);
					transaction.Commit();
					adapter.items.Add(item);
				}
				catch (System.Exception ex)
				{
					transaction.Rollback();
					LogHelper.Log(adapter, ex.Message);
				}
			}
			if (HandleUpdateHiddenViews != null)
				HandleUpdateHiddenViews(adapter, null);
			AlarmReceiver.UpdateAlert(adapter.context, false);
		}
		
		/// <summary>
		/// Saves item.Activated for adapter.currentDate. A one-time event updates its once row, and
		/// a recurring one writes a per-day state row. With prev true, a recurring event first goes
		/// through DoActivateAllPrev.
		/// </summary>
		public static void Activate(this EventAdapter adapter, EventModel item, bool prev)
		{
			using (SqliteTransaction transaction = Session.Instance.SQL.DbConnection.BeginTransaction())
			{
				try
				{
					if (item.RecurringType == RecurringType.EventOnce)
						UpdateEventOnce(item, adapter.currentDate);
					else if (!prev)
						UpdateEventState(item, adapter.currentDate);
					else
					{
						DoActivateAllPrev(item, adapter.currentDate, item.Activated);
						UpdateEventState(item, adapter.currentDate);
					}
					transaction.Commit();
				}
				catch (System.Exception ex)
				{
					transaction.Rollback();
					LogHelper.Log(Session.Instance.SQL, ex.Message);
				}
				AlarmReceiver.UpdateAlert(adapter.context, false);
			}
		}
		
		/// <summary>
		/// Removes the event's state rows through RemoveEventState with isLessOrEq true. It then
		/// sets the schedule row's Completed to null when activated is true, or to currentDate when
		/// it is false. A one-time event gets only the state removal.
		/// </summary>
		public static void DoActivateAllPrev(EventModel item, DateTime currentDate, bool activated)
		{
			RemoveEventState(item, currentDate, true);
			switch (item.RecurringType)
			{
				case RecurringType.EveryDay:
					CompleteEveryDay(item, currentDate, activated);
					break;
				case RecurringType.EveryWeek:
					CompleteEveryWeek(item, currentDate, activated);
					break;
				case RecurringType.EveryMonth:
					CompleteEveryMonth(item, currentDate, activated);
					break;			
			}
		}
		
		private static void RemoveEventState(EventModel item, DateTime dt, bool isLessOrEq)
		{
			var es = new EventStateModel(){ EventId=item.EventId, Date=dt, Activated=true};
			Session.Instance.SQL.RemoveEventState(es, isLessOrEq);
		}
		
		private static void RemoveEveryWeek(EventModel item)
		{
			var everyWeek = new EveryWeekModel(){ EventId=item.EventId};
			Session.Instance.SQL.RemoveEveryWeek(everyWeek);
		}
		
		private static void RemoveEveryMonth(EventModel item)
		{
			var everyMonth = new EveryMonthModel(){ EventId=item.EventId};
			Session.Instance.SQL.RemoveEveryMonth(everyMonth);
		}
		
		/// <summary>
		/// Deletes the type-specific rows first, plus every per-day state row for recurring types,
		/// and then the event row itself.
		/// </summary>
		private static void DoRemove(EventAdapter adapter, EventModel item)
		{
			switch (item.RecurringType)
			{
				case RecurringType.EventOnce:
					Session.Instance.SQL.RemoveEventOnce(item.EventId);
					break;
				case RecurringType.EveryDay:
					Session.Instance.SQL.RemoveAllEventState(item.EventId);
					Session.Instance.SQL.RemoveEveryDay(item.EventId);
					break;
				case RecurringType.EveryWeek:
					Session.Instance.SQL.RemoveAllEventState(item.EventId);
					RemoveEveryWeek(item);
					break;
				case RecurringType.EveryMonth:
					Session.Instance.SQL.RemoveAllEventState(item.EventId);
					RemoveEveryMonth(item);
					break;				
			}
			Session.Instance.SQL.RemoveEvent(item);
		}
		
		/// <summary>
		/// The item leaves adapter.items only once the commit succeeds; after a rollback it stays
		/// listed.
		/// </summary>
		public static void Remove(this EventAdapter adapter, EventModel item, EventHandler<EventArgs> HandleUpdateHiddenViews)
		{
			using (SqliteTransaction transaction = Session.Instance.SQL.DbConnection.BeginTransaction())
			{
				try
				{
					DoRemove(adapter, item);
					transaction.Commit();
					adapter.items.Remove(item);
				}
				catch (System.Exception ex)
				{
					LogHelper.Log(adapter, ex.Message);
					transaction.Rollback();
				}
			}
			if (HandleUpdateHiddenViews != null)
				HandleUpdateHiddenViews(adapter, null);
			AlarmReceiver.UpdateAlert(adapter.context, false);
		}
	}
}
