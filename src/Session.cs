/*
 * Holds app-wide state behind one lazily built instance: the DbHelper, the settings read from the
 * database into properties, and values kept in the private preferences file (backup count,
 * automatic backup flag, language index). The constructor applies the saved locale, opens the
 * database, loads the settings and resets the magazine count when today's value is negative;
 * LoadConfig must run again whenever the database file is replaced. Culture helpers turn the
 * current culture's day and month names into the arrays the calendar uses, and
 * CalendarWeekDaysNames is rebuilt whenever the culture or the first-day setting changes.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Provider;
using Android.Views.Animations;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Application session: the database, the configuration, the locale and the preferences.
    /// Works with the application context only, so receivers can use it too.
    /// </summary>
    public class Session
    {
        #region Members

        public const string DatabaseName = "jwplanner.db";
        private const string PREFERENCES_NAME = "jwplanner";
        private const string PREF_BACKUP_AMOUNT = "backup_amount";
        private const string PREF_AUTOMATICALLY_BACKUP = "automatically_backup";

        private static Session instance;
        private readonly DbHelper sql;

        #endregion

        #region Singleton

        public static Session Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Session();
                }
                return instance;
            }
        }

        private Session()
        {
            // ApplyLocale also rebuilds the week-day names, still with the previous static
            // first-day flag; LoadConfig below rebuilds them again with the stored one.
            ApplyLocale(Locale_code_idx);
            sql = new DbHelper(DatabaseName);
            LoadConfig();

            // A negative count for today is reset; NewMagazines also reads a negative value as
            // zero.
            if (sql.GetMagazinesToday() < 0)
            {
                sql.ResetMagazinesCount();
            }
        }

        #endregion

        #region Database

        public DbHelper SQL { get { return sql; } }

        public void DeleteAllData()
        {
            sql.DeleteAllData();
        }

        public int NewMagazines
        {
            get
            {
                int today = sql.GetMagazinesToday();
                // Example: 10 in all and 4 today gives 6; a negative today gives 0 without reading
                // the total.
                return today < 0 ? 0 : sql.GetMagazinesAll() - today;
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Reads the configuration from the database: at a start, and after the database is restored from a backup.
        /// </summary>
        public void LoadConfig()
        {
            // True starts the week on Sunday: UpdateCalendarWeekDaysNames then begins at index 0.
            ConfigIsAmericanCalendar = sql.GetSetting(SettingModel.FIRST_WEEK_DAY).AsBool;
            ConfigTimePickerInterval = sql.GetSetting(SettingModel.TIME_INTERVAL).AsInt;
            ConfigIsMoveMinutes = sql.GetSetting(SettingModel.MOVING_MINUTES).AsBool;
            ConfigLuminodiodeIndex = sql.GetSetting(SettingModel.LUMINODIODE_INDEX).AsInt;
            ConfigVibrateIndex = sql.GetSetting(SettingModel.VIBRETE_INDEX).AsInt;
            ConfigRingtone = sql.GetSetting(SettingModel.RINGTONE).AsString;
            ConfigScreenOrientationIndex = sql.GetSetting(SettingModel.SCREEN_ORIENTATION_INDEX).AsInt;
            UpdateCalendarWeekDaysNames();
        }

        /// <summary>
        /// Static, unlike its neighbours, so the static week-name builder can read it; LoadConfig
        /// sets it.
        /// </summary>
        public static bool ConfigIsAmericanCalendar { get; set; }
        public bool ConfigIsMoveMinutes { get; set; }
        public int ConfigTimePickerInterval { get; set; }
        public int ConfigLuminodiodeIndex { get; private set; }
        public int ConfigVibrateIndex { get; private set; }
        public string ConfigRingtone { get; set; }
        public int ConfigScreenOrientationIndex { get; set; }

        public ScreenOrientation ConfigScreenOrientation
        {
            get
            {
                // Index 1 locks portrait and 2 landscape; 0 and any other value leave the choice
                // to the system.
                switch (ConfigScreenOrientationIndex)
                {
                    case 1:
                        return ScreenOrientation.Portrait;
                    case 2:
                        return ScreenOrientation.Landscape;
                    default:
                        return ScreenOrientation.Unspecified;
                }
            }
        }

        /// <summary>
        /// Read from the database on every get; LoadConfig does not cache it.
        /// </summary>
        public FeedbackModel ConfigFeedBack { get { return sql.GetSetting(SettingModel.FEEDBACK).AsFeedback; } }

        public int ConfigShortAnimTime { get { return 200; } }
        public int ConfigLongAnimTime { get { return 500; } }

        public DecelerateInterpolator DecelerateInterpolator { get; } = new DecelerateInterpolator();
        public AccelerateInterpolator AccelerateInterpolator { get; } = new AccelerateInterpolator();
        public LinearInterpolator LinearInterpolator { get; } = new LinearInterpolator();

        public static int BackupAmount
        {
            // Defaults to "3" when unset; a stored value that is not a whole number makes
            // Convert.ToInt32 throw. GoogleDriveApi keeps this many newest copies.
            get { return Convert.ToInt32(GetStringFromPreferences(PREF_BACKUP_AMOUNT, "3")); }
            set { SetStringToPreferences(PREF_BACKUP_AMOUNT, value.ToString()); }
        }

        public static bool IsAutomaticallyBackup
        {
            // Stored as "1" or "0"; any other stored text reads as false.
            get { return GetStringFromPreferences(PREF_AUTOMATICALLY_BACKUP, "0") == "1"; }
            set { SetStringToPreferences(PREF_AUTOMATICALLY_BACKUP, value ? "1" : "0"); }
        }

        #endregion

        #region Device

        public bool Is24HourFormat { get { return Android.Text.Format.DateFormat.Is24HourFormat(Application.Context); } }

        /// <summary>
        /// "tt" is the culture's AM/PM designator, so under en-US 14:05 shows as 2:05 PM.
        /// </summary>
        public string TimeFormat { get { return Is24HourFormat ? "HH:mm" : "h:mm tt"; } }

        public static string DateFormat { get { return CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern; } }

        public bool HasContactsBook
        {
            get { return Application.Context.CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Permission.Granted; }
        }

        public bool IsMobileDevice
        {
            // Compares the shorter side in dp with 600: 1080 px at density 3.0 is 360 dp and
            // counts as mobile; 1600 px at 2.0 is 800 dp and does not.
            get { return Math.Min(Application.Context.DisplayWidth(), Application.Context.DisplayHeight()) / Application.Context.Resources.DisplayMetrics.Density < 600; }
        }

        /// <summary>
        /// The name of the device owner (the publisher), signed under the report.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Without the READ_CONTACTS permission no query is made.
                if (!HasContactsBook)
                    return string.Empty;
                using (var cursor = Application.Context.ContentResolver.Query(ContactsContract.Profile.ContentUri, new string[] { ContactsContract.Contacts.InterfaceConsts.DisplayName }, null, null, null))
                {
                    // A null cursor, an empty profile or a null name all give an empty string.
                    return cursor != null && cursor.MoveToFirst() ? cursor.GetString(0) ?? string.Empty : string.Empty;
                }
            }
        }

        #endregion

        #region Locale

        public static int Locale_code_idx
        {
            // The index selects from setting_lang_code_array and setting_lang_title_array, so it
            // must lie within both; 0 is the default.
            get { return Convert.ToInt32(GetStringFromPreferences(SettingModel.PERF_LOCAL_IDX, "0")); }
        }

        public static string[] Setting_lang_title_array
        {
            get { return Application.Context.Resources.GetStringArray(Resource.Array.setting_lang_title_array); }
        }

        public static string LocalName { get { return Setting_lang_title_array[Locale_code_idx]; } }

        public static void LoadLocale(int index, Activity activity)
        {
            // The index is saved before it is applied, so the next session constructor applies the
            // same language.
            SetStringToPreferences(SettingModel.PERF_LOCAL_IDX, index.ToString());
            ApplyLocale(index);
        }

        private static void ApplyLocale(int index)
        {
            string code = Application.Context.Resources.GetStringArray(Resource.Array.setting_lang_code_array)[index];
            Java.Util.Locale.Default = new Java.Util.Locale(code);
            // Both the Java default locale and the .NET culture change, for this thread and as the
            // default for threads that set none of their own.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo(code);
            UpdateCalendarWeekDaysNames();
        }

        #endregion

        #region Names

        /// <summary>
        /// Index is (int)DayOfWeek: 0 = Sunday.
        /// </summary>
        public static string[] ShortWeekDaysNames { get { return CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames; } }

        /// <summary>
        /// 1-based as Java's DateFormatSymbols.GetWeekdays(): 1 = Sunday.
        /// </summary>
        public static string[] FullWeekDaysNames { get { return new string[] { string.Empty }.Concat(CultureInfo.CurrentCulture.DateTimeFormat.DayNames).ToArray(); } }

        /// <summary>
        /// The week days in the calendar's order: from Sunday or from Monday.
        /// </summary>
        public static string[] CalendarWeekDaysNames { get; private set; }

        public static void UpdateCalendarWeekDaysNames()
        {
            int first = ConfigIsAmericanCalendar ? 0 : 1;
            // Example: Monday first gives indexes 1 to 7, and 7 % 7 = 0 puts Sunday last; Sunday
            // first gives 0 to 6.
            CalendarWeekDaysNames = Enumerable.Range(first, 7).Select(i => ShortWeekDaysNames[i % 7]).ToArray();
        }

        /// <summary>
        /// .NET month-name arrays have a 13th entry, empty for 12-month calendars; Take(12) drops
        /// it.
        /// </summary>
        public static string[] MonthGenitiveNames { get { return CultureInfo.CurrentCulture.DateTimeFormat.MonthGenitiveNames.Take(12).ToArray(); } }

        public static string[] ShortMonthNames { get { return CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames.Take(12).ToArray(); } }

        /// <summary>
        /// Month name by Java's month: 0 = January.
        /// </summary>
        public static string GetMonthName(int month)
        {
            // Index 0 is January; 12 gives the empty 13th name, which ToCapitalize returns as it
            // is.
            return ToCapitalize(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames[month]);
        }

        public static string ToCapitalize(string value)
        {
            // Only the first character is upper-cased, by the current culture; null and empty
            // strings come back unchanged.
            return string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);
        }

        #endregion

        #region Helpers

        public static long ToMilliseconds(DateTime dt)
        {
            // A Local or Unspecified value is read with the local offset, a Utc one with zero
            // offset, before the Unix milliseconds are taken.
            return new DateTimeOffset(dt).ToUnixTimeMilliseconds();
        }

        public static string GetStringFromPreferences(string key, string defValue)
        {
            using (var preferences = Application.Context.GetSharedPreferences(PREFERENCES_NAME, FileCreationMode.Private))
            {
                return preferences.GetString(key, defValue);
            }
        }

        public static void SetStringToPreferences(string key, string value)
        {
            using (var preferences = Application.Context.GetSharedPreferences(PREFERENCES_NAME, FileCreationMode.Private))
            using (var editor = preferences.Edit())
            {
                editor.PutString(key, value);
                // Commit writes to disk before returning, unlike Apply.
                editor.Commit();
            }
        }

        #endregion
    }

    public static class StringExtensions
    {
        public static string ToCapitalize(this string value)
        {
            return Session.ToCapitalize(value);
        }
    }
}
