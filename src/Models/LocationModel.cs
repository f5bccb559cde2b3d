/*
 * Maps a row of the Location table, keyed by LocationId, and implements ISqlModel's count, update,
 * insert and delete commands. Insert assigns a new id from Sync.Uid, replacing any id the caller
 * set. Insert and Update both stamp Timestamp with the current UTC milliseconds before running.
 * Checked lives only in memory, and the copy constructor resets it to false.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class LocationModel : ISqlModel
    {
        public string LocationId { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// None of the SQL commands below read or write this flag.
        /// </summary>
        public bool Checked { get; set; }

        public LocationModel() { }

        public LocationModel(string locationId)
        {
            LocationId = locationId;
            LocationName = string.Empty;
            Checked = false;
        }

        /// <summary>
        /// Copies the id and the name but clears Checked, so a copy starts unticked even when the
        /// source was ticked.
        /// </summary>
        public LocationModel(LocationModel item)
        {
            LocationId = item.LocationId;
            LocationName = item.LocationName;
            Checked = false;
        }

        public long Timestamp { get; set; }

        /// <summary>
        /// Returns true when at least one Location row has this LocationId, reading the single
        /// COUNT(*) value.
        /// </summary>
        public bool HasAny(SqliteConnection db)
        {
            int rows = 0;
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*)
 FROM Location lc
WHERE lc.LocationId = @locationId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@locationId", LocationId);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows = reader.GetInt32(0);
            }

            return rows != 0;
        }

        /// <summary>
        /// Rewrites the name and timestamp of the row with this LocationId; the text values are
        /// bound as parameters and the numeric timestamp is written into the SQL text.
        /// </summary>
        public void Update(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"UPDATE Location
SET
LocationName = @locationName,
Timestamp = {Timestamp}
WHERE
LocationId = @locationId";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@locationName", LocationName);
                command.Parameters.AddWithValue("@locationId", LocationId);

                command.ExecuteNonQuery();
            }
        }

        public void Insert(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);
            // The new id replaces LocationId before the insert, so afterwards the instance refers
            // to the new row and the previous id is lost.
            LocationId = Sync.Uid;

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"INSERT INTO Location
(LocationId, LocationName, Timestamp)
VALUES
(@locationId, @locationName, {Timestamp})";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@locationId", LocationId);
                command.Parameters.AddWithValue("@locationName", LocationName);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes by LocationId alone and touches no other table.
        /// </summary>
        public void Remove(SqliteConnection db)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM Location
 WHERE LocationId = @locationId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@locationId", LocationId);
                command.ExecuteNonQuery();
            }
        }
    }
}
