/*
 * Holds per-service totals of video, publications, hours, minutes and visits plus two extra minute
 * counters; Time renders 12 hours and 5 minutes as 12:05.
 */
using Mono.Data.Sqlite;

namespace Org.Fenvivel.JwPlanner.Models
{
    public class ServiceTotalModel : ITime
    {
        public string ServiceId { get; set; }
        public int Video { get; set; }
        public int Publications { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public int Visits { get; set; }
        public string Time { get { return $"{Hours}:{Minutes:00}"; } }
        public int MinutesIncreased { get; set; }
        public int MinutesReduced { get; set; }
    }
}
