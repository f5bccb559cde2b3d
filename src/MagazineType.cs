/*
 * Enumerates two magazine kinds, which DeliveryModel writes to SQL as integers 0 and 1.
 */
namespace Org.Fenvivel.JwPlanner
{
    public enum MagazineType
    {
        WT = 0,
        AW = 1,
    }
}
