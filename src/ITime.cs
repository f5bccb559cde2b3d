/*
 * Contract for values holding hours and minutes plus a read-only formatted time text.
 */
namespace Org.Fenvivel.JwPlanner
{
    public interface ITime
    {
        int Hours { get; set; }
        int Minutes { get; set; }
        string Time { get; }
    }
}
