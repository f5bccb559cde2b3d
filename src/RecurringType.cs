/*
 * Enumerates recurrence kinds; NotFound is -1 and the others run from 0 through 3.
 */
namespace Org.Fenvivel.JwPlanner
{
    public enum RecurringType
    {
        NotFound = -1,
        EventOnce = 0,
        EveryDay = 1,
        EveryWeek = 2,
        EveryMonth = 3,
    }
}
