/*
 * Represents a row of the Event table and moves it to and from SQLite over a connection the caller
 * supplies. Insert and Update both stamp Timestamp with the current UTC time before writing.
 * Insert also replaces EventId with Sync.Uid, so callers must read EventId back from the object
 * after inserting. HasAny, Update and Remove all match on EventId alone, so a caller can use
 * HasAny to choose between Insert and Update. The remaining members format the stored hour and
 * minute, and the title and location, for display.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EventModel : ISqlModel
	{
		public string EventId { get; set; }
		public RecurringType RecurringType { get; set; }
		public EventType EventType { get; set; }
		public short Hour { get; set; }
		public short Minute { get; set; }
		public int Notification { get; set; }
		public int Color { get; set; }
		public string Title { get; set; }
		public string Location { get; set; }

		/// <summary>
		/// Builds a throwaway DateTime on a fixed day only to format Hour and Minute with the
		/// session's time format. An Hour outside 0–23 or a Minute outside 0–59 makes the DateTime
		/// constructor throw.
		/// </summary>
		public string Time
		{
			get
			{
				return new DateTime(2000, 1, 1, Hour, Minute, 0).ToString(Session.Instance.TimeFormat);
			}
		}

		/// <summary>
		/// Keeps dt's year, month and day but replaces its time with Hour:Minute, and with
		/// useNotification moves back Notification minutes. Example: Hour 9, Minute 30,
		/// Notification 15 gives 09:15 on dt's day, while Hour 0, Minute 10, Notification 30 gives
		/// 23:40 on the day before.
		/// </summary>
		public DateTime AddTime(DateTime dt, bool useNotification = false)
		{
			var res = new DateTime(dt.Year, dt.Month, dt.Day, Hour, Minute, 0);

			if (useNotification)
			{
				res = res.AddMinutes(-Notification);
			}

			return res;
		}

		public string TitleForCalendar
		{
			get
			{
				return Title;
			}
		}

		public string TitleForEvent
		{
			get
			{
				// When Title is empty, Location is returned as is, so the result is null or empty
				// if both are.
				if (string.IsNullOrEmpty(Title)) return Location;
				if (string.IsNullOrEmpty(Location)) return Title;

				// With both present, the title and the location go on separate lines.
				return string.Format("{0}\n{1}", Title, Location);
			}
		}

		public int? ContactId { get; set; }
		public string ContactName { get; set; }
		public string ContactPhone { get; set; }
		public bool Activated { get; set; }
		public bool Selected { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? FinishDate { get; set; }
		public long Timestamp { get; set; }

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
 FROM Event ev
WHERE ev.EventId=@eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						// COUNT(*) yields a single row and the loop keeps its value; ret stays 0
						// if no row comes back.
						ret = reader.GetInt32(0);
					}
				}
			}

			return ret != 0;
		}

		public void Update(SqliteConnection db)
		{
			// Refreshed first so that the new value goes into the statement built below.
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				// Numbers, enum codes and SQLiteHelper conversions are formatted straight into the
				// SQL text, while every text column is bound as a parameter.
				cmd.CommandText = string.Format
				(
					@"UPDATE
  Event
SET
  RecurringType = {0},
  EventType = {1},
  Hour = {2},
  Minute = {3},
  Notification = {4},
  Color = {5},
  Title = @title,
  Location = @location,
  ContactId = {6},
  ContactName = @contactname,
  ContactPhone = @contactphone,
  StartDate = {7},
  FinishDate = {8},
  Timestamp = {9}
WHERE
  EventId = @eventid",
					(short)RecurringType,
					(short)EventType,
					Hour,
					Minute,
					Notification,
					Color,
					SQLiteHelper.ToSQLite(ContactId),
					SQLiteHelper.ToSQLite(StartDate, false),
					SQLiteHelper.ToSQLite(FinishDate, false),
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@title", Title);
				cmd.Parameters.AddWithValue("@location", Location);
				cmd.Parameters.AddWithValue("@contactname", ContactName);
				cmd.Parameters.AddWithValue("@contactphone", ContactPhone);
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);
			// Any EventId set before the call is overwritten, and the @eventid parameter added
			// below carries this new value.
			EventId = Sync.Uid;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"INSERT INTO Event
    (EventId, RecurringType, EventType, Hour, Minute, Notification, Color, Title, Location, ContactId, ContactName, ContactPhone, StartDate, FinishDate, Timestamp)
VALUES
    (@eventid, {0}, {1}, {2}, {3}, {4}, {5}, @title, @location, {6}, @contactname, @contactphone, {7}, {8}, {9})",
					(short)RecurringType,
					(short)EventType,
					Hour,
					Minute,
					Notification,
					Color,
					SQLiteHelper.ToSQLite(ContactId),
					SQLiteHelper.ToSQLite(StartDate, false),
					SQLiteHelper.ToSQLite(FinishDate, false),
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.Parameters.AddWithValue("@title", Title);
				cmd.Parameters.AddWithValue("@location", Location);
				cmd.Parameters.AddWithValue("@contactname", ContactName);
				cmd.Parameters.AddWithValue("@contactphone", ContactPhone);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Deletes by EventId only; this statement touches no other table.
		/// </summary>
		public void Remove(SqliteConnection db)
		{
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"DELETE FROM Event
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
