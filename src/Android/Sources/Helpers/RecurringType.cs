namespace Org.Fenvivel.JwPlanner
{
    public enum RecurringType
    {
        EventOnce = 0,
        EveryDay = 1,
        EveryWeek = 2,
        EveryMonth = 3,
    }
}
