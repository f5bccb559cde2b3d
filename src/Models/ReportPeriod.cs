/*
 * Computes the September 1 to August 31 year that contains a given date, and steps to the
 * neighbouring years.
 */
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class ReportPeriod
    {
        private readonly DateTime date;
        private readonly DateTime minDate;
        private readonly DateTime maxDate;

        public DateTime CurrentDate { get { return date; } }
        public DateTime MinDate { get { return minDate; } }
        public DateTime MaxDate { get { return maxDate; } }

        public ReportPeriod(DateTime currentDate)
        {
            date = currentDate;

            // January to August belong to the year that began the previous September: a March date
            // in year Y gives September 1 of Y-1 to August 31 of Y, and an October date gives
            // September 1 of Y to August 31 of Y+1.
            if (date.Month >= 1 && date.Month <= 8)
            {
                maxDate = new DateTime(date.Year, 8, 31);
                minDate = new DateTime(date.AddYears(-1).Year, 9, 1);
            }
            else
            {
                maxDate = new DateTime(date.AddYears(1).Year, 8, 31);
                minDate = new DateTime(date.Year, 9, 1);
            }
        }

        /// <summary>
        /// Builds a new period from the date moved one year later, so both bounds shift by exactly
        /// one year; Dec does the same backwards.
        /// </summary>
        public ReportPeriod Inc()
        {
            return new ReportPeriod(date.AddYears(1));
        }

        public ReportPeriod Dec()
        {
            return new ReportPeriod(date.AddYears(-1));
        }

        /// <summary>
        /// Shows the start and end years, for example Y-1/Y for the period that starts in September
        /// of Y-1.
        /// </summary>
        public string Title { get { return $"{minDate.Year}/{maxDate.Year}"; } }
    }
}
