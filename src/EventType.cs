/*
 * Enumerates four event categories with fixed integer codes 0 through 3.
 */
namespace Org.Fenvivel.JwPlanner
{
    public enum EventType
    {
        Common = 0,
        Stand = 1,
        Visit = 2,
        Service = 3,
    }
}
