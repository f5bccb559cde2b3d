/*
 * Maps a row of the Person table, keyed by PersonId, with a name, an address and an optional
 * contact id. It implements ISqlModel with count, update, insert and delete commands. Insert and
 * Update set Timestamp to the current UTC milliseconds first, and Insert replaces PersonId with a
 * new Sync.Uid value. Text fields are bound as parameters, while ContactId and Timestamp are
 * written into the SQL text. Selected is kept only in memory.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class PersonModel : ISqlModel
    {
        public string PersonId { get; set; }
        public string FullName { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Nullable; it is written into the SQL text through ToSQLite() rather than bound as a
        /// parameter.
        /// </summary>
        public int? ContactId { get; set; }
        /// <summary>
        /// No command below stores this flag; only the constructors set it.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Creates a blank person with an empty name and address, no contact and not selected.
        /// </summary>
        public PersonModel(string personId)
        {
            PersonId = personId;
            FullName = string.Empty;
            Address = string.Empty;
            ContactId = null;
            Selected = false;
        }

        public PersonModel(string personId, string fullName, string address, int? contactId, bool selected)
        {
            PersonId = personId;
            FullName = fullName;
            Address = address;
            ContactId = contactId;
            Selected = selected;
        }

        /// <summary>
        /// Copies every field including Selected, unlike the Location copy constructor, which
        /// clears its flag.
        /// </summary>
        public PersonModel(PersonModel item)
        {
            PersonId = item.PersonId;
            FullName = item.FullName;
            Address = item.Address;
            ContactId = item.ContactId;
            Selected = item.Selected;
        }

        public long Timestamp { get; set; }

        /// <summary>
        /// Returns true when at least one Person row has this PersonId.
        /// </summary>
        public bool HasAny(SqliteConnection db)
        {
            int rows = 0;
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"SELECT COUNT(*)
 FROM Person ps
WHERE ps.PersonId = @personId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows = reader.GetInt32(0);
            }

            return rows != 0;
        }

        /// <summary>
        /// Rewrites the name, address, contact and timestamp of the row with this PersonId; if no
        /// row has that id, nothing is changed.
        /// </summary>
        public void Update(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"UPDATE Person
SET
FullName = @fullname,
Address = @address,
ContactId = {ContactId.ToSQLite()},
Timestamp = {Timestamp}
WHERE
PersonId = @personId";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@fullname", FullName);
                command.Parameters.AddWithValue("@address", Address);
                command.Parameters.AddWithValue("@personId", PersonId);

                command.ExecuteNonQuery();
            }
        }

        public void Insert(SqliteConnection db)
        {
            Timestamp = Session.ToMilliseconds(DateTime.UtcNow);
            // Assigns a fresh PersonId before the insert, so the caller's id is discarded and the
            // instance then points at the new row.
            PersonId = Sync.Uid;

            using (var command = db.CreateCommand())
            {
                command.CommandText = $@"INSERT INTO Person
(PersonId, FullName, Address, ContactId, Timestamp)
VALUES
(@personId, @fullname, @address, {ContactId.ToSQLite()}, {Timestamp})";
                command.CommandType = CommandType.Text;

                command.Parameters.AddWithValue("@personId", PersonId);
                command.Parameters.AddWithValue("@fullname", FullName);
                command.Parameters.AddWithValue("@address", Address);

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the Person row by id only; this command does not touch delivery rows, which
        /// DeliveryModel.RemoveAll clears separately.
        /// </summary>
        public void Remove(SqliteConnection db)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = @"DELETE FROM Person
 WHERE PersonId = @personId";
                command.CommandType = CommandType.Text;
                command.Parameters.AddWithValue("@personId", PersonId);
                command.ExecuteNonQuery();
            }
        }
    }
}
