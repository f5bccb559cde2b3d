/*
 * Maps one row of the EventOnce table, holding a date and an activated flag for an event, and
 * reads or writes it over a connection the caller supplies. Every statement matches on EventId
 * alone. Unlike EventModel.Insert, Insert keeps the EventId the caller set, so it must be filled
 * in before inserting.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EventOnceModel : ISqlModel
	{
		public string EventId { get; set; }
		public DateTime Date { get; set; }
		public bool Activated { get; set; }
		public long Timestamp { get; set; }

		public EventOnceModel()
		{
		}

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
 FROM EventOnce ev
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

			// True when at least one EventOnce row has this EventId.
			return ret != 0;
		}

		public void Update(SqliteConnection db)
		{
			// Refreshed before the statement is built so that the new value is stored.
			Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"UPDATE
  EventOnce
SET
  Date = {0},
  Activated = {1},
  Timestamp = {2}
WHERE
  EventId = @eventid",
					SQLiteHelper.ToSQLite(Date, false),
					SQLiteHelper.ToSQLite(Activated),
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				// Date and Activated pass through SQLiteHelper into the SQL text; only EventId is
				// a bound parameter.
				cmd.CommandText = string.Format
				(
					@"INSERT INTO EventOnce
    (EventId, Date, Activated, Timestamp)
VALUES
    (@eventid, {0}, {1}, {2})",
					SQLiteHelper.ToSQLite(Date, false),
					SQLiteHelper.ToSQLite(Activated),
					Timestamp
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
					@"DELETE FROM EventOnce
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
