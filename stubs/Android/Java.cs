// Stand-in for the Android platform (Mono.Android): Java.Lang, Java.Util, Java.Text over plain .NET.
using System;
using System.Globalization;
using System.Threading;

namespace Java.Lang
{
    public interface ICharSequence : IDisposable
    {
    }

    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }

    public class Object : Android.Runtime.IJavaObject, IDisposable
    {
        static long next = 0x1000;
        /// <summary>
        /// Handle comes from a process-wide counter starting above 0x1000, not from a JNI reference
        /// as in Mono.Android, and only marks the object live until Dispose zeroes it.
        /// </summary>
        nint handle = (nint)Interlocked.Increment(ref next);

        public nint Handle => handle;
        public Class Class => new Class(GetType());

        public void Dispose()
        {
            Dispose(true);
            handle = 0;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        internal void Revive()
        {
            if (handle == 0)
            {
                handle = (nint)Interlocked.Increment(ref next);
            }
        }

        /// <summary>
        /// Gives the .NET type's full name, whereas Java's toString appends an @ and the
        /// hexadecimal hash code.
        /// </summary>
        public override string ToString() => GetType().FullName;

        internal virtual object Value => this;

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);
        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => Convert.ToInt32(value.Value);
        public static explicit operator long(Object value) => Convert.ToInt64(value.Value);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value.Value);
        public static explicit operator double(Object value) => Convert.ToDouble(value.Value);
        public static explicit operator float(Object value) => Convert.ToSingle(value.Value);
    }

    public sealed class Class : Object
    {
        public Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
        public string Name => Type.FullName;
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;

        public Runnable(Action action)
        {
            this.action = action;
        }

        public virtual void Run() => action?.Invoke();
    }

    public abstract class Number : Object
    {
        public virtual int IntValue() => Convert.ToInt32(Value);
        public override bool Equals(object obj) => obj is Object o && Value.Equals(o.Value) || Value.Equals(obj);
        public override int GetHashCode() => Value.GetHashCode();
        /// <summary>
        /// Uses .NET invariant formatting, so a Double of 1.0 prints as "1" here, whereas Java
        /// prints "1.0".
        /// </summary>
        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public sealed class Integer : Number
    {
        readonly int value;

        public Integer(int value)
        {
            this.value = value;
        }

        internal override object Value => value;
        public static explicit operator int(Integer value) => value.value;
        public static implicit operator Integer(int value) => new Integer(value);
    }

    public sealed class Long : Number
    {
        readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        internal override object Value => value;
    }

    public sealed class Double : Number
    {
        readonly double value;

        public Double(double value)
        {
            this.value = value;
        }

        internal override object Value => value;
    }

    public sealed class Float : Number
    {
        readonly float value;

        public Float(float value)
        {
            this.value = value;
        }

        internal override object Value => value;
    }

    public sealed class Boolean : Object
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue() => value;
        internal override object Value => value;
        public override bool Equals(object obj) => obj is Boolean b ? b.value == value : obj is bool v && v == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value ? "true" : "false";
        public static explicit operator bool(Boolean value) => value.value;
        public static implicit operator Boolean(bool value) => new Boolean(value);
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? string.Empty;
        }

        public int Length() => value.Length;
        /// <summary>
        /// Upper-cases with the invariant culture, whereas Java's toUpperCase() uses the default
        /// locale.
        /// </summary>
        public string ToUpperCase() => value.ToUpperInvariant();
        internal override object Value => value;
        public override bool Equals(object obj) => obj is String s ? s.value == value : obj is string v && v == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }

    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    public enum CalendarField
    {
        Era = 0, Year = 1, Month = 2, WeekOfYear = 3, WeekOfMonth = 4, Date = 5, DayOfMonth = 5, DayOfYear = 6,
        DayOfWeek = 7, DayOfWeekInMonth = 8, AmPm = 9, Hour = 10, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14
    }

    public class Date : Java.Lang.Object
    {
        public Date()
        {
            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public Date(long time)
        {
            Time = time;
        }

        public long Time { get; set; }
        internal DateTime Local => TimeZone.Default.FromUtc(Time);
        /// <summary>
        /// Omits the time zone that Java's Date.toString prints between the time and the year.
        /// </summary>
        public override string ToString() => Local.ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Date d && d.Time == Time;
        public override int GetHashCode() => Time.GetHashCode();
    }

    public class TimeZone : Java.Lang.Object
    {
        readonly TimeZoneInfo info;

        TimeZone(TimeZoneInfo info)
        {
            this.info = info;
        }

        public static TimeZone Default { get; set; } = new TimeZone(TimeZoneInfo.Local);
        public string ID => info.Id;

        public static TimeZone GetTimeZone(string id)
        {
            if (id == "UTC" || id == "GMT")
            {
                return new TimeZone(TimeZoneInfo.Utc);
            }
            try
            {
                return new TimeZone(TimeZoneInfo.FindSystemTimeZoneById(id));
            }
            catch (System.Exception)
            {
                return new TimeZone(TimeZoneInfo.Utc);
            }
        }

        internal DateTime FromUtc(long ms) => TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime, info);

        internal long ToUtc(DateTime local)
        {
            DateTime utc = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), info);
            return new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }
    }

    public class Calendar : Java.Lang.Object
    {
        public const int January = 0, February = 1, March = 2, April = 3, May = 4, June = 5, July = 6, August = 7,
            September = 8, October = 9, November = 10, December = 11;
        public const int Sunday = 1, Monday = 2, Tuesday = 3, Wednesday = 4, Thursday = 5, Friday = 6, Saturday = 7;

        DateTime local;
        readonly TimeZone zone = TimeZone.Default;

        protected Calendar()
        {
            local = zone.FromUtc(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            // Sunday for any English locale, so en_GB starts weeks on Sunday here but on Monday in
            // Java.
            FirstDayOfWeek = Locale.Default.Country == "US" || Locale.Default.Language == "en" ? Sunday : Monday;
        }

        public static Calendar Instance => new Calendar();
        public static Calendar GetInstance(Locale locale) => new Calendar();
        public int FirstDayOfWeek { get; set; }

        public Date Time
        {
            get => new Date(zone.ToUtc(local));
            set => local = zone.FromUtc(value.Time);
        }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Era: return 1;
                case CalendarField.Year: return local.Year;
                case CalendarField.Month: return local.Month - 1;
                case CalendarField.DayOfMonth: return local.Day;
                case CalendarField.DayOfYear: return local.DayOfYear;
                case CalendarField.DayOfWeek: return (int)local.DayOfWeek + 1;
                case CalendarField.DayOfWeekInMonth: return (local.Day - 1) / 7 + 1;
                case CalendarField.AmPm: return local.Hour < 12 ? 0 : 1;
                case CalendarField.Hour: return local.Hour % 12;
                case CalendarField.HourOfDay: return local.Hour;
                case CalendarField.Minute: return local.Minute;
                case CalendarField.Second: return local.Second;
                case CalendarField.Millisecond: return local.Millisecond;
                case CalendarField.WeekOfMonth:
                    {
                        int firstCol = ((int)new DateTime(local.Year, local.Month, 1).DayOfWeek + 1 - FirstDayOfWeek + 7) % 7;
                        return (local.Day - 1 + firstCol) / 7 + 1;
                    }
                case CalendarField.WeekOfYear:
                    {
                        // Counts weeks from January 1 only, so 31 December 2019 gives 53 here,
                        // whereas Java with US settings gives 1 for a week reaching into the next
                        // year.
                        int firstCol = ((int)new DateTime(local.Year, 1, 1).DayOfWeek + 1 - FirstDayOfWeek + 7) % 7;
                        return (local.DayOfYear - 1 + firstCol) / 7 + 1;
                    }
            }
            return 0;
        }

        public void Set(CalendarField field, int value)
        {
            // Goes through Add, so setting Month to 1 on 31 January gives the end of February,
            // whereas lenient Java rolls over into March.
            Add(field, value - Get(field));
        }

        public void Set(int year, int month, int day)
        {
            DateTime first = new DateTime(year, 1, 1, local.Hour, local.Minute, local.Second).AddMilliseconds(local.Millisecond);
            local = first.AddMonths(month).AddDays(day - 1);
        }

        public void Set(int year, int month, int day, int hourOfDay, int minute)
        {
            Set(year, month, day);
            local = local.Date.AddHours(hourOfDay).AddMinutes(minute).AddSeconds(local.Second).AddMilliseconds(local.Millisecond);
        }

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.Year: local = local.AddYears(amount); break;
                case CalendarField.Month: local = local.AddMonths(amount); break;
                case CalendarField.WeekOfMonth:
                case CalendarField.WeekOfYear: local = local.AddDays(7 * amount); break;
                case CalendarField.DayOfMonth:
                case CalendarField.DayOfYear:
                case CalendarField.DayOfWeek:
                case CalendarField.DayOfWeekInMonth: local = local.AddDays(amount); break;
                case CalendarField.AmPm: local = local.AddHours(12 * amount); break;
                case CalendarField.Hour:
                case CalendarField.HourOfDay: local = local.AddHours(amount); break;
                case CalendarField.Minute: local = local.AddMinutes(amount); break;
                case CalendarField.Second: local = local.AddSeconds(amount); break;
                case CalendarField.Millisecond: local = local.AddMilliseconds(amount); break;
            }
        }

        /// <summary>
        /// Only time-of-day fields are reset to zero; clearing any other field does nothing,
        /// whereas Java unsets it.
        /// </summary>
        public void Clear(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Hour:
                case CalendarField.HourOfDay: Set(CalendarField.HourOfDay, 0); break;
                case CalendarField.Minute:
                case CalendarField.Second:
                case CalendarField.Millisecond: Set(field, 0); break;
            }
        }

        public int GetActualMaximum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.DayOfMonth: return DateTime.DaysInMonth(local.Year, local.Month);
                case CalendarField.DayOfYear: return DateTime.IsLeapYear(local.Year) ? 366 : 365;
                case CalendarField.Month: return 11;
                case CalendarField.DayOfWeek: return 7;
                case CalendarField.HourOfDay: return 23;
                case CalendarField.Hour: return 11;
                case CalendarField.Minute:
                case CalendarField.Second: return 59;
                case CalendarField.Millisecond: return 999;
                case CalendarField.WeekOfMonth:
                    {
                        int firstCol = ((int)new DateTime(local.Year, local.Month, 1).DayOfWeek + 1 - FirstDayOfWeek + 7) % 7;
                        return (DateTime.DaysInMonth(local.Year, local.Month) - 1 + firstCol) / 7 + 1;
                    }
            }
            // Other fields give their current value, so AmPm gives 0 before noon, whereas Java
            // gives the largest possible value.
            return Get(field);
        }
    }

    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid guid;

        UUID(Guid guid)
        {
            this.guid = guid;
        }

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());
        public override string ToString() => guid.ToString("D");
    }

    public sealed class Locale : Java.Lang.Object
    {
        static Locale current;

        public Locale(string language) : this(language, string.Empty)
        {
        }

        public Locale(string language, string country)
        {
            // Splits on '_' or '-', so new Locale("en_US") has language "en" and country "US",
            // whereas Java keeps "en_us" as the language.
            string[] parts = (language ?? string.Empty).Split('_', '-');
            Language = parts[0].ToLowerInvariant();
            Country = (parts.Length > 1 && string.IsNullOrEmpty(country) ? parts[1] : country ?? string.Empty).ToUpperInvariant();
        }

        public static Locale Default
        {
            get => current ?? (current = FromCulture(CultureInfo.CurrentCulture));
            set => current = value;
        }

        public string Language { get; }
        public string Country { get; }

        internal CultureInfo Culture
        {
            get
            {
                if (Language.Length == 0)
                {
                    return CultureInfo.InvariantCulture;
                }
                try
                {
                    return CultureInfo.GetCultureInfo(Country.Length > 0 ? Language + "-" + Country : Language);
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        static Locale FromCulture(CultureInfo culture)
        {
            string name = culture.Name;
            return name.Length == 0 ? new Locale("en", "US") : new Locale(name);
        }

        public override string ToString() => Country.Length > 0 ? Language + "_" + Country : Language;
        public override bool Equals(object obj) => obj is Locale l && l.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
    }
}

namespace Java.Text
{
    using Java.Util;

    public sealed class DateFormatSymbols : Java.Lang.Object
    {
        readonly DateTimeFormatInfo info;

        public DateFormatSymbols() : this(Locale.Default)
        {
        }

        public DateFormatSymbols(Locale locale)
        {
            info = CultureOf(locale).DateTimeFormat;
        }

        public static DateFormatSymbols Instance => new DateFormatSymbols();
        public static DateFormatSymbols GetInstance(Locale locale) => new DateFormatSymbols(locale);

        static CultureInfo CultureOf(Locale locale)
        {
            CultureInfo culture = locale.Culture;
            return culture.Name.Length == 0 || locale.Language == "en" ? CultureInfo.GetCultureInfo("en-US") : culture;
        }

        public string[] GetWeekdays() => Prepend(info.DayNames);
        /// <summary>
        /// Twelve names, whereas Java's getMonths and getShortMonths return thirteen with an empty
        /// last entry.
        /// </summary>
        public string[] GetMonths() => Twelve(info.MonthNames);
        public string[] GetShortMonths() => Twelve(info.AbbreviatedMonthNames);

        static string[] Prepend(string[] days)
        {
            string[] result = new string[8];
            result[0] = string.Empty;
            System.Array.Copy(days, 0, result, 1, 7);
            return result;
        }

        static string[] Twelve(string[] months)
        {
            string[] result = new string[12];
            System.Array.Copy(months, result, 12);
            return result;
        }
    }

    public abstract class DateFormat : Java.Lang.Object
    {
        public Java.Util.TimeZone TimeZone { get; set; } = Java.Util.TimeZone.Default;
        public abstract string Format(Date date);
        public abstract Date Parse(string source);
    }

    public class SimpleDateFormat : DateFormat
    {
        readonly string pattern;
        readonly CultureInfo culture;

        public SimpleDateFormat(string pattern) : this(pattern, Locale.Default)
        {
        }

        public SimpleDateFormat(string pattern, Locale locale)
        {
            this.pattern = ToNet(pattern);
            culture = locale.Language == "en" || locale.Culture.Name.Length == 0 ? CultureInfo.GetCultureInfo("en-US") : locale.Culture;
        }

        static string ToNet(string java)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < java.Length; i++)
            {
                char c = java[i];
                if (c == '\'')
                {
                    // A doubled quote inside quoted text closes the literal, so 'o''clock' loses
                    // its apostrophe, and an unclosed quote runs to the end instead of throwing as
                    // Java does.
                    int end = java.IndexOf('\'', i + 1);
                    if (end < 0)
                    {
                        end = java.Length;
                    }
                    string literal = java.Substring(i + 1, end - i - 1);
                    sb.Append(literal.Length == 0 ? "\\'" : "'" + literal + "'");
                    i = end;
                    continue;
                }
                int run = 1;
                while (i + run < java.Length && java[i + run] == c)
                {
                    run++;
                }
                string r = new string(c, run);
                switch (c)
                {
                    case 'E': sb.Append(run >= 4 ? "dddd" : "ddd"); break;
                    case 'a': sb.Append("tt"); break;
                    // A lone S on 5 ms gives "0" here, since .NET reads it as tenths, but "5" in
                    // Java.
                    case 'S': sb.Append(new string('f', Math.Min(run, 7))); break;
                    // Java's day-of-week number u becomes the day of the month.
                    case 'u': sb.Append('d'); break;
                    case 'Y': sb.Append(new string('y', run)); break;
                    // Java's k runs 1 to 24, so midnight gives 24 there and 0 here.
                    case 'k': sb.Append(run > 1 ? "HH" : "H"); break;
                    // .NET zzz writes +05:00 where Java's Z writes +0500.
                    case 'Z': sb.Append("zzz"); break;
                    case 'y':
                    case 'M':
                    case 'd':
                    case 'H':
                    case 'h':
                    case 'm':
                    case 's':
                    case 'L': sb.Append(c == 'L' ? new string('M', run) : r); break;
                    default:
                        if (char.IsLetter(c))
                        {
                            // Unknown letters pass through to .NET, whereas Java rejects them.
                            sb.Append(r);
                        }
                        else
                        {
                            foreach (char ch in r)
                            {
                                sb.Append(ch == ' ' || ch == '-' || ch == '.' || ch == ',' ? ch.ToString() : "\\" + ch);
                            }
                        }
                        break;
                }
                i += run - 1;
            }
            return sb.Length == 1 ? "%" + sb : sb.ToString();
        }

        public override string Format(Date date) => TimeZone.FromUtc(date.Time).ToString(pattern, culture);

        public override Date Parse(string source)
        {
            // Throws FormatException on any mismatch or trailing text, whereas Java throws
            // ParseException and ignores text after the date.
            DateTime local = DateTime.ParseExact(source.Trim(), pattern, culture, DateTimeStyles.AllowWhiteSpaces);
            return new Date(TimeZone.ToUtc(local));
        }
    }
}
