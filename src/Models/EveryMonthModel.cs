/*
 * Maps the EveryMonth table row for an event over a connection the caller supplies: an optional
 * day number, an optional week day and the inherited completion date. All statements match on
 * EventId alone. Insert and Update refresh Timestamp before building their SQL.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EveryMonthModel : EveryModel, ISqlModel
	{
		public short? Day { get; set; }
		public short? WeekDay { get; set; }
		public long Timestamp { get; set; }

		public EveryMonthModel() : base()
		{
		}

		public bool HasAny(SqliteConnection db)
		{
			var ret = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
 FROM EveryMonth ev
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

			// True when any EveryMonth row has this EventId.
			return ret != 0;
		}

		public void Update(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				// Day and WeekDay are nullable, and each is handed to SQLiteHelper as is, so an
				// unset value reaches it as null rather than as a number.
				cmd.CommandText = string.Format
				(
					@"UPDATE
  EveryMonth
SET
  Day = {0},
  WeekDay = {1},
  Completed = {2},
  Timestamp = {3}
WHERE
  EventId = @eventid",
					SQLiteHelper.ToSQLite(Day),
					SQLiteHelper.ToSQLite(WeekDay),
					SQLiteHelper.ToSQLite(Completed, true),
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Insert keeps the caller's EventId, so EventId must be set before calling.
		/// </summary>
		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
					@"INSERT INTO EveryMonth
    (EventId, Day, WeekDay, Completed, Timestamp)
VALUES
    (@eventid, {0}, {1}, {2}, {3})",
					SQLiteHelper.ToSQLite(Day),
					SQLiteHelper.ToSQLite(WeekDay),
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
					@"DELETE FROM EveryMonth
 WHERE EventId = @eventid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@eventid", EventId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
