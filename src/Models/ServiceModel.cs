/*
 * Maps one row of the Service table, keyed by ServiceId, and reads or writes it over a connection
 * the caller supplies. Insert and Update stamp Timestamp with the current UTC time first. Insert
 * also replaces ServiceId with Sync.Uid, so the id must be read back from the object after
 * inserting. The statements write Date, Studies, Comment and Timestamp. Comment is bound as a
 * parameter, while the other values are formatted into the SQL text.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class ServiceModel : ISqlModel
	{
		public string ServiceId { get; set; }
		public DateTime Date { get; set; }
		public int Studies { get; set; }
		public string Comment { get; set; }
		public int MinutesIncreased { get; set; }
		public int MinutesReduced { get; set; }
		public long Timestamp { get; set; }

		public bool HasAny(SqliteConnection db)
		{
			var res = 0;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"SELECT COUNT(*)
  FROM Service sv
 WHERE sv.ServiceId = @serviceid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@serviceid", ServiceId);
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						res = reader.GetInt32(0);
					}
				}
			}

			// True when COUNT(*) for this ServiceId is nonzero; res stays 0 if no row is read.
			return res != 0;
		}

		public void Update(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
@"UPDATE Service
SET
Date = {0},
Studies = {1},
Comment = @comment,
Timestamp = {2}
WHERE
ServiceId = @serviceid",
					SQLiteHelper.ToSQLite(Date, false),
					Studies,
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@comment", Comment);
				cmd.Parameters.AddWithValue("@serviceid", ServiceId);
				cmd.ExecuteNonQuery();
			}
		}

		public void Insert(SqliteConnection db)
		{
			Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);
			// Overwrites any ServiceId set before the call, so the parameter added below carries
			// the new id.
			ServiceId = Sync.Uid;

			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText = string.Format
				(
@"INSERT INTO Service
(ServiceId, Date, Studies, Comment, Timestamp)
VALUES
(@serviceid, {0}, {1}, @comment, {2})",
					SQLiteHelper.ToSQLite(Date, false),
					Studies,
					Timestamp
				);
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@serviceid", ServiceId);
				cmd.Parameters.AddWithValue("@comment", Comment);
				cmd.ExecuteNonQuery();
			}
		}

		public void Remove(SqliteConnection db)
		{
			using (var cmd = db.CreateCommand())
			{
				cmd.CommandText =
					@"DELETE FROM Service
 WHERE ServiceId = @serviceid";
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.AddWithValue("@serviceid", ServiceId);
				cmd.ExecuteNonQuery();
			}
		}
	}
}
