/*
 * Enumerates three widget kinds, Header, Title and Line, coded 0 to 2.
 */
namespace Org.Fenvivel.JwPlanner
{
    public enum WidgetType
    {
        Header = 0,
        Title = 1,
        Line = 2,
    }
}
