/*
 * Keeps one SQLite database file for the app and runs every read and write on it. On construction
 * it copies a bundled database from the Android assets if no file exists yet. It then opens a
 * connection held in a static field and upgrades the schema step by step inside one transaction.
 * Each query method runs its commands on that shared static connection, so the connection must be
 * open first and all instances see the same one. Reads map reader columns by position onto model
 * objects, while writes mostly go through the models' own HasAny, Insert, Update and Remove calls.
 * Event queries share one UNION query that decides which one-off and recurring events fall on a
 * day and whether each is still active, and the dashboard counts wrap that same query.
 */
using System.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Mono.Data.Sqlite;
using Environment = System.Environment;
using Org.Fenvivel.JwPlanner;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Database helper class that handles opening, closing and querying db
    /// </summary>
    public class DbHelper : Java.Lang.Object
    {
        #region Members

        /// <summary>
        /// Key of the Storage row whose presence marks that the first run was recorded; its Date
        /// column is what GetFirstRunTime returns.
        /// </summary>
        private const int STORAGE_ID_FIRSTRUN = 0x00;
        /// <summary>
        /// Key of the Storage row holding the schema revision that DoMigration reads and advances;
        /// DeleteAllData keeps this row, so wiping data does not rerun the migration steps.
        /// </summary>
        private const int STORAGE_ID_REVISION = 0x01;
        /// <summary>
        /// Key of the Storage row holding a magazine count stamped with a local date;
        /// GetMagazinesToday reads it only when that date is today.
        /// </summary>
        private const int STORAGE_ID_MAGAZINES = 0x02;
        /// <summary>
        /// Key of the Storage row set to 1 once the rating prompt has been offered, so later
        /// NeedToRating calls return false while the row stays.
        /// </summary>
        private const int STORAGE_ID_NOTIFICATION_FOR_RATING = 0x03;

        /// <summary>
        /// Full path of the database file, set by Initialize; it is static, so the last constructed
        /// helper decides its value for every caller.
        /// </summary>
        private static string dbFileName;
        /// <summary>
        /// One connection shared by every instance and by all query methods through Db; it is null
        /// until OpenIfClosedConnection runs and null again after CloseConnection.
        /// </summary>
        private static SqliteConnection db;
        /// <summary>
        /// Holds the full file path returned by Initialize, not the bare name passed to the
        /// constructor; OpenIfClosedConnection builds its connection string from it.
        /// </summary>
        private string databaseName;

        /// <summary>
        /// Format template for all events that fall on one day. {0} is the day, {1} is the day with
        /// the modifiers 'start of month' and '+7 days', and {2} is the moment used to judge
        /// completion. Four branches, one per RecurringType 0 to 3, return the same fourteen
        /// columns in the order LoadEventList reads them, each branch computing its own Activated
        /// value. UNION also drops exact duplicate rows, and the final ORDER BY sorts the combined
        /// result by hour and then minute.
        /// </summary>
        private const string SQL_EVENT_LIST =
            "SELECT ev.EventId,\n" +
            "       ev.RecurringType,\n" +
            "       ev.EventType,\n" +
            "       ev.Hour,\n" +
            "       ev.Minute,\n" +
            "       ev.Notification,\n" +
            "       ev.Title,\n" +
            "       ev.Location,\n" +
            "       ev.ContactId,\n" +
            "       ev.ContactName,\n" +
            "       ev.StartDate,\n" +
            "       ev.FinishDate,\n" +
            "       en.Activated,\n" +
            "       ev.Timestamp\n" +
            "  FROM Event ev\n" +
            " INNER JOIN EventOnce en ON en.EventId = ev.EventId AND en.Date = {0}\n" +
            " WHERE ev.RecurringType = 0\n" +
            "\n" +
            " UNION\n" +
            "\n" +
            "SELECT ev.EventId,\n" +
            "       ev.RecurringType,\n" +
            "       ev.EventType,\n" +
            "       ev.Hour,\n" +
            "       ev.Minute,\n" +
            "       ev.Notification,\n" +
            "       ev.Title,\n" +
            "       ev.Location,\n" +
            "       ev.ContactId,\n" +
            "       ev.ContactName,\n" +
            "       ev.StartDate,\n" +
            "       ev.FinishDate,\n" +
            "       CASE\n" +
            "         WHEN es.Activated IS NULL AND ed.Completed IS NULL THEN 1\n" +
            "         WHEN es.Activated IS NULL AND {2} <= ed.Completed THEN 0\n" +
            "         WHEN es.Activated IS NULL AND {2} > ed.Completed THEN 1\n" +
            "         ELSE es.Activated\n" +
            "       END AS Activated,\n" +
            "       ev.Timestamp\n" +
            "  FROM Event ev\n" +
            " INNER JOIN EveryDay ed ON ed.EventId = ev.EventId\n" +
            "  LEFT JOIN EventState es ON es.EventId = ev.EventId AND es.Date = {0}\n" +
            " WHERE ev.RecurringType = 1\n" +
            "   AND ev.StartDate <= {0}\n" +
            "   AND (ev.FinishDate IS NULL OR (ev.FinishDate IS NOT NULL AND ev.FinishDate >= {0}))\n" +
            "\n" +
            " UNION\n" +
            "\n" +
            "SELECT ev.EventId,\n" +
            "       ev.RecurringType,\n" +
            "       ev.EventType,\n" +
            "       ev.Hour,\n" +
            "       ev.Minute,\n" +
            "       ev.Notification,\n" +
            "       ev.Title,\n" +
            "       ev.Location,\n" +
            "       ev.ContactId,\n" +
            "       ev.ContactName,\n" +
            "       ev.StartDate,\n" +
            "       ev.FinishDate,\n" +
            "       CASE\n" +
            "         WHEN es.Activated IS NULL AND ew.Completed IS NULL THEN 1\n" +
            "         WHEN es.Activated IS NULL AND {2} <= ew.Completed THEN 0\n" +
            "         WHEN es.Activated IS NULL AND {2} > ew.Completed THEN 1\n" +
            "         ELSE es.Activated\n" +
            "       END AS Activated,\n" +
            "       ev.Timestamp\n" +
            "  FROM Event ev\n" +
            " INNER JOIN (SELECT ew.EventId, strftime('%w', {0}) weekday, ew.Completed\n" +
            "               FROM EveryWeek ew\n" +
            "              WHERE (ew.Su AND weekday = '0')\n" +
            "                 OR (ew.Mo AND weekday = '1')\n" +
            "                 OR (ew.Tu AND weekday = '2')\n" +
            "                 OR (ew.We AND weekday = '3')\n" +
            "                 OR (ew.Th AND weekday = '4')\n" +
            "                 OR (ew.Fr AND weekday = '5')\n" +
            "                 OR (ew.Sa AND weekday = '6')) ew\n" +
            "       ON ew.EventId = ev.EventId\n" +
            "  LEFT JOIN EventState es ON es.EventId = ev.EventId AND es.Date = {0}\n" +
            " WHERE ev.RecurringType = 2\n" +
            "   AND ev.StartDate <= {0}\n" +
            "   AND (ev.FinishDate IS NULL OR (ev.FinishDate IS NOT NULL AND ev.FinishDate >= {0}))\n" +
            "\n" +
            " UNION\n" +
            "\n" +
            "SELECT ev.EventId,\n" +
            "       ev.RecurringType,\n" +
            "       ev.EventType,\n" +
            "       ev.Hour,\n" +
            "       ev.Minute,\n" +
            "       ev.Notification,\n" +
            "       ev.Title,\n" +
            "       ev.Location,\n" +
            "       ev.ContactId,\n" +
            "       ev.ContactName,\n" +
            "       ev.StartDate,\n" +
            "       ev.FinishDate,\n" +
            "       CASE\n" +
            "         WHEN es.Activated IS NULL AND em.Completed IS NULL THEN 1\n" +
            "         WHEN es.Activated IS NULL AND {2} <= em.Completed THEN 0\n" +
            "         WHEN es.Activated IS NULL AND {2} > em.Completed THEN 1\n" +
            "         ELSE es.Activated\n" +
            "       END AS Activated,\n" +
            "       ev.Timestamp\n" +
            "  FROM Event ev\n" +
            " INNER JOIN (SELECT em.EventId, em.Completed\n" +
            "              FROM EveryMonth em\n" +
            "             WHERE (em.Day IS NOT NULL AND strftime('%d', {0}) = em.Day)\n" +
            "                OR (em.WeekDay IS NOT NULL AND strftime('%w', {0}) = em.WeekDay\n" +
            "               AND strftime('%d', {0}) < strftime('%d', {1}))\n" +
            "           ) em \n" +
            "       ON em.EventId = ev.EventId\n" +
            "  LEFT JOIN EventState es ON es.EventId = ev.EventId AND es.Date = {0}\n" +
            " WHERE ev.RecurringType = 3\n" +
            "   AND ev.StartDate <= {0}\n" +
            "   AND (ev.FinishDate IS NULL OR (ev.FinishDate IS NOT NULL AND ev.FinishDate >= {0}))\n" +
            "\n" +
            " ORDER BY ev.Hour, ev.Minute";
        
        #endregion

        #region Properties

        /// <summary>
        /// Path chosen by the last Initialize call; null before any helper has been constructed.
        /// </summary>
        public static string DbFileName
        {
            get { return dbFileName; }
        }

        /// <summary>
        /// Shared connection used by the query methods here; before a helper has opened it, or
        /// after CloseConnection, this returns null.
        /// </summary>
        public static SqliteConnection Db
        {
            get { return db; }
        }

        /// <summary>
        /// Instance view of the same static connection as Db, not a separate connection.
        /// </summary>
        public SqliteConnection DbConnection
        {
            get { return db; }
        }

        /// <summary>
        /// Application-wide Android context, used here to reach the packaged assets when the
        /// database file is first created.
        /// </summary>
        private static Context ctx
		{
			get { return Android.App.Application.Context; }
		}

        #endregion

        #region Constructor
        
        /// <summary>
        /// Order matters: Initialize must put the file in place and return its path before
        /// DoMigration opens a connection to it. Migration failures are caught inside DoMigration,
        /// so construction still completes, though with the connection closed.
        /// </summary>
        public DbHelper (string databaseName)
        {
            this.databaseName = DbHelper.Initialize(databaseName);

            DoMigration();
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Runs one statement text on the shared connection and returns ExecuteNonQuery's count of
        /// changed rows; the migration passes batches of several semicolon-separated statements
        /// here as a single text.
        /// </summary>
        private int SqlExec(string sql)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Brings an older database up to revision 8 by running, in order, every step whose
        /// starting revision matches. Each block ends by raising dbRevision and saving it, so the
        /// next if sees the new value, and a file at revision 1 passes through all seven steps in
        /// one call. A file at revision 8 or above, or one with no revision row (read as 0), skips
        /// every block. All steps share one transaction, so either the whole upgrade lands or none
        /// of it does.
        /// </summary>
        public void DoMigration()
        {
            // Open connection
            OpenIfClosedConnection();

            // Begun on the shared connection, so every command the steps below create on it,
            // including the Storage writes in UpdateDbRevision, runs inside this transaction.
            SqliteTransaction transaction = db.BeginTransaction();

            // Any failing statement jumps to the catch, which undoes every step taken in this
            // call, including revision numbers already saved.
            try
            {
                // Get current db revision
                int dbRevision = this.GetDbRevision();

                // SQL Statement
                string sql = string.Empty;

                // Create table Location, add column Location to Event
                if (dbRevision == 1)
                {
                    // Revision 1 to 2, first part: a Location table keyed by a 32-character id,
                    // with a timestamp that defaults to the insert time.
                    sql =
                        "CREATE TABLE Location (\n" +
                        "  LocationId    varchar(32) PRIMARY KEY NOT NULL,\n" +
                        "  LocationName  nvarchar(96) NOT NULL,\n" +
                        "  \"Timestamp\"   timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP\n" +
                        ");";
                    SqlExec(sql);

                    // Adds the Location column in place; the rebuild that follows then gives Event
                    // its full declared column list, including this column.
                    sql =
                        "ALTER TABLE Event\n" +
                        "  ADD COLUMN Location nvarchar(128);";
                    SqlExec(sql);

                    // SQLite's ALTER TABLE can add columns but not change keys or constraints, so
                    // the table is rebuilt. Rows are copied into the untyped Event01, Event is
                    // dropped and recreated with its primary key, types and defaults, the rows are
                    // copied back, and Event01 is dropped. The explicit column list on the copy
                    // back keeps each value in its named column whatever the new column order.
                    sql =
                        "CREATE TABLE Event01(\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event01\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event;\n" +
                        "\n" +
                        "DROP TABLE Event;\n" +
                        "\n" +
                        "CREATE TABLE Event (\n" +
                        "  EventId        varchar(32) PRIMARY KEY NOT NULL UNIQUE,\n" +
                        "  RecurringType  smallint NOT NULL DEFAULT 0,\n" +
                        "  EventType      smallint NOT NULL DEFAULT 0,\n" +
                        "  Hour           smallint,\n" +
                        "  Minute         smallint,\n" +
                        "  Title          nvarchar(128) NOT NULL,\n" +
                        "  Location       nvarchar(128),\n" +
                        "  ContactId      integer,\n" +
                        "  ContactName    nvarchar(64),\n" +
                        "  StartDate      date DEFAULT CURRENT_DATE,\n" +
                        "  FinishDate     date,\n" +
                        "  \"Timestamp\"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event\n" +
                        "  (EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\")\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event01;\n" +
                        "\n" +
                        "DROP TABLE Event01;";
                    SqlExec(sql);

                    // Shifts settings 9, 8 and 7 up by one, highest first, so each row moves onto
                    // an id that is already free and no two rows share an id part-way through. Id
                    // 7 is then free for the new row with HasCheckBox 0 and Value 0.
                    sql =
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 10\n" +
                        "WHERE\n" +
                        "  SettingId = 9;\n" +
                        "  \n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 9\n" +
                        "WHERE\n" +
                        "  SettingId = 8;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 8\n" +
                        "WHERE\n" +
                        "  SettingId = 7;\n" +
                        "\n" +
                        "INSERT INTO xSetting\n" +
                        "    (SettingId, HasCheckBox, Value)\n" +
                        "VALUES\n" +
                        "    (7, 0, 0);";
                    SqlExec(sql);

                    // Raising the local counter is what lets the following if block match within
                    // this same call.
                    dbRevision++;
                    // Stored through UpdateStorage inside the open transaction, so a later failure
                    // rolls the revision back together with the schema changes.
                    UpdateDbRevision(dbRevision);
                }

                // add notifications and color to Event
                if (dbRevision == 2)
                {
                    // Revision 2 to 3: NOT NULL columns can be added by ALTER TABLE here only
                    // because each one has a default, which existing rows take.
                    sql =
                        "ALTER TABLE Event\n" +
                        "  ADD COLUMN Notification integer NOT NULL DEFAULT 0;\n" +
                        "\n" +
                        "ALTER TABLE Event\n" +
                        "  ADD COLUMN Color integer NOT NULL DEFAULT 0;\n" +
                        "\n" +
                        "ALTER TABLE Event\n" +
                        "  ADD COLUMN ContactPhone varchar(14);";

                    SqlExec(sql);

                    // Same copy, drop, recreate and copy-back rebuild as in the first step, now
                    // carrying Notification, Color and ContactPhone.
                    sql =
                        "CREATE TABLE Event01(\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event01\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event;\n" +
                        "\n" +
                        "DROP TABLE Event;\n" +
                        "\n" +
                        "CREATE TABLE Event (\n" +
                        "  EventId        varchar(32) PRIMARY KEY NOT NULL UNIQUE,\n" +
                        "  RecurringType  smallint NOT NULL DEFAULT 0,\n" +
                        "  EventType      smallint NOT NULL DEFAULT 0,\n" +
                        "  Hour           smallint,\n" +
                        "  Minute         smallint,\n" +
                        "   Notification   integer NOT NULL DEFAULT 0,\n" +
                        "  Color          integer NOT NULL DEFAULT 0,\n" +
                        "  Title          nvarchar(128) NOT NULL,\n" +
                        "  Location       nvarchar(128),\n" +
                        "  ContactId      integer,\n" +
                        "  ContactName    nvarchar(64),\n" +
                        "  ContactPhone   varchar(14),\n" +
                        "  StartDate      date DEFAULT CURRENT_DATE,\n" +
                        "  FinishDate     date,\n" +
                        "  \"Timestamp\"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event\n" +
                        "  (EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\")\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event01;\n" +
                        "\n" +
                        "DROP TABLE Event01;";

                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }

                // set default notification and color on Event
                if (dbRevision == 3)
                {
                    // Revision 3 to 4: fills any null Notification and Color with 0 before the
                    // rebuild. The recreated columns are NOT NULL, and copying an explicit null
                    // into them would fail the insert instead of taking the default.
                    sql =
                        "UPDATE\n" +
                        "  Event\n" +
                        "SET\n" +
                        "  Notification = 0\n" +
                        "WHERE\n" +
                        "  Notification IS NULL;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  Event\n" +
                        "SET\n" +
                        "  Color = 0\n" +
                        "WHERE\n" +
                        "  Color IS NULL;\n" +
                        "\n" +
                        "CREATE TABLE Event01(\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event01\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event;\n" +
                        "\n" +
                        "DROP TABLE Event;\n" +
                        "\n" +
                        "CREATE TABLE Event (\n" +
                        "  EventId        varchar(32) PRIMARY KEY NOT NULL UNIQUE,\n" +
                        "  RecurringType  smallint NOT NULL DEFAULT 0,\n" +
                        "  EventType      smallint NOT NULL DEFAULT 0,\n" +
                        "  Hour           smallint,\n" +
                        "  Minute         smallint,\n" +
                        "  Notification   integer NOT NULL DEFAULT 0,\n" +
                        "  Color          integer NOT NULL DEFAULT 0,\n" +
                        "  Title          nvarchar(128) NOT NULL,\n" +
                        "  Location       nvarchar(128),\n" +
                        "  ContactId      integer,\n" +
                        "  ContactName    nvarchar(64),\n" +
                        "  ContactPhone   varchar(14),\n" +
                        "  StartDate      date DEFAULT CURRENT_DATE,\n" +
                        "  FinishDate     date,\n" +
                        "  \"Timestamp\"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO Event\n" +
                        "  (EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\")\n" +
                        "SELECT\n" +
                        "  EventId,\n" +
                        "  RecurringType,\n" +
                        "  EventType,\n" +
                        "  Hour,\n" +
                        "  Minute,\n" +
                        "  Notification,\n" +
                        "  Color,\n" +
                        "  Title,\n" +
                        "  Location,\n" +
                        "  ContactId,\n" +
                        "  ContactName,\n" +
                        "  ContactPhone,\n" +
                        "  StartDate,\n" +
                        "  FinishDate,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM Event01;\n" +
                        "\n" +
                        "DROP TABLE Event01;";

                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }
                
                // Add field on ServiceItem
                if (dbRevision == 4)
                {
                    // Revision 4 to 5: adds Publications, Video and Notes to ServiceItem, then
                    // rebuilds the table with a primary key and a foreign key to Service. On the
                    // copy back, Publications is filled with the sum of Books, Brochures and
                    // Magazines, each null counted as 0; for example Books 2, Brochures null and
                    // Magazines 3 give Publications 5. Video comes across as null, because the
                    // column was only just added.
                    sql =
                        "ALTER TABLE ServiceItem\n" +
                        "  ADD COLUMN Publications int;\n" +
                        "\n" +
                        " ALTER TABLE ServiceItem\n" +
                        "  ADD COLUMN Video int;\n" +
                        "\n" +
                        "ALTER TABLE ServiceItem\n" +
                        "  ADD COLUMN Notes nvarchar(64);\n" +
                        "\n" +
                        "CREATE TABLE ServiceItem01 (\n" +
                        "  ServiceItemId,\n" +
                        "  ServiceId,\n" +
                        "  Day,\n" +
                        "  Video,\n" +
                        "  Publications,\n" +
                        "  Books,\n" +
                        "  Brochures,\n" +
                        "  Hours,\n" +
                        "  Minutes,\n" +
                        "  Magazines,\n" +
                        "  Visits,\n" +
                        "  Notes,\n" +
                        "  \"Timestamp\"\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO ServiceItem01\n" +
                        "SELECT\n" +
                        "  ServiceItemId,\n" +
                        "  ServiceId,\n" +
                        "  Day,\n" +
                        "  Video,\n" +
                        "  Publications,\n" +
                        "  Books,\n" +
                        "  Brochures,\n" +
                        "  Hours,\n" +
                        "  Minutes,\n" +
                        "  Magazines,\n" +
                        "  Visits,\n" +
                        "  Notes,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM ServiceItem;\n" +
                        "\n" +
                        "DROP TABLE ServiceItem;\n" +
                        "\n" +
                        "CREATE TABLE ServiceItem (\n" +
                        "  ServiceItemId  varchar(32) NOT NULL,\n" +
                        "  ServiceId      varchar(32) NOT NULL,\n" +
                        "  Day            smallint NOT NULL,\n" +
                        "  Video         int,\n" +
                        "  Publications   int,\n" +
                        "  Books          smallint,\n" +
                        "  Brochures      smallint,\n" +
                        "  Hours          smallint,\n" +
                        "  Minutes        smallint,\n" +
                        "  Magazines      smallint,\n" +
                        "  Visits         smallint,\n" +
                        "  Notes       nvarchar(64),\n" +
                        "  \"Timestamp\"    timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP,\n" +
                        "  /* Keys */\n" +
                        "  PRIMARY KEY (ServiceItemId),\n" +
                        "  /* Foreign keys */\n" +
                        "  FOREIGN KEY (ServiceId)\n" +
                        "    REFERENCES Service(ServiceId)\n" +
                        ");\n" +
                        "\n" +
                        "INSERT INTO ServiceItem\n" +
                        "  (ServiceItemId,\n" +
                        "  ServiceId,\n" +
                        "  Day,\n" +
                        "  Video,\n" +
                        "  Publications,\n" +
                        "  Books,\n" +
                        "  Brochures,\n" +
                        "  Hours,\n" +
                        "  Minutes,\n" +
                        "  Magazines,\n" +
                        "  Visits,\n" +
                        "  Notes,\n" +
                        "  \"Timestamp\")\n" +
                        "SELECT\n" +
                        "  ServiceItemId,\n" +
                        "  ServiceId,\n" +
                        "  Day,\n" +
                        "  Video,\n" +
                        "  ifnull(Books, 0) + ifnull(Brochures, 0) + ifnull(Magazines, 0),\n" +
                        "  Books,\n" +
                        "  Brochures,\n" +
                        "  Hours,\n" +
                        "  Minutes,\n" +
                        "  Magazines,\n" +
                        "  Visits,\n" +
                        "  Notes,\n" +
                        "  \"Timestamp\"\n" +
                        "FROM ServiceItem01;\n" +
                        "\n" +
                        "DROP TABLE ServiceItem01;";
                    
                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }

                // Add setting 11
                if (dbRevision == 5)
                {
                    // Revision 5 to 6: a new setting row enters at id 11 with no value; the two
                    // batches below then renumber the settings around it.
                    sql =
                        "INSERT INTO xSetting\n" +
                        "    (SettingId, HasCheckBox, Value)\n" +
                        "VALUES\n" +
                        "    (11, 0, null)";
                    SqlExec(sql);

                    // First batch: ids 11 down to 2 each move up by one, highest first so each
                    // target id is already free, which carries the new row to 12. The row at 0 is
                    // parked at 102, an id outside the range these steps use.
                    sql =
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 12\n" +
                        "WHERE\n" +
                        "  SettingId = 11;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 11\n" +
                        "WHERE\n" +
                        "  SettingId = 10;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 10\n" +
                        "WHERE\n" +
                        "  SettingId = 9;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 9\n" +
                        "WHERE\n" +
                        "  SettingId = 8;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 8\n" +
                        "WHERE\n" +
                        "  SettingId = 7;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 7\n" +
                        "WHERE\n" +
                        "  SettingId = 6;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 6\n" +
                        "WHERE\n" +
                        "  SettingId = 5;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 5\n" +
                        "WHERE\n" +
                        "  SettingId = 4;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 4\n" +
                        "WHERE\n" +
                        "  SettingId = 3;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 3\n" +
                        "WHERE\n" +
                        "  SettingId = 2;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 1\n" +
                        "WHERE\n" +
                        "  SettingId = 1;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 102\n" +
                        "WHERE\n" +
                        "  SettingId = 0;\n";
                    
                    SqlExec(sql);

                    // Second batch: the parked row takes id 2, freed by the shift above, and the
                    // new row moves from 12 to 0. Traced end to end, the new row ends at 0, the
                    // old 0 at 2, and the old 2 through 10 at 3 through 11.
                    sql =
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 2\n" +
                        "WHERE\n" +
                        "  SettingId = 102;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 0\n" +
                        "WHERE\n" +
                        "  SettingId = 12;\n";

                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }

                // Set setting 11 - checkbox:no
                if (dbRevision == 6)
                {
                    // Revision 6 to 7: marks the setting now at id 11 as having no checkbox.
                    sql =
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  HasCheckBox = 0\n" +
                        "WHERE\n" +
                        "  SettingId = 11;";
                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }
                
                // Insert setting 8 with checkbox
                if (dbRevision == 7)
                {
                    // Revision 7 to 8: frees id 8 by shifting 11, 10, 9 and 8 up by one, highest
                    // first, as in the earlier renumbering steps.
                    sql =
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 12\n" +
                        "WHERE\n" +
                        "  SettingId = 11;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 11\n" +
                        "WHERE\n" +
                        "  SettingId = 10;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 10\n" +
                        "WHERE\n" +
                        "  SettingId = 9;\n" +
                        "\n" +
                        "UPDATE\n" +
                        "  xSetting\n" +
                        "SET\n" +
                        "  SettingId = 9\n" +
                        "WHERE\n" +
                        "  SettingId = 8;\n";
                    SqlExec(sql);

                    // The new setting at id 8 starts with a checkbox and value 0.
                    sql =
                        "INSERT INTO xSetting\n" +
                        "    (SettingId, HasCheckBox, Value)\n" +
                        "VALUES\n" +
                        "    (8, 1, 0)";
                    SqlExec(sql);

                    dbRevision++;
                    UpdateDbRevision(dbRevision);
                }

                // Reached only when every matching step ran without error; a file already at the
                // latest revision commits an empty transaction.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // The failure is logged and not rethrown, so the caller carries on with the
                // database at its earlier revision.
                LogHelper.Log(this, "::DoMigration", ex.Message);
                // Rolls back every step of this call, leaving the file at the revision it had on
                // entry.
                transaction.Rollback();
                // Closing sets the shared connection to null, so Db stays null until
                // OpenIfClosedConnection runs again.
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Db hepler - opens db connection.
        /// </summary>
        public void OpenIfClosedConnection()
        {
            // Creates a fresh connection whenever the shared one is missing or closed; an open
            // connection is reused as it is, so repeated calls do nothing more.
            if (db == null || db.State == ConnectionState.Closed)
            {
                // The Data Source is the full path kept in databaseName; the new object replaces
                // whatever closed connection was left in the static field.
                db = new SqliteConnection(string.Format("Data Source={0};Version=3;", this.databaseName));
                // A newly constructed connection starts closed, so this opens it before any
                // command runs.
                if (db.State == ConnectionState.Closed)
                    db.Open();
            }
        }

        /// <summary>
        /// Db hepler - closes db connection.
        /// </summary>
        public void CloseConnection()
        {
            // Closes and disposes the shared connection, then clears the field so that
            // OpenIfClosedConnection builds a new one; with the field already null a second call
            // does nothing.
            if (db != null)
            {
                // Close db
                if (db.State != ConnectionState.Closed)
                    db.Close();
                // Free memory
                db.Dispose();
                // Clearing the static field affects every helper instance, since they all share
                // it.
                db = null;
            }
        }

        /// <summary>
        /// Resolves the database path under the documents folder and, only when no file exists
        /// there yet, copies the packaged asset db/&lt;name&gt; to it. An existing file, perhaps
        /// already migrated, is never overwritten, so upgrades to it rely on DoMigration.
        /// </summary>
        private static string Initialize(string databaseName)
        {
            // Environment here is System.Environment, through the alias at the top, not
            // Android.OS.Environment.
            dbFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), 
			                          databaseName);

            // First start only: later constructions find the file and skip the copy.
            if (! File.Exists(dbFileName))
            {
				// Both streams are disposed when the block ends, so the new file is flushed and
				// closed before any connection opens it.
				using (Stream inStream = ctx.Assets.Open (string.Format ("db/{0}", databaseName)))
                using (Stream outStream = File.Create(dbFileName))
                {
                    inStream.CopyTo(outStream);
                }
            }

            // The returned path becomes the instance's databaseName; the same value stays in the
            // static dbFileName.
            return dbFileName;
        }

        //
        // Event
        //

        public void LoadEventList(DateTime dt, IList<EventModel> list)
        {
            // Refills the caller's list with every event that falls on dt, in hour and minute
            // order, by filling SQL_EVENT_LIST for that day. The list is cleared first, so with no
            // matching events it ends up empty instead of keeping old items.
            list.Clear();

            // The third placeholder is compared with the stored Completed value: a moment at or
            // before Completed gives Activated 0, and a later one gives 1. When dt is today that
            // moment is now; for any other day it is dt itself.
            DateTime curDateTime = dt;
            // DateTime.Today has a zero time part, so only a dt at exactly midnight today takes
            // this path; a dt that carries a time of day keeps it.
            if (dt == DateTime.Today)
                curDateTime = DateTime.Now;

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                // Placeholder order follows the template: {0} the day, {1} the day with modifiers,
                // and {2} the completion moment, passed with the extra true argument. The
                // modifiers 'start of month' and '+7 days' move a date to the 8th of its month in
                // SQLite's date functions. The monthly branch keeps a weekday rule only when
                // strftime('%d') of the day sorts below that of {1}, that is on days 01 to 07, the
                // first such weekday of the month.
                cmd.CommandText = string.Format(DbHelper.SQL_EVENT_LIST, SQLiteHelper.ToSQLite(dt), SQLiteHelper.ToSQLite(dt, "'start of month', '+7 days'"), SQLiteHelper.ToSQLite(curDateTime, true));
                cmd.CommandType = CommandType.Text;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Columns are read by position, so this mapping must follow the template's
                        // select order. Activated at column 12 is the per-branch value. For
                        // one-off events it is the EventOnce flag. For recurring events it is the
                        // day's EventState row when one exists; otherwise it is 1 when no
                        // Completed value is set, and the Completed comparison when one is.
                        EventModel item = new EventModel {
                            EventId = reader.GetString(0),
                            RecurringType = (RecurringType)reader.GetInt16(1),
                            EventType = (EventType)reader.GetInt16(2),
                            Hour = reader.GetInt16(3),
                            Minute = reader.GetInt16(4),
                            Notification = reader.GetInt32(5),
                            Title = reader.GetString(6),
                            Location = readString(reader, 7),
                            ContactId = readIntNull(reader, 8),
                            ContactName = readString(reader, 9),
                            StartDate = readDateTimeNull(reader, 10),
                            FinishDate = readDateTimeNull(reader, 11),
                            Activated = reader.GetBoolean(12),
                            Timestamp = reader.GetInt64(13),                            
                            Selected = false
                        };
                        // Rows arrive already sorted by hour and minute, and the list keeps that
                        // order.
                        list.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Loads one Event row by id through a bound parameter. The row is not tied to a day, so
        /// there is no Activated value and the model gets false; returns null when no row has that
        /// id.
        /// </summary>
        public EventModel GetEvent(string eventId)
        {
            string sql = string.Format(
                "SELECT ev.EventId,\n" +
                "       ev.RecurringType,\n" +
                "       ev.EventType,\n" +
                "       ev.Hour,\n" +
                "       ev.Minute,\n" +
                "       ev.Notification,\n" +
                "       ev.Title,\n" +
                "       ev.Location,\n" +
                "       ev.ContactId,\n" +
                "       ev.ContactName,\n" +
                "       ev.StartDate,\n" +
                "       ev.FinishDate,\n" +
                "       ev.Timestamp\n" +
                "  FROM Event ev WHERE ev.EventId = @eventId");

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@eventId", eventId);
                
                using (var reader = cmd.ExecuteReader())
                {
                    // The loop returns on the first row, so an empty result falls through to the
                    // null below; the other single-row readers in this class follow the same
                    // pattern.
                    while (reader.Read())
                    {
                        return new EventModel
                        {
                            EventId = reader.GetString(0),
                            RecurringType = (RecurringType)reader.GetInt16(1),
                            EventType = (EventType)reader.GetInt16(2),
                            Hour = reader.GetInt16(3),
                            Minute = reader.GetInt16(4),
                            Notification = reader.GetInt32(5),
                            Title = reader.GetString(6),
                            Location = readString(reader, 7),
                            ContactId = readIntNull(reader, 8),
                            ContactName = readString(reader, 9),
                            StartDate = readDateTimeNull(reader, 10),
                            FinishDate = readDateTimeNull(reader, 11),
                            Timestamp = reader.GetInt64(12),
                            Activated = false,
                            Selected = false
                        };
                    }

                }
            }
            
            return null;
        }

        /// <summary>
        /// Fetches the one-off schedule row for an event, its date and activation flag; returns
        /// null when the event has no EventOnce row.
        /// </summary>
        public EventOnceModel GetEventOnce(string eventId)
        {
            string sql = string.Format(
                 "SELECT ev.Date,\n" +
                 "       ev.Activated,\n" +
                 "       ev.Timestamp\n" +
                 "  FROM EventOnce ev\n" +
                 " WHERE ev.EventId = @eventId");

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@eventId", eventId);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return new EventOnceModel
                        {
                            EventId = eventId,
                            Date = reader.GetDateTime(0),
                            Activated = reader.GetBoolean(1),
                            Timestamp = reader.GetInt64(2),
                        };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fetches the daily recurrence row. A null Completed is kept as null, while a missing row
        /// makes the method return null.
        /// </summary>
        public EveryDayModel GetEveryDay(string eventId)
        {
            string sql = string.Format(
                "SELECT ev.Completed,\n" +
                "       ev.Timestamp\n" +
                "  FROM EveryDay ev\n" +
                " WHERE ev.EventId = @eventId");

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@eventId", eventId);
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return new EveryDayModel
                        {
                            EventId = eventId,
                            Completed = readDateTimeNull(reader, 0),
                            Timestamp = reader.GetInt64(1)
                        };
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Reads the weekly rule into a seven-flag array indexed from Sunday=0 to Saturday=6, the
        /// same numbering strftime('%w') uses in the event-list query; returns null when no rule
        /// exists.
        /// </summary>
        public EveryWeekModel GetEventEveryWeek(string eventId)
        {
            string sql = string.Format(
                "SELECT ew.EventId,\n" +
                "       ew.Su,\n" +
                "       ew.Mo,\n" +
                "       ew.Tu,\n" +
                "       ew.We,\n" +
                "       ew.Th,\n" +
                "       ew.Fr,\n" +
                "       ew.Sa,\n" +
                "       ew.Timestamp\n" +
                "  FROM EveryWeek ew\n" +
                " WHERE ew.EventId = @eventId");

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@eventId", eventId);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        EveryWeekModel model = new EveryWeekModel
                        {
                            EventId = reader.GetString(0),
                            Timestamp = reader.GetInt64(8),
                            WeekDays = new bool[7]
                        };
                        // Column 1 is Su, so array index i holds column i+1; Timestamp was already
                        // read from column 8.
                        model.WeekDays[0] = reader.GetBoolean(1);
                        model.WeekDays[1] = reader.GetBoolean(2);
                        model.WeekDays[2] = reader.GetBoolean(3);
                        model.WeekDays[3] = reader.GetBoolean(4);
                        model.WeekDays[4] = reader.GetBoolean(5);
                        model.WeekDays[5] = reader.GetBoolean(6);
                        model.WeekDays[6] = reader.GetBoolean(7);

                        return model;
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Reads the monthly rule. Day and WeekDay are each nullable; the event-list query tests
        /// Day when it is set and WeekDay when it is set, and either may match.
        /// </summary>
        public EveryMonthModel GetEventEveryMonth(string eventId)
        {
            string sql = string.Format(
                "SELECT em.Day,\n" +
                "       em.WeekDay,\n" +
                "       em.Timestamp\n" +
                "  FROM EveryMonth em WHERE em.EventId = @eventId");

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@eventId", eventId);
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return new EveryMonthModel
                        {
                            EventId = eventId,
                            Day = readShortNull(reader, 0),
                            WeekDay = readShortNull(reader, 1),
                            Timestamp = reader.GetInt64(2)
                        };
                    }

                }
            }

            return null;
        }

    /// <summary>
    /// Insert-or-update: HasAny reports whether the model's row already exists, and the matching
    /// write follows. The same pattern recurs for each recurrence table below.
    /// </summary>
    public void UpdateEvent(EventModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);
    }

    /// <summary>
    /// Upserts the one-off date together with its activation flag.
    /// </summary>
    public void UpdateEventOnce(EventOnceModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);
    }

    /// <summary>
    /// Upserts the daily rule, including its Completed value.
    /// </summary>
    public void UpdateEveryDay(EveryDayModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);
    }

    /// <summary>
    /// Upserts the weekly rule with its seven day flags.
    /// </summary>
    public void UpdateEveryWeek(EveryWeekModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);
    }

    /// <summary>
    /// Upserts the monthly rule with its Day and WeekDay values.
    /// </summary>
    public void UpdateEveryMonth(EveryMonthModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);
    }

    /// <summary>
    /// An EventState row overrides the computed Activated value for one day. Setting a day back to
    /// active removes the existing override, so the event list falls back to its default rule;
    /// setting it inactive updates the override. With no row yet, the state is inserted as given,
    /// whether active or not.
    /// </summary>
    public void UpdateEventState(EventStateModel item)
    {
        if (item.HasAny(db))
        {
            if (item.Activated)
                item.Remove(db);
            else
                item.Update(db);
        }
        else
            item.Insert(db);
    }

    /// <summary>
    /// Returns the Completed value of the weekly rule, or null both when the rule has none and when
    /// no rule row exists, so callers cannot tell those two cases apart.
    /// </summary>
    public DateTime? GeEveryWeekComplete(string eventId)
    {
        string sql = string.Format(
                "SELECT ed.Completed\n" +
                "  FROM EveryWeek ed\n" +
                " WHERE ed.EventId = @eventId");
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = sql;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@eventId", eventId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return readDateTimeNull(reader, 0);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Monthly counterpart of GeEveryWeekComplete, with the same null rules.
    /// </summary>
    public DateTime? GeEveryMonthComplete(string eventId)
    {
        string sql = string.Format(
                "SELECT ed.Completed\n" +
                "  FROM EveryMonth ed\n" +
                " WHERE ed.EventId = @eventId");
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = sql;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@eventId", eventId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return readDateTimeNull(reader, 0);
                }
            }
        }
        
        return null;
    }

    public void RemoveEventState(EventStateModel item, bool isLessOrEq)
    {
        item.Remove(db, isLessOrEq);
    }

    /// <summary>
    /// Clears every per-day override for one event in one static call.
    /// </summary>
    public void RemoveAllEventState(string eventId)
    {
        EventStateModel.RemoveAll(db, eventId);
    }

    /// <summary>
    /// Looks the row up first, so removal happens only when the row exists; a missing row leaves
    /// nothing to do.
    /// </summary>
    public void RemoveEventOnce(string eventId)
    {
        EventOnceModel item = GetEventOnce(eventId);
        if (item != null)
            item.Remove(db);
    }

    /// <summary>
    /// Same lookup-then-remove guard as RemoveEventOnce, applied to the daily rule.
    /// </summary>
    public void RemoveEveryDay(string eventId)
    {
        EveryDayModel item = GetEveryDay(eventId);
        if (item != null)
            item.Remove(db);
    }

    public void RemoveEveryWeek(EveryWeekModel item)
    {
        item.Remove(db);
    }

    public void RemoveEveryMonth(EveryMonthModel item)
    {
        item.Remove(db);
    }

    public void RemoveEvent(EventModel item)
    {
        item.Remove(db);
    }

    #region Planner. DashboardFragment

    /// <summary>
    /// Counts active events on dt whose start time has already passed. The event-list query for dt
    /// becomes a subquery, and each row's start is built from the day plus Hour*3600 + Minute*60
    /// seconds. For example, Hour 9 and Minute 30 add 34200 seconds, giving 09:30 on dt, which is
    /// then compared with local now.
    /// </summary>
    public int GetExpiredEventsCount(DateTime dt)
    {
        // A dt after the start of today returns 0 without running the query.
        if (dt > DateTime.Today)
            return 0;

        DateTime curDateTime = dt;
        if (dt == DateTime.Today)
            curDateTime = DateTime.Now;

        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            string sql = "SELECT COUNT(*)\n";
            // strftime('%s') turns the day into seconds since 1970, and 'unixepoch' turns the sum
            // back into a datetime. Neither step shifts the time zone, so the start stays on the
            // same clock as the day value when it is compared with DATETIME('now', 'localtime').
            sql +=
                "  FROM (\n" +
                "{0}\n" +
                ") ev\n" +
                " WHERE ev.Activated = 1\n" +
                "   AND datetime(strftime('%s', {1}) + ev.Hour*60*60+ev.Minute*60, 'unixepoch') <= DATETIME('now', 'localtime')";
            // Two levels of formatting happen here. The inner call fills the event template, and
            // its text is passed as argument {0} of the outer format, so braces inside it are not
            // read a second time. Outer {1} is the bare day used for the start-time arithmetic.
            cmd.CommandText = string.Format(sql, string.Format(DbHelper.SQL_EVENT_LIST, SQLiteHelper.ToSQLite(dt), 
                SQLiteHelper.ToSQLite(dt,"'start of month', '+7 days'"), SQLiteHelper.ToSQLite(curDateTime, true)), 
                SQLiteHelper.ToSQLite(dt));
            
            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Mirror of GetExpiredEventsCount for events still ahead. Days before today return 0, and
    /// today counts only active events that start strictly after local now, so an event at exactly
    /// now counts as expired, not planned.
    /// </summary>
    public int GetPlannedEventsCount(DateTime dt)
    {
        if (dt < DateTime.Today)
            return 0;

        DateTime curDateTime = dt;
        if (dt == DateTime.Today)
            curDateTime = DateTime.Now;

        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            string sql = "SELECT COUNT(*)\n";
            // On a day after today every start time lies ahead of now, so every active event of
            // that day is counted.
            sql +=
                "  FROM (\n" +
                "{0}\n" +
                ") ev\n" +
                " WHERE ev.Activated = 1\n" +
                "   AND datetime(strftime('%s', {1}) + ev.Hour*60*60+ev.Minute*60, 'unixepoch') > DATETIME('now', 'localtime')";
            cmd.CommandText = string.Format(sql, string.Format(DbHelper.SQL_EVENT_LIST, SQLiteHelper.ToSQLite(dt), 
                SQLiteHelper.ToSQLite(dt, "'start of month', '+7 days'"), SQLiteHelper.ToSQLite(curDateTime, true)), 
                SQLiteHelper.ToSQLite(dt));

            cmd.CommandType = CommandType.Text;

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Counts the events on dt whose Activated value is 0, on any day, past or future.
    /// </summary>
    public int GetCompletedEventsCount(DateTime dt)
    {
        // For any day other than today, the Completed comparison runs against dt itself rather
        // than the current moment.
        DateTime curDateTime = dt;
        if (dt == DateTime.Today)
            curDateTime = DateTime.Now;
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            string sql = "SELECT COUNT(*)\n";
            sql +=
                "  FROM (\n" +
                "{0}\n" +
                ") ev\n" +
                " WHERE ev.Activated = 0";
            cmd.CommandText = string.Format(sql, string.Format(DbHelper.SQL_EVENT_LIST, SQLiteHelper.ToSQLite(dt), 
                SQLiteHelper.ToSQLite(dt, "'start of month', '+7 days'"), 
                SQLiteHelper.ToSQLite(curDateTime, true)));
            
            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
        }

        return 0;
    }

    #endregion

    #region Planner. DashboardToolsFragment 

    /// <summary>
    /// Total rows in Event, regardless of date; NeedToRating uses it as an activity threshold.
    /// </summary>
    public int GetEventCount()
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT COUNT(*)\n" +
                " FROM Event ev");
            cmd.CommandType = CommandType.Text;

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Total rows in Service; NeedToRating also uses it as an activity threshold.
    /// </summary>
    public int GetServiceCount()
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT COUNT(*)\n" +
                " FROM Service sv");
            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Follows a ServiceMoving link backwards: it finds a move whose target is this service and
    /// loads the source service by id. Only the first matching move is used, and the result is null
    /// when no move points here.
    /// </summary>
    public ServiceModel GetPrevServiceFromMoving(ServiceModel service)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT sm.FromServiceId PrevServiceId\n" +
                "  FROM ServiceMoving sm\n" +
                " WHERE sm.ToServiceId = @serviceId");
            
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", service.ServiceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string prevServiceId = reader.GetString(0);
                    // GetService runs its own command on the same connection while this reader is
                    // still open.
                    return GetService(prevServiceId);
                }
            }
        }
        
        return null;
    }

    public void RemoveServiceMoving(ServiceMovingModel item)
    {
        item.Remove(db);
    }

    /// <summary>
    /// Clears the moving entries tied to this service's id before writing the item, so the write
    /// does not start from an earlier entry for the service.
    /// </summary>
    public void UpdateServiceMoving(ServiceMovingModel item)
    {
        ServiceMovingModel.Remove(db, item.Service.ServiceId);
        item.Update(db);
    }

    #endregion

    #region Service

    /// <summary>
    /// Finds the service record for the month that contains dt. Service rows are looked up by the
    /// first day of their month at midnight, so dt is reduced to that first; returns null when the
    /// month has no record.
    /// </summary>
    public ServiceModel GetService(DateTime dt)
    {
        // Example: the 17th at 15:00 goes back 16 days to the 1st, and Date drops the time, giving
        // the 1st at midnight.
        dt = dt.AddDays(-(dt.Day - 1)).Date;
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            // MinutesIncreased sums the moves into this service and MinutesReduced the moves out
            // of it; with no moves each subquery yields null, which readShort reads as 0.
            cmd.CommandText = string.Format(
                "SELECT sv.ServiceId,\n" +
                "       sv.Date,\n" +
                "       sv.Studies,\n" +
                "       sv.Comment,\n" +
                "       sv.Timestamp,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
                "  FROM Service sv\n" +
                " WHERE sv.Date = {0}", SQLiteHelper.ToSQLite(dt));
            
            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return new ServiceModel
                    {
                        ServiceId = reader.GetString(0),
                        Date = reader.GetDateTime(1),
                        Studies = readInt(reader, 2),
                        Comment = readString(reader, 3),
                        Timestamp = reader.GetInt64(4),
                        MinutesIncreased = readShort(reader, 5),
                        MinutesReduced = readShort(reader, 6)
                    };
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same columns and mapping as the date lookup, but selected by id through a bound parameter.
    /// </summary>
    public ServiceModel GetService(string serviceId)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT sv.ServiceId,\n" +
                "       sv.Date,\n" +
                "       sv.Studies,\n" +
                "       sv.Comment,\n" +
                "       sv.Timestamp,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
                "  FROM Service sv WHERE sv.ServiceId = @serviceId");

            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", serviceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return new ServiceModel
                    {
                        ServiceId = reader.GetString(0),
                        Date = reader.GetDateTime(1),
                        Studies = readInt(reader, 2),
                        Comment = readString(reader, 3),
                        Timestamp = reader.GetInt64(4),
                        MinutesIncreased = readShort(reader, 5),
                        MinutesReduced = readShort(reader, 6)
                    };
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Proposes how many minutes to carry from the previous service into this one. This happens
    /// only when moving minutes is enabled; otherwise, or when no earlier service exists, it
    /// returns null. The amount is (Minutes + MinutesReduced) % 60 of the previous total, or 0 when
    /// that total's Minutes are 0; for example Minutes 50 with nothing reduced gives 50.
    /// </summary>
    public ServiceMovingModel GetMoveMinutes(ServiceModel service)
    {
        if (Session.Instance.ConfigIsMoveMinutes)
        {
            ServiceModel prevSevice = Session.Instance.SQL.GetPrevService(service);
            if (prevSevice == null)
                return null;
            
            // GetServiceTotal returns a model here even for a service without items, because its
            // aggregate query always yields one row.
            ServiceTotalModel prevServiceTotal = Session.Instance.SQL.GetServiceTotal(prevSevice);
            ServiceTotalModel serviceTotal = Session.Instance.SQL.GetServiceTotal(service);
            
            return new ServiceMovingModel
            {
                Service = service,
                PrevService = prevSevice,
                Minutes = prevServiceTotal.Minutes != 0 ? (prevServiceTotal.Minutes + prevServiceTotal.MinutesReduced) % 60 : 0
            };
        }
        
        return null;
    }

    /// <summary>
    /// Returns the latest service dated strictly before the given one. That is the closest earlier
    /// month that has a record, which is not necessarily the calendar month before; returns null
    /// when none exists.
    /// </summary>
    public ServiceModel GetPrevService(ServiceModel service)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT sv.ServiceId,\n" +
                "       sv.Date,\n" +
                "       sv.Studies,\n" +
                "       sv.Comment,\n" +
                "       sv.Timestamp,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
                "  FROM Service sv\n" +
                " WHERE sv.DATE < {0}\n" +
                " ORDER BY sv.Date DESC\n" +
                " LIMIT 1", SQLiteHelper.ToSQLite(service.Date));

            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return new ServiceModel
                    {
                        ServiceId = reader.GetString(0),
                        Date = reader.GetDateTime(1),
                        Studies = readInt(reader, 2),
                        Comment = readString(reader, 3),
                        Timestamp = reader.GetInt64(4),
                        MinutesIncreased = readShort(reader, 5),
                        MinutesReduced = readShort(reader, 6)
                    };
                }

            }
        }
        
        return null;
    }

    /// <summary>
    /// Returns the month's existing service, or creates one for it. The new record gets an empty
    /// ServiceId and the first day of dt's month, then goes through UpdateService, which takes its
    /// insert branch when HasAny finds no row.
    /// </summary>
    public ServiceModel CreateService(DateTime dt)
    {
        ServiceModel item = GetService(dt);
        if (item != null)
            return item;
        
        // Example: the 17th goes back 16 days and becomes the 1st of the same month.
        dt = dt.AddDays(-(dt.Day - 1));
        
        item = new ServiceModel();
        item.ServiceId = string.Empty;
        item.Date = dt;
        UpdateService(item);

        return item;
    }

    /// <summary>
    /// Updates an existing service inside its own transaction; when Studies is 0 it also deletes
    /// the service if no items remain, so an empty month keeps no record. On error both writes roll
    /// back and the error is only logged. New services are inserted directly, outside any
    /// transaction.
    /// </summary>
    public void UpdateService(ServiceModel item)
    {
        if (item.HasAny(db))
        {
            SqliteTransaction transaction = db.BeginTransaction();

            try
            {
                item.Update(db);
                // Studies of 0 is the cue to check whether the month still has items; a month that
                // has studies keeps its record even with no items.
                if (item.Studies == 0)
                    CheckAndRemoveService(item);

                transaction.Commit();
            }
            catch (Exception ex)
            {
                transaction.Rollback();
                LogHelper.Log(this, "UpdateService", ("Rollback: {0}"), ex.Message);
            }
        }
        else
            item.Insert(db);
    }

    /// <summary>
    /// The moving entries tied to this service's id are cleared before the service row itself is
    /// removed.
    /// </summary>
    public void RemoveService(ServiceModel item)
    {
        ServiceMovingModel.Remove(db, item.ServiceId);
        item.Remove(db);
    }

    /// <summary>
    /// Returns the minutes part of the month's item total once whole hours are taken out; for
    /// example 135 minutes in all give 15. With no items the sum is null and reads as 0.
    /// </summary>
    public short GetMinutes(ServiceModel service)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT SUM(sv.Minutes) % 60 Minutes\n" +
                "  FROM ServiceItem sv\n" +
                " WHERE sv.ServiceId = @serviceId\n");

            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", service.ServiceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    return readShort(reader, 0);
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Sums the month's items into one total. Hours is the summed hours plus the whole hours from
    /// the minutes, and Minutes is the remainder; for example 10 hours and 135 minutes become 12
    /// hours and 15 minutes. With moving minutes enabled, minutes moved in are added and minutes
    /// moved out are taken away, carrying or borrowing whole hours.
    /// </summary>
    public ServiceTotalModel GetServiceTotal(ServiceModel service)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            // Aggregates without GROUP BY, so SQLite returns exactly one row even when the service
            // has no items; its null sums read as 0, and the method returns a model rather than
            // null.
            cmd.CommandText = string.Format(
                "SELECT SUM(si.Video) Video," +
                "       SUM(si.Publications) Publications,\n" +
                "       SUM(si.Hours) + SUM(si.Minutes) / 60 Hours,\n" +
                "       SUM(si.Minutes) % 60 Minutes,\n" +
                "       SUM(si.Visits) Visits,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
                "  FROM Service sv\n" +
                " INNER JOIN ServiceItem si ON si.ServiceId = sv.ServiceId\n" +
                " WHERE sv.ServiceId = @serviceId");

            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", service.ServiceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    ServiceTotalModel item = new ServiceTotalModel
                    {
                        ServiceId = service.ServiceId,
                        Video = readInt(reader, 0),
                        Publications = readInt(reader, 1), 
                        Hours = readInt(reader, 2), 
                        Minutes = readInt(reader, 3), 
                        Visits = readInt(reader, 4),
                        MinutesIncreased = readShort(reader, 5),
                        MinutesReduced = readShort(reader, 6)
                    };

                    // extraMinutes is the remainder after the moves are applied: 45 + 30 in − 0
                    // out = 75 gives one more hour and 15 minutes.
                    if (Session.Instance.ConfigIsMoveMinutes)
                    {
                        int extraMinutes = item.Minutes + item.MinutesIncreased - item.MinutesReduced;
                        if (extraMinutes >= 0)
                        {
                            item.Hours += extraMinutes / 60;
                            item.Minutes = extraMinutes % 60;
                        }
                        else
                        {
                            // A negative remainder borrows an hour. For example, 10 minutes with
                            // 40 moved out gives −30, so Hours falls by 1 (−30 / 60 is 0 in
                            // integer division) and Minutes becomes (−30 + 60) % 60 = 30.
                            item.Hours += -1 + extraMinutes / 60;
                            item.Minutes = (extraMinutes + 60) % 60;
                        }
                    }

                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Deletes the service, together with its moving entries, when no ServiceItem rows remain for
    /// it; otherwise the service is left in place.
    /// </summary>
    private void CheckAndRemoveService(ServiceModel item)
    {
        int itemCount = 0;
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT COUNT(*)\n" +
                " FROM ServiceItem si\n" +
                "WHERE si.ServiceId = @serviceId");

            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", item.ServiceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    itemCount = reader.GetInt32(0);
                }
            }
        }
        
        if (itemCount == 0)
            RemoveService(item);
            
    }

    #endregion
    
    #region ServiceItem

    /// <summary>
    /// Refills the list with the month's daily items in day order; the list is cleared even when
    /// the service has no items.
    /// </summary>
    public void LoadServiceItemList(string serviceId, IList<ServiceItemModel> list)
    {
        list.Clear();
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
                "SELECT si.ServiceItemId,\n" +
                "       si.Day,\n" +
                "       si.Video,\n" +
                "       si.Publications,\n" +
                "       si.Hours,\n" +
                "       si.Minutes,\n" +
                "       si.Visits,\n" +
                "       si.Notes,\n" +
                "       si.Timestamp\n" +
                " FROM ServiceItem si\n" +
                "WHERE si.ServiceId = @serviceId\n" +
                "ORDER BY si.Day");
            
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@serviceId", serviceId);
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    ServiceItemModel item = new ServiceItemModel
                    {
                        ServiceItemId = reader.GetString(0),
                        ServiceId = serviceId,
                        Day = reader.GetInt16(1),
                        Video = readInt(reader, 2),
                        Publications = readInt(reader, 3),
                        Hours = readShort(reader, 4),
                        Minutes = readShort(reader, 5),
                        Visits = readShort(reader, 6),
                        Notes = readString(reader, 7),
                        Timestamp = reader.GetInt64(8)
                    };
                    list.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Insert-or-update of one day's item; returns the same object so the caller can keep using it.
    /// </summary>
    public ServiceItemModel UpdateServiceItem(ServiceItemModel item)
    {
        if (item.HasAny(db))
            item.Update(db);
        else
            item.Insert(db);

        return item;
    }

    /// <summary>
    /// After the item is removed, its service is reloaded by id and removed as well if this was its
    /// last item.
    /// </summary>
    public void RemoveServiceItem(ServiceItemModel item)
    {
        item.Remove(db);
        ServiceModel service = GetService(item.ServiceId);
        CheckAndRemoveService(service);
    }

    /// <summary>
    /// Finds the item for dt's day within dt's month. The service lookup reduces dt to its month,
    /// and then the day number picks the entry; returns null when the month has no service or that
    /// day has no item.
    /// </summary>
    public ServiceItemModel GetServiceItemModel(DateTime dt)
    {
        ServiceModel service = GetService(dt);
        if (service == null)
            return null;
        
        List<ServiceItemModel> items = new List<ServiceItemModel>();
        LoadServiceItemList(service.ServiceId, items);
        return items.FirstOrDefault(x => x.Day == dt.Day);
    }

    #endregion

    #region Reports

    /// <summary>
    /// Produces one report row per service whose date lies in the period, with item totals summed
    /// per service and the same hour and minute carry rules as GetServiceTotal. The INNER JOIN
    /// leaves out services that have no items.
    /// </summary>
    public void LoadReportItemList(ReportPeriod period, IList<ReportItemModel> list)
    {
        list.Clear();
        
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            // GROUP BY sv.ServiceId makes the sums per service; the non-aggregated columns come
            // from that service's own row.
            cmd.CommandText = string.Format(
                "SELECT sv.ServiceId,\n" +
                "       sv.Date,\n" +
                "       sv.Studies,\n" +
                "       sv.Comment,\n" +
                "       SUM(si.Video) Video,\n" +
                "       SUM(si.Publications) Publications,\n" +
                "       SUM(si.Hours) + SUM(si.Minutes) / 60 Hours, SUM(si.Minutes) % 60 Minutes,\n" +
                "       SUM(si.Visits) Visits,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
                "       (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
                "  FROM Service sv\n" +
                " INNER JOIN ServiceItem si ON si.ServiceId = sv.ServiceId\n" +
                " WHERE sv.Date >= {0}\n" +
                "   AND sv.Date <= {1}\n" +
                " GROUP BY(sv.ServiceId)\n" +
                " ORDER BY sv.Date", SQLiteHelper.ToSQLite(period.MinDate), SQLiteHelper.ToSQLite(period.MaxDate));

            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    ReportItemModel item = new ReportItemModel
                    {
                        ServiceId = reader.GetString(0),
                        Date = reader.GetDateTime(1),
                        Studies = readInt(reader, 2), 
                        Comment = readString(reader, 3), 
                        Video = readInt(reader, 4),
                        Publications = readInt(reader, 5), 
                        Hours = readInt(reader, 6), 
                        Minutes = readInt(reader, 7), 
                        Visits = readInt(reader, 8),
                        MinutesIncreased = readInt(reader, 9),
                        MinutesReduced = readInt(reader, 10)
                    };

                    // Moved minutes are applied to each report row in the same way as in
                    // GetServiceTotal; for example 20 minutes with 50 moved in become one more
                    // hour and 10 minutes.
                    if (Session.Instance.ConfigIsMoveMinutes)
                    {
                        int extraMinutes = item.Minutes + item.MinutesIncreased - item.MinutesReduced;
                        if (extraMinutes >= 0)
                        {
                            item.Hours += extraMinutes / 60;
                            item.Minutes = extraMinutes % 60;
                        }
                        else
                        {
                            item.Hours += -1 + extraMinutes / 60;
                            item.Minutes = (extraMinutes + 60) % 60;
                        }
                    }

                    list.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Totals the whole period. Services in range are first reduced to one row each, with their
    /// moves in and out, and items are summed per service in a second subquery. The two are then
    /// joined, which also drops services without items. Studies is the average of the per-service
    /// values, read as a float. The outer aggregate has no GROUP BY, so one row comes back even for
    /// an empty period and the method returns a zero-filled model.
    /// </summary>
    public ReportTotalModel GetReportTotal(ReportPeriod period)
    {
        using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
        {
            cmd.CommandText = string.Format(
            "SELECT SUM(si.Video) Video,\n" +
            "       SUM(si.Publications) Publications,\n" +
            "       SUM(si.Hours) + SUM(si.Minutes) / 60 Hours,\n" +
            "       SUM(si.Minutes) % 60 Minutes,\n" +
            "       SUM(si.Visits) Visits,\n" +
            "       AVG(sv.Studies) Studies,\n" +
            "       SUM(sv.MinutesIncreased) MinutesIncreased,\n" +
            "       SUM(sv.MinutesReduced) MinutesReduced\n" +
            "  FROM (\n" +
            "       SELECT sv.ServiceId,\n" +
            "              AVG(sv.Studies) Studies,\n" +
            "              (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.ToServiceId = sv.ServiceId) MinutesIncreased,\n" +
            "              (SELECT SUM(sm.Minutes) FROM ServiceMoving sm WHERE sm.FromServiceId = sv.ServiceId) MinutesReduced\n" +
            "         FROM Service sv\n" +
            "        WHERE sv.Date >= {0}\n" +
            "          AND sv.Date <= {1}\n" +
            "        GROUP BY sv.ServiceId) sv\n" +
            " INNER JOIN (\n" +
            "       SELECT si.ServiceId,\n" +
            "              SUM(si.Video) Video,\n" +
            "              SUM(si.Publications) Publications,\n" +
            "              SUM(si.Hours) + SUM(si.Minutes) / 60 Hours,\n" +
            "              SUM(si.Minutes) % 60 Minutes,\n" +
            "              SUM(si.Visits) Visits\n" +
            "         FROM ServiceItem si\n" +
            "        GROUP BY si.ServiceId) si ON si.ServiceId = sv.ServiceId", SQLiteHelper.ToSQLite(period.MinDate), SQLiteHelper.ToSQLite(period.MaxDate));

            cmd.CommandType = CommandType.Text;
            
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    ReportTotalModel item = new ReportTotalModel
                    {
                        Video = readInt(reader, 0), 
                        Publications = readInt(reader, 1), 
                        Hours = readInt(reader, 2), 
                        Minutes = readInt(reader, 3), 
                        Visits = readInt(reader, 4), 
                        Studies = readFloat(reader, 5)
                    };
                    
                    // The period's moves are kept in locals and used only for the carry below.
                    int minutesIncreased = readInt(reader, 6);
                    int minutesReduced = readInt(reader, 7);

                    if (Session.Instance.ConfigIsMoveMinutes)
                    {
                        // Example: Minutes 50 with 25 moved in and 5 moved out gives 70, which is
                        // one more hour and 10 minutes.
                        int extraMinutes = item.Minutes + minutesIncreased - minutesReduced;
                        if (extraMinutes >= 0)
                        {
                            item.Hours += extraMinutes / 60;
                            item.Minutes = extraMinutes % 60;
                        }
                        else
                        {
                            item.Hours += -1 + extraMinutes / 60;
                            item.Minutes = (extraMinutes + 60) % 60;
                        }
                    }

                    return item;
                }
            }
        }
        return null;
    }

    #endregion

    #region Person

        /// <summary>
        /// Refills the list with every person, sorted by full name; Address is read as a non-null
        /// string, while ContactId may be null.
        /// </summary>
        public void LoadPersonList(IList<PersonModel> list)
        {
            list.Clear();
            
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT ps.PersonId,\n" +
                    "       ps.FullName,\n" +
                    "       ps.Address,\n" +
                    "       ps.ContactId FROM Person ps\n" +
                    "ORDER BY ps.FullName");
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PersonModel item = new PersonModel
                            (
                                reader.GetString(0),
                                reader.GetString(1),
                                reader.GetString(2),
                                readIntNull(reader, 3),
                                false
                            );

                        list.Add(item);
                    }
                }
            }
        }
    
        /// <summary>
        /// Insert-or-update for a person, returning the same object.
        /// </summary>
        public PersonModel UpdatePerson(PersonModel item)
        {
            if (item.HasAny(db))
                item.Update(db);
            else
                item.Insert(db);
            
            return item;
        }

        /// <summary>
        /// Deletes the person's delivery rows before the person, so no delivery stays tied to a
        /// removed id.
        /// </summary>
        public void RemovePerson(PersonModel item)
        {
            RemoveAllDelivery(item.PersonId);
            item.Remove(db);
        }
    
        #endregion

        #region Delivery

        /// <summary>
        /// Refills the list with the person's deliveries whose issue date falls in the given year,
        /// in issue order. The year is formatted into the text and compared with strftime('%Y'),
        /// the four-digit year of IssueNumber.
        /// </summary>
        public void GetDelivery(string personId, int year, IList<DeliveryModel> list)
        {
            list.Clear();
            
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                "SELECT dv.Magazine,\n" +
                "       dv.IssueNumber\n" +
                "  FROM Delivery dv\n" +
                " WHERE dv.PersonId = @personId\n" +
                "   AND strftime('%Y', dv.IssueNumber) = \"{0}\"\n" +
                " ORDER BY dv.IssueNumber", year);
                
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@personId", personId);
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DeliveryModel item = new DeliveryModel
                            {
                                Magazine = (MagazineType)reader.GetInt16(0),
                                IssueNumber = reader.GetDateTime(1)
                            };

                        list.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Finds one delivery by person, magazine and issue date. The magazine enum is written into
        /// the SQL as its integer value and the date through SQLiteHelper; returns null when not
        /// found.
        /// </summary>
        private DeliveryModel GetDelivery(string personId, MagazineType magazine, DateTime issueNumber)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT dv.Timestamp\n" +
                    "  FROM Delivery dv\n" +
                    " WHERE dv.PersonId = @personId\n" +
                    "   AND dv.Magazine = {0}\n" +
                    "   AND dv.IssueNumber = {1}", 
                    (int)magazine, SQLiteHelper.ToSQLite(issueNumber));

                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@personId", personId);
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DeliveryModel item = new DeliveryModel
                        {
                            PersonId = personId,
                            IssueNumber = issueNumber,
                            Magazine = magazine,
                            Timestamp = reader.GetInt64(0)
                        };
                        return item;
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Sets or clears one magazine issue for a person. The issue date is reduced to the first
        /// of its month at midnight, so lookups match the rows this method writes. Any existing row
        /// is removed, and a new one is inserted only when check is true: check false deletes, and
        /// check true replaces the row with a fresh one.
        /// </summary>
        public void UpdateDelivery(string personId, MagazineType magazine, DateTime issueNumber, bool check)
        {
            issueNumber = issueNumber.AddDays(-(issueNumber.Day - 1));
            issueNumber = issueNumber.Date;
            
            DeliveryModel item = GetDelivery(personId, magazine, issueNumber);
            if (item != null)
                item.Remove(db);
            
            item = new DeliveryModel(personId, magazine, issueNumber);
            if (check)
                item.Insert(db);
        }

        /// <summary>
        /// Plain insert-or-update for a delivery model, without the month adjustment done above.
        /// </summary>
        public void UpdateDelivery(DeliveryModel item)
        {
            if (item.HasAny(db))
                item.Update(db);
            else
                item.Insert(db);
        }

        /// <summary>
        /// Removes all deliveries of one person in a single call; RemovePerson runs it before
        /// deleting the person.
        /// </summary>
        public void RemoveAllDelivery(string personId)
        {
            DeliveryModel.RemoveAll(db, personId);
        }

        #endregion

        #region Location

        /// <summary>
        /// Refills the list with all saved locations in whatever order SQLite returns them, since
        /// there is no ORDER BY.
        /// </summary>
        public void LoadLocationList(IList<LocationModel> list)
        {
            list.Clear();
            
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT lc.LocationId,\n" +
                    "       lc.LocationName,\n" +
                    "       lc.Timestamp  FROM Location lc");
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        LocationModel item = new LocationModel
							            {
							                LocationId = reader.GetString(0),
							                LocationName = reader.GetString(1),
							                Timestamp = reader.GetInt64(2)
							            };

                        list.Add(item);
                    }
                }
            }
        }
        
        public LocationModel UpdateLocation(LocationModel item)
        {
            if (item.HasAny(db))
                item.Update(db);
            else
                item.Insert(db);
            
            return item;
        }

        public void RemoveLocation(LocationModel item)
        {
            item.Remove(db);
        }

        #endregion

        #region Setting

        /// <summary>
        /// Refills the list with all settings in id order; HasCheckBox comes back as a bool and a
        /// null Value as an empty string.
        /// </summary>
        public void LoadSettings(IList<SettingModel> list)
        {
            list.Clear();

            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                "SELECT st.SettingId,\n" +
                "       st.HasCheckBox,\n" +
                "       st.Value\n" +
                " FROM xSetting st\n" +
                "ORDER BY st.SettingId");

                cmd.CommandType = CommandType.Text;

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SettingModel item = new SettingModel
                            (
                               reader.GetInt32(0),
                               reader.GetBoolean(1),
                               readString(reader, 2)
                            );

                        list.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one setting by numeric id, or null when it is absent; the int id is formatted
        /// straight into the SQL.
        /// </summary>
        public SettingModel GetSetting(int SettingId)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT st.SettingId,\n" +
                    "       st.HasCheckBox,\n" +
                    "       st.Value\n" +
                    " FROM xSetting st\n" +
                    " WHERE st.SettingId = {0}", SettingId);

                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        SettingModel item = new SettingModel
							            (
							               reader.GetInt32(0),
							               reader.GetBoolean(1),
							               readString(reader, 2)
							            );

                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Writes both Value, bound as the model's string form, and HasCheckBox for the setting's
        /// id. A missing id updates no row, and the call still returns the item.
        /// </summary>
        public SettingModel UpdateSetting(SettingModel item)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "UPDATE\n" +
                    "  xSetting\n" +
                    "SET\n" +
                    "  Value = @value,\n" +
                    "  HasCheckBox = {0}\n" +
                    "WHERE\n" +
                    "  SettingId = {1}", SQLiteHelper.ToSQLite(item.HasCheckBox), item.SettingId);
                
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@value", item.AsString);
                cmd.ExecuteNonQuery();
            }

            return item;
        }

        /// <summary>
        /// Writes only the Value of a setting from a nullable int; DeleteAllData passes null for
        /// the settings it resets to empty.
        /// </summary>
        public void UpdateSetting(int SettingId, int? value)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "UPDATE\n" +
                    "  xSetting\n" +
                    "SET\n" +
                    "  Value = {0}\n" +
                    "WHERE\n" +
                    "  SettingId = {1}", SQLiteHelper.ToSQLite(value), SettingId);

                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region AppStorage

        /// <summary>
        /// Decides once whether to offer the rating prompt. It needs the stored flag to be absent
        /// or 0, more than 2 events, more than 1 service, a recorded first-run date, and at least
        /// 45 days since that date. A first run 45 days ago qualifies and one 44 days ago does not.
        /// </summary>
        public bool NeedToRating()
        {
            int? value = GetStorageValue(DbHelper.STORAGE_ID_NOTIFICATION_FOR_RATING);
            if (value == null || value == 0)
            {
                DateTime? dt = GetFirstRunTime();
                if (this.GetEventCount() > 2 && this.GetServiceCount() > 1 && dt != null)
                {
                    if (dt.Value.AddDays(45) <= DateTime.Today)
                    {
                        // The flag is set through the session's helper before returning true, so
                        // the prompt is not offered a second time.
                        Session.Instance.SQL.UpdateRating();
                        return true;
                    }
                }
            }
            return false;
        }

        public void UpdateRating()
        {
            UpdateStorage(DbHelper.STORAGE_ID_NOTIFICATION_FOR_RATING, 1);
        }

        /// <summary>
        /// Returns the value of the first Storage row with this key, or null when there is none.
        /// </summary>
        public int? GetStorageValue(int storageId)
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT sg.Value\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}\n", storageId);

                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader.GetInt32(0);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Upserts a Storage value: it counts the rows with the key, inserts when there are none,
        /// and otherwise updates them. Either way Date is set to SQLite's DATE('now'), which is the
        /// current UTC date.
        /// </summary>
        public void UpdateStorage(int storageId, int value)
        {
            int itemCount = 0;
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT COUNT(*)\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}\n", storageId);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        itemCount = reader.GetInt32(0);
                    }
                }
            }

            if (itemCount == 0)
            {
                using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
                {
                    cmd.CommandText = string.Format(
                        "INSERT INTO Storage\n" +
                        "    (StorageId, Date, Value)\n" +
                        "VALUES\n" +
                        "    ({0}, DATE('now'), @value)", storageId);
                    // The value is bound as a parameter, while the integer key is formatted into
                    // the text.
                    cmd.Parameters.AddWithValue("@value", value);
                    cmd.ExecuteNonQuery();

                }
            }
            else
            {
                using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
                {
                    cmd.CommandText = string.Format(
                        "UPDATE\n" +
                        "  Storage\n" +
                        "SET\n" +
                        "  Value = @value,\n" +
                        "  Date = DATE('now')\n" +
                        "WHERE StorageId = {0}", storageId);
                    cmd.Parameters.AddWithValue("@value", value);
                    cmd.ExecuteNonQuery();

                }
            }
        }

        //
        // Db revision 
        //

        public int GetDbRevision()
        {
            // Reads the schema revision from Storage; a file without the row reads as 0, which
            // DoMigration treats as having nothing to upgrade.
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT sg.Value\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}", DbHelper.STORAGE_ID_REVISION);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader.GetInt32(0);
                    }
                }
            }
            
            return 0;
        }

        /// <summary>
        /// Stores the revision through the general Storage upsert, so it takes part in any open
        /// transaction on the shared connection.
        /// </summary>
        public void UpdateDbRevision(int newRevision)
        {
            UpdateStorage(DbHelper.STORAGE_ID_REVISION, newRevision);
        }

        //
        // Magazine
        //

        public int GetMagazinesAll()
        {
            // Total number of delivery rows across all people and years.
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT COUNT(*)\n" +
                    "  FROM Delivery dv");
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader.GetInt32(0);
                    }
                }
            }

            return 0;
        }

        public int GetMagazinesToday()
        {
            // Returns the stored magazine count only when its date is today's local date.
            // Otherwise it returns -1, so callers can tell that nothing is stored for today from a
            // stored count of 0.
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT sg.Value\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}\n" +
                    "   AND sg.Date = DATE('now','localtime')", DbHelper.STORAGE_ID_MAGAZINES);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader.GetInt32(0);
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Records the magazine count for today. It inserts a row dated today when none for today
        /// exists; otherwise it overwrites the value of the rows with this key.
        /// </summary>
        public void UpdateMagazinesToday(int magazinesCount)
        {
            int itemCount = 0;
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT COUNT(*)\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}\n" +
                    "   AND sg.Date = DATE('now','localtime')", DbHelper.STORAGE_ID_MAGAZINES);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        itemCount = reader.GetInt32(0);
                    }
                }
            }
            
            if (itemCount == 0)
            {
                using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
                {
                    cmd.CommandText = string.Format(
                        "INSERT INTO Storage\n" +
                        "    (StorageId, Date, Value)\n" +
                        "VALUES\n" +
                        "    ({0}, DATE('now','localtime'), {1})", DbHelper.STORAGE_ID_MAGAZINES, magazinesCount);
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();
                    
                }
            }
            else
            {
                using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
                {
                    cmd.CommandText = string.Format(
                        "UPDATE\n" +
                        "  Storage\n" +
                        "SET\n" +
                        "  Value = {0}\n" +
                        "WHERE StorageId = {1}", magazinesCount, DbHelper.STORAGE_ID_MAGAZINES);
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();
                }
            }

        }

        /// <summary>
        /// Stores the current total of deliveries as today's magazine count.
        /// </summary>
        public void ResetMagazinesCount()
        {
            int magazinesCount = GetMagazinesAll();
            UpdateMagazinesToday(magazinesCount);
        }

        #endregion

        #region FirstRun

        /// <summary>
        /// Returns true only on the first call against a database without a first-run marker, and
        /// writes that marker with today's local date in the same call, so later calls return
        /// false. GetFirstRunTime reads that date.
        /// </summary>
        public bool IsFirstRun()
        {
            bool isFirstRun = false;
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT COUNT(*)\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}", DbHelper.STORAGE_ID_FIRSTRUN);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        isFirstRun = reader.GetInt32(0) == 0;
                    }
                }
            }

            if (isFirstRun)
            {
                using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
                {
                    cmd.CommandText = string.Format(
                        "INSERT INTO Storage\n" +
                        "    (StorageId, Date, Value)\n" +
                        "VALUES\n" +
                        "    ({0}, DATE('now','localtime'), {1})", DbHelper.STORAGE_ID_FIRSTRUN, 1);
                    cmd.CommandType = CommandType.Text;
                    cmd.ExecuteNonQuery();

                }
            }

            return isFirstRun;
        }

        /// <summary>
        /// Returns the local date stored by IsFirstRun, or null if IsFirstRun has never recorded
        /// one.
        /// </summary>
        public DateTime? GetFirstRunTime()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format(
                    "SELECT sg.Date\n" +
                    "  FROM Storage sg\n" +
                    " WHERE sg.StorageId = {0}", DbHelper.STORAGE_ID_FIRSTRUN);
                
                cmd.CommandType = CommandType.Text;
                
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return reader.GetDateTime(0);
                    }
                }
            }

            return null;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Empties the user data while keeping the settings rows and the schema revision. The
        /// listed settings are rewritten from the session's current configuration, and the
        /// recipient and remove-data settings are set to null.
        /// </summary>
        public void DeleteAllData()
        {
            UpdateSetting(SettingModel.TIME_INTERVAL, Session.Instance.ConfigTimePickerInterval);
            UpdateSetting(SettingModel.FIRST_WEEK_DAY, Convert.ToInt32(Session.ConfigIsAmericanCalendar));
            UpdateSetting(SettingModel.MOVING_MINUTES, Convert.ToInt32(Session.Instance.ConfigIsMoveMinutes));
            UpdateSetting(SettingModel.RECEPIENT_REPORTS, null);
            UpdateSetting(SettingModel.LUMINODIODE_INDEX, Session.Instance.ConfigLuminodiodeIndex);
            UpdateSetting(SettingModel.VIBRETE_INDEX, Session.Instance.ConfigVibrateIndex);
            UpdateSetting(SettingModel.SCREEN_ORIENTATION_INDEX, Session.Instance.ConfigScreenOrientationIndex);
            UpdateSetting(SettingModel.REMOVE_DATA, null);
            
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                // Removes every Storage row except the revision, so the first-run, rating and
                // magazine records start over while the migration steps are not run again.
                cmd.CommandText = string.Format( "DELETE FROM Storage WHERE StorageId <> {0}", STORAGE_ID_REVISION);
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }

            // Rows that refer to others are deleted first: per-day states and recurrence rules
            // before Event, deliveries before Person, and moves and items before Service, matching
            // the ServiceItem foreign key declared in the migration.
            DeleteAllEventState();
            DeleteAllEveryMonth();
            DeleteAllEveryWeek();
            DeleteAllEveryDay();
            DeleteAllEventOnce();
            DeleteAllEvent();
            DeleteAllLocation();

            DeleteAllDelivery();
            DeleteAllPerson();

            DeleteAllServiceMoving();
            DeleteAllServiceItem();
            DeleteAllService();
        }

        /// <summary>
        /// Each DeleteAll method empties one table with no condition; the order in which
        /// DeleteAllData calls them is what keeps references between tables consistent.
        /// </summary>
        public void DeleteAllEventState()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM EventState" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllLocation()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM Location" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllEveryMonth()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM EveryMonth" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllEveryWeek()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM EveryWeek" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllEveryDay()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM EveryDay" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllEventOnce()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM EventOnce" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllEvent()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM Event" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllDelivery()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM Delivery" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllPerson()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM Person" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllServiceMoving()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM ServiceMoving" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllService()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM Service" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteAllServiceItem()
        {
            using (SqliteCommand cmd = DbHelper.Db.CreateCommand())
            {
                cmd.CommandText = string.Format( "DELETE FROM ServiceItem" );
                cmd.CommandType = CommandType.Text;
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region ReadFrom SqlReader

        /// <summary>
        /// Reader helpers: each returns a fallback for a SQL NULL instead of calling the typed
        /// getter on it; here the fallback is 0.
        /// </summary>
        private float readFloat(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return 0;
            return reader.GetFloat(column);
        }

        /// <summary>
        /// NULL becomes 0, as happens for sums over no rows.
        /// </summary>
        private int readInt(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return 0;
            return reader.GetInt32(column);
        }

        /// <summary>
        /// Keeps NULL as null, for columns where absence differs from 0, such as ContactId.
        /// </summary>
        private int? readIntNull(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return null;
            return reader.GetInt32(column);
        }

        /// <summary>
        /// NULL dates stay null, as for an open FinishDate or an unset Completed.
        /// </summary>
        private DateTime? readDateTimeNull(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return null;
            return reader.GetDateTime(column);
        }

        /// <summary>
        /// NULL becomes 0; used for the moved-minute sums, which are null when no moves exist.
        /// </summary>
        private short readShort(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return 0;
            return reader.GetInt16(column);
        }

        /// <summary>
        /// Nullable short, used for the monthly rule's Day and WeekDay columns.
        /// </summary>
        private short? readShortNull(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return null;
            return reader.GetInt16(column);
        }

        /// <summary>
        /// NULL becomes an empty string, so models never receive null text from the columns read
        /// through this helper.
        /// </summary>
        private string readString(SqliteDataReader reader, int column)
        {
            if (reader.IsDBNull(column))
                return string.Empty;
            return reader.GetString(column);
        }

        #endregion

        #endregion

    }
}
