/*
 * Maps per-date rows of the EventState table, where a row is identified by EventId together with
 * Date, and reads or writes them over a connection the caller supplies. HasAny, Update and the
 * single-row Remove match both keys. The Remove overload with isLessOrEq and the static RemoveAll
 * delete wider ranges for one event. Date is turned into SQL text through SQLiteHelper, and
 * EventId is always a bound parameter.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EventStateModel : ISqlModel
	{
		public string EventId { get; set; }
		public DateTime Date { get; set; }
		public bool Activated { get; set; }
		public long Timestamp { get; set; }

		public EventStateModel()
		{
		}

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"SELECT COUNT(*)
 FROM EventState ev
WHERE ev.EventId = @eventid
  AND Date = {0}",
					SQLiteHelper.ToSQLite(Date, false)
				);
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

		/// <summary>
		/// Only Activated is written, for the row matching both EventId and Date; Timestamp is
		/// refreshed on the object but is not part of this statement.
		/// </summary>
		public void Update(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"UPDATE
  EventState
SET
  Activated = {0}
WHERE
  EventId = @eventid
AND
  Date = {1}",
					SQLiteHelper.ToSQLite(Activated),
					SQLiteHelper.ToSQLite(Date, false)
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Inserts EventId, Date and Activated; a caller can call HasAny first to avoid writing the
		/// same EventId and Date twice.
		/// </summary>
		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = cmd.CommandText = string.Format
				(
					@"INSERT INTO EventState
    (EventId, Date, Activated)
VALUES
    (@eventid, {0}, {1})",
					SQLiteHelper.ToSQLite(Date, false),
					SQLiteHelper.ToSQLite(Activated)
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
				cmd.CommandText = string.Format
				(
					@"DELETE FROM EventState
 WHERE EventId = @eventid AND Date = {0}",
					SQLiteHelper.ToSQLite(Date, false)
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// With isLessOrEq false this defers to the exact-date Remove. The call Remove(db) binds to
		/// the one-parameter overload, because C# prefers it over filling in an optional argument,
		/// so there is no recursion. With true it deletes every state row of the event dated on or
		/// before Date.
		/// </summary>
		public void Remove(SqliteConnection db, bool isLessOrEq = false)
		{
			if (!isLessOrEq)
			{
				Remove(db);

				return;
			}

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"DELETE FROM EventState
 WHERE EventId = @eventid AND Date <= {0}",
					SQLiteHelper.ToSQLite(Date, false)
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Clears all dates for eventId in one statement, without needing an instance.
		/// </summary>
		public static void RemoveAll(SqliteConnection db, string eventId)
		{
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"DELETE FROM EventState
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", eventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
