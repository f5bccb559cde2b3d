/*
 * Maps a row of the ServiceItem table, keyed by ServiceItemId and linked to a service by
 * ServiceId, holding one day's counts, time and notes. HasAny counts the rows with this id, and
 * Update rewrites every stored column. Insert generates a new id through Sync.Uid, and Remove
 * deletes by id. Numeric fields are written into the SQL text, while the ids and the notes are
 * bound as parameters. Selected and Time are never stored.
 */
using System;
using System.Data;

using Mono.Data.Sqlite;

using Newtonsoft.Json;

using Android.Content;
using Android.Util;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class ServiceItemModel : ITime, ISqlModel
    {
        public string ServiceItemId { get; set; }
        public string ServiceId { get; set; }
        /// <summary>
        /// Day and Visits are short, and both are written into the SQL text as plain numbers.
        /// </summary>
        public short Day { get; set; }
        public int Video { get; set; }
        public int Publications { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public short Visits { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Pads minutes to two digits: Hours 2 and Minutes 5 give 2:05. Minutes above 59 are not
        /// carried into hours.
        /// </summary>
        public string Time { get { return $"{Hours}:{Minutes:00}"; } }
        /// <summary>
        /// A flag kept only in memory; no command below reads or writes it.
        /// </summary>
        public bool Selected { get; set; }

        public long Timestamp { get; set; }

        public ServiceItemModel()
        {
        }

        /// <summary>
        /// Returns true when at least one ServiceItem row has this ServiceItemId.
        /// </summary>
        public bool HasAny(SqliteConnection db)
        {
            int rows = 0;
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*)
 FROM ServiceItem si
WHERE si.ServiceItemId = @serviceItemId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@serviceItemId", ServiceItemId);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows = reader.GetInt32(0);
            }

            return rows != 0;
        }

        /// <summary>
        /// Rewrites every stored column, ServiceId included, so changing ServiceId before the call
        /// reassigns the item to another service; if no row has the id, nothing changes.
        /// </summary>
        public void Update(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"UPDATE ServiceItem
SET
ServiceId = @serviceId,
Day = {Day},
Video = {Video},
Publications = {Publications},
Hours = {Hours},
Minutes = {Minutes},
Visits = {Visits},
Notes = @notes,
Timestamp = {Timestamp}
WHERE
ServiceItemId = @serviceItemId";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@serviceId", ServiceId);
                command.Parameters.AddWithValue("@notes", Notes);
                command.Parameters.AddWithValue("@serviceItemId", ServiceItemId);

                command.ExecuteNonQuery();
            }
        }

        public void Insert(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);
            // The new id replaces ServiceItemId before the insert, so the caller's id is discarded
            // and the instance then refers to the inserted row.
            ServiceItemId = Sync.Uid;

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"INSERT INTO ServiceItem
(ServiceItemId, ServiceId, Day, Video, Publications, Hours, Minutes, Visits, Notes, Timestamp)
VALUES
(@serviceItemId, @serviceId, {Day}, {Video}, {Publications}, {Hours}, {Minutes}, {Visits}, @notes, {Timestamp})";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@serviceItemId", ServiceItemId);
                command.Parameters.AddWithValue("@serviceId", ServiceId);
                command.Parameters.AddWithValue("@notes", Notes);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes only this item's row; the command does not touch the service row it points to.
        /// </summary>
        public void Remove(SqliteConnection db)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ServiceItem
 WHERE ServiceItemId = @serviceItemId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@serviceItemId", ServiceItemId);
                command.ExecuteNonQuery();
            }
        }
    }
}
