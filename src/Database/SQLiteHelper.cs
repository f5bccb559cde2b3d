/*
 * Extension methods that turn DateTime, nullable DateTime, bool, nullable int and nullable short
 * values into text or numbers for SQLite SQL, with a missing value written as the bare word null.
 * Dates become DATE("...") or DATETIME("...") calls, built with fixed formats and the invariant
 * culture so the text does not depend on the device's locale.
 */
using System;
using System.Globalization;

namespace Org.Fenvivel.JwPlanner
{
    internal static class SQLiteHelper
    {
        /// <summary>
        /// The date-only format keeps just year, month and day, which is what SQLite's DATE
        /// function reads; the second format adds time down to whole seconds.
        /// </summary>
        const string SQLITE_DATE_FORMAT = "yyyy-MM-dd";
        const string SQLITE_DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        #region DateTime
        /// <summary>
        /// With useTime false the time of day is dropped through dt.Date; with useTime true the
        /// DATETIME form is used and any fractional seconds are lost.
        /// </summary>
        public static string ToSQLite(this DateTime dt, bool useTime = false)
        {
            if (useTime)
                return string.Format("DATETIME(\"{0}\")", dt.ToString(SQLITE_DATE_TIME_FORMAT, CultureInfo.InvariantCulture));
            return string.Format("DATE(\"{0}\")", dt.Date.ToString(SQLITE_DATE_FORMAT, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// param is inserted unquoted as the second argument of DATE or DATETIME, so the caller
        /// must pass it already written as a quoted SQLite modifier.
        /// </summary>
        public static string ToSQLite(this DateTime dt, string param, bool useTime = false)
        {
            if (useTime)
                return string.Format("DATETIME(\"{0}\", {1})", dt.ToString(SQLITE_DATE_TIME_FORMAT, CultureInfo.InvariantCulture), param);
            return string.Format("DATE(\"{0}\", {1})", dt.Date.ToString(SQLITE_DATE_FORMAT, CultureInfo.InvariantCulture), param);
        }

        /// <summary>
        /// A null value yields the bare word null with no function around it, so it can stand
        /// directly in an SQL statement.
        /// </summary>
        public static string ToSQLite(this DateTime? dt, bool useTime = false)
        {
            if (useTime)
                return dt.HasValue ? string.Format("DATETIME(\"{0}\")", dt.Value.ToString(SQLITE_DATE_TIME_FORMAT, CultureInfo.InvariantCulture)) : "null";
            else
                return dt.HasValue ? string.Format("DATE(\"{0}\")", dt.Value.Date.ToString(SQLITE_DATE_FORMAT, CultureInfo.InvariantCulture)) : "null";
        }
        #endregion

        #region bool
        /// <summary>
        /// Returns an int rather than a string: 1 for true, 0 for false.
        /// </summary>
        public static int ToSQLite(this bool value) => value ? 1 : 0;
        #endregion

        #region Nullable types
        /// <summary>
        /// A null value gives the text null; otherwise the number's own ToString text.
        /// </summary>
        public static string ToSQLite(this int? val)
        {
            if (!val.HasValue || val.HasValue == false)
                return "null";
            else
                return string.Format("{0}", val.Value.ToString());
        }

        public static string ToSQLite(this short? val)
        {
            if (!val.HasValue || val.HasValue == false)
                return "null";
            else
                return string.Format("{0}", val.Value.ToString());
        }

        #endregion
    }
}
