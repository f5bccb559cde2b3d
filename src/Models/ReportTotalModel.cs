/*
 * Holds aggregated report figures; Studies is a float, unlike the integer counts, and Time renders
 * hours and minutes as H:MM.
 */
namespace Org.Fenvivel.JwPlanner.Models
{
    public class ReportTotalModel
    {
        public float Studies { get; set; }
        public int Video { get; set; }
        public int Publications { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public int Visits { get; set; }
        public string Time { get { return $"{Hours}:{Minutes:00}"; } }
    }
}
