using System;
using Newtonsoft.Json;
using Org.Fenvivel.JwPlanner;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Данные по дате календаря.
    /// </summary>
    public class CalendarDay
    {
        #region Свойства
        /// <summary>
        /// Дата числа.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Название дня недели.
        /// </summary>
        public string WeekDay { get; set; }

        /// <summary>
        /// День.
        /// </summary>
        public string Day { get; set; }

        /// <summary>
        /// Месяц.
        /// </summary>
        public string Month { get; set; }
        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        public CalendarDay()
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="dt">Дата.</param>
        public CalendarDay(DateTime dt)
        {
            Date = dt.Date;
            // Day name in the current culture, upper-cased.
            WeekDay = dt.ToString("dddd").ToUpper();
            Day = dt.Day.ToString();
            // MonthGenitiveNames is indexed 0 to 11, hence Month - 1.
            Month = Session.MonthGenitiveNames[dt.Month - 1];
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="json">Сериализованный объект.</param>
        public CalendarDay(string json)
        {
            // Expects the JSON produced by ToString; malformed text makes JsonConvert throw.
            var day = JsonConvert.DeserializeObject<CalendarDay>(json);
            WeekDay = day.WeekDay;
            Day = day.Day;
            Month = day.Month;
            Date = day.Date;
            day = null;
        }

        /// <summary>
        /// Обновление даты.
        /// </summary>
        /// <param name="dt">Дата.</param>
        public void Update(DateTime dt)
        {
            // Upper-cased with Java's default-locale rules rather than .NET's; the Java string is
            // disposed right after.
            using (var str = new Java.Lang.String(dt.ToString("dddd")))
                WeekDay = str.ToUpperCase();
            Day = dt.Day.ToString();
            Month = Session.MonthGenitiveNames[dt.Month - 1];
            // Truncated to midnight, as in the constructor.
            Date = dt.Date;
        }

        /// <summary>
        /// Сериализация объекта.
        /// </summary>
        public override string ToString()
        {
            // Produces the JSON that the string constructor reads back.
            return JsonConvert.SerializeObject(this);
        }
    }
}
