/*
 * Contract with a single call that asks the implementer to refresh its fragment.
 */
namespace Org.Fenvivel.JwPlanner
{
    public interface IUpdateFragment
    {
        void UpdateFragment();
    }
}
