/*
 * Maps one row of the Delivery table, identified by person id, magazine and issue date together,
 * and provides count, update, insert and delete commands for it. Every instance command builds its
 * WHERE clause from all three key fields, so a row matches only when all three agree. Insert and
 * Update first stamp Timestamp with the current UTC time in milliseconds. The static RemoveAll
 * clears every delivery of one person whatever the magazine or issue.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class DeliveryModel
    {
        public string PersonId { get; set; }
        public MagazineType Magazine { get; set; }
        /// <summary>
        /// The issue date is written into the SQL text through ToSQLite(false), so the same date
        /// must convert to the same text for key matches to succeed.
        /// </summary>
        public DateTime IssueNumber { get; set; }

        public DeliveryModel() { }

        /// <summary>
        /// Milliseconds value from Session.ToMilliseconds of UTC now; only Insert and Update set
        /// it.
        /// </summary>
        public long Timestamp { get; set; }

        public DeliveryModel(string personId, MagazineType magazine, DateTime issueNumber)
        {
            PersonId = personId;
            Magazine = magazine;
            IssueNumber = issueNumber;
        }

        /// <summary>
        /// Counts rows with the same person, magazine and issue and reads the single COUNT(*)
        /// value, returning true when it is nonzero. Only the person id is bound as a parameter;
        /// the magazine is written as its integer code and the date through ToSQLite(false).
        /// </summary>
        public bool HasAny(SqliteConnection db)
        {
            int rows = 0;
            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"SELECT COUNT(*)
  FROM Delivery
 WHERE PersonId = @personId
   AND Magazine = {(int)Magazine}
   AND IssueNumber = {IssueNumber.ToSQLite(false)}";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows = reader.GetInt32(0);
            }

            return rows != 0;
        }

        public void Update(SqliteConnection db)
        {
            // Timestamp is refreshed before the command text is built, so the new value goes into
            // the SQL and also stays on the instance.
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

            using (var command = db.CreateCommand())
            {
                // Only Timestamp changes, because the other columns form the key; if no row
                // matches, nothing is changed.
                command.CommandText = $@"UPDATE Delivery
SET
Timestamp = {Timestamp}
WHERE PersonId = @personId
  AND Magazine = {(int)Magazine}
  AND IssueNumber = {IssueNumber.ToSQLite(false)}";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                command.ExecuteNonQuery();
            }
        }

        public void Insert(SqliteConnection db)
        {
            // Keeps the caller's key fields as they are, unlike the Location, Person and
            // ServiceItem inserts, which assign a new id first.
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"INSERT INTO Delivery
    (PersonId, Magazine, IssueNumber, Timestamp)
VALUES
    (@personId, {(int)Magazine}, {IssueNumber.ToSQLite(false)}, {Timestamp})";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                command.ExecuteNonQuery();
            }
        }

        public void Remove(SqliteConnection db)
        {
            using (var command = db.CreateCommand())
            {
                // Deletes only the row that matches all three key fields.
                command.CommandText = $@"DELETE FROM Delivery
 WHERE PersonId = @personId
   AND Magazine = {(int)Magazine}
   AND IssueNumber = {IssueNumber.ToSQLite(false)}";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Static, so it needs only a person id; it deletes that person's deliveries across all
        /// magazines and issues.
        /// </summary>
        public static void RemoveAll(SqliteConnection db, string personId)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM Delivery
 WHERE PersonId = @personId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", personId);
                command.ExecuteNonQuery();
            }
        }
    }
}
