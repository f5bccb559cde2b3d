/*
 * Maps the EveryDay table row for an event, storing its completion date and a timestamp, over a
 * connection the caller supplies. EventId and Completed come from EveryModel. Every statement
 * matches on EventId alone, and Insert keeps the EventId already set.
 */
using System.Data;
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EveryDayModel : EveryModel, ISqlModel
	{
		public long Timestamp { get; set; }

		public EveryDayModel() : base()
		{
		}

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
 FROM EveryDay ev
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
			// Set first so that the value written below is current.
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				// Completed is nullable and goes through SQLiteHelper with the flag true, the same
				// form Completed takes in the other recurrence tables.
				cmd.CommandText = string.Format
				(
					@"UPDATE
  EveryDay
SET
  Completed = {0},
  Timestamp = {1}
WHERE
  EventId = @eventid",
					SQLiteHelper.ToSQLite(Completed, true),
					Timestamp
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
					@"INSERT INTO EveryDay
    (EventId, Completed, Timestamp)
VALUES
    (@eventid, {0}, {1})",
					SQLiteHelper.ToSQLite(Completed, true),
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
					@"DELETE FROM EveryDay
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
