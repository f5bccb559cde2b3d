/*
 * Holds which week days a weekly event repeats on, as seven flags indexed like DayOfWeek with
 * Sunday at 0, and stores them in the EveryWeek table's Su through Sa columns over a connection
 * the caller supplies. Build fills in the weekday of a given date when no flag is set. NamesOfDays
 * joins the short names of the set days for display, in an order that depends on the calendar
 * setting. Persistence matches on EventId alone, and Insert keeps the EventId already set.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EveryWeekModel : EveryModel
	{
		public string NamesOfDays
		{
			get
			{
				var result = string.Empty;
				// American order walks indices 0 to 6, with Sunday first.
				if (Session.ConfigIsAmericanCalendar)
				{
					for (var i = 0; i < 7; i++)
					{
						if (WeekDays[i]) result = result.Length == 0 ? Session.ShortWeekDaysNames[i] : result + ", " + Session.ShortWeekDaysNames[i];
					}
				}
				else
				{
					// Otherwise the loop covers 1 to 6, then at 7 jumps to index 0 and stops after
					// it, so Sunday comes last. Example: with Sunday and Monday set, the result is
					// the name at index 1, then ", ", then the name at index 0.
					for (var i = 1; i < 8; i++)
					{
						if (i == 7) i = 0;
						if (WeekDays[i]) result = result.Length == 0 ? Session.ShortWeekDaysNames[i] : result + ", " + Session.ShortWeekDaysNames[i];
						if (i == 0) break;
					}
				}

				return result;
			}
		}

		public bool[] WeekDays { get; set; }

		public EveryWeekModel() : base()
		{
			EventId = "-1";
			// Seven entries are required, because Update and Insert read indices 0 to 6 directly.
			WeekDays = new bool[] { false, false, false, false, false, false, false };
		}

		/// <summary>
		/// Leaves existing flags alone and marks dt's weekday only when none is set; it returns
		/// this so the call can be chained.
		/// </summary>
		public EveryWeekModel Build(DateTime dt)
		{
			var hasWeekDay = false;
			for (int i = 0; i < 7; i++) hasWeekDay |= WeekDays[i];

			if (!hasWeekDay)
			{
				// DayOfWeek converts to 0 for Sunday through 6 for Saturday, matching the WeekDays
				// indices.
				WeekDays[Convert.ToInt32(dt.DayOfWeek)] = true;
			}

			return this;
		}

		public long Timestamp { get; set; }

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
 FROM EveryWeek ev
WHERE ev.EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						ret = reader.GetInt32(0);
					}
				}
			}

			return ret != 0;
		}

		public void Update(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				// WeekDays[0] through WeekDays[6] map in order onto the Su through Sa columns.
				cmd.CommandText = string.Format
				(
					@"UPDATE
  EveryWeek
SET
  Su = {0},
  Mo = {1},
  Tu = {2},
  We = {3},
  Th = {4},
  Fr = {5},
  Sa = {6},
  Timestamp = {7},
  Completed = {8}
WHERE
  EventId = @eventid",
					SQLiteHelper.ToSQLite(WeekDays[0]),
					SQLiteHelper.ToSQLite(WeekDays[1]),
					SQLiteHelper.ToSQLite(WeekDays[2]),
					SQLiteHelper.ToSQLite(WeekDays[3]),
					SQLiteHelper.ToSQLite(WeekDays[4]),
					SQLiteHelper.ToSQLite(WeekDays[5]),
					SQLiteHelper.ToSQLite(WeekDays[6]),
					Timestamp,
					SQLiteHelper.ToSQLite(Completed, true)
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"INSERT INTO EveryWeek
    (Su, Mo, Tu, We, Th, Fr, Sa, Timestamp, Completed, EventId)
VALUES
    ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, @eventid)",
					SQLiteHelper.ToSQLite(WeekDays[0]),
					SQLiteHelper.ToSQLite(WeekDays[1]),
					SQLiteHelper.ToSQLite(WeekDays[2]),
					SQLiteHelper.ToSQLite(WeekDays[3]),
					SQLiteHelper.ToSQLite(WeekDays[4]),
					SQLiteHelper.ToSQLite(WeekDays[5]),
					SQLiteHelper.ToSQLite(WeekDays[6]),
					Timestamp,
					SQLiteHelper.ToSQLite(Completed, true)
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		public void Remove(SqliteConnection db)
		{
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"DELETE FROM EveryWeek
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
