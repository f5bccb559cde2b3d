/*
 * Records a transfer of minutes from PrevService to Service as a row in the ServiceMoving table.
 * Update inserts a row only when Minutes is positive and never changes an existing row. The static
 * Remove clears every row that involves a service on either side, and the instance Remove clears
 * only rows for this exact pair.
 */
using Mono.Data.Sqlite;

using System.Data;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class ServiceMovingModel
    {
        public ServiceModel Service { get; set; }
        public ServiceModel PrevService { get; set; }
        public int Minutes { get; set; }

        public long Timestamp { get; set; }

        public void Update(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(System.DateTime.UtcNow);

            // Zero or negative minutes write nothing. Each call with positive minutes adds another
            // row for the pair.
            if (Minutes > 0)
            {
                using (var command = db.CreateCommand())
                {
                    command.CommandText = $@"INSERT INTO ServiceMoving
    (ToServiceId, FromServiceId, Minutes, Timestamp)
VALUES
    (@toServiceId, @fromServiceId, {Minutes}, {Timestamp})";
                    command.CommandType = CommandType.Text;
                    // Both Service and PrevService must be set; their ServiceId values form the to
                    // and from columns.
                    command.Parameters.AddWithValue("@toServiceId", Service.ServiceId);
                    command.Parameters.AddWithValue("@fromServiceId", PrevService.ServiceId);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Static, so it needs only a service id; it deletes moves to and from that service alike.
        /// </summary>
        public static void Remove(SqliteConnection db, string serviceId)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ServiceMoving
 WHERE ToServiceId = @serviceId
    OR FromServiceId = @serviceId
";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@serviceId", serviceId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Matches the pair in its direction only, so a move recorded the opposite way between the
        /// same two services is kept.
        /// </summary>
        public void Remove(SqliteConnection db)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM ServiceMoving
 WHERE ToServiceId = @toServiceId
   AND FromServiceId = @fromServiceId
";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@toServiceId", Service.ServiceId);
                command.Parameters.AddWithValue("@fromServiceId", PrevService.ServiceId);
                command.ExecuteNonQuery();
            }
        }
    }
}
