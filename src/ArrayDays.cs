/*
 * Holds an array of day values plus a single current value.
 */
namespace Org.Fenvivel.JwPlanner
{
    public class ArrayDays
    {
        public short[] Days { get; set; }

        public short CurrentValue { get; set; }
    }
}
