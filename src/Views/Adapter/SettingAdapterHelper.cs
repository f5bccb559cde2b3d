/*
 * Helpers that link the settings list to its storage. Create and Load fill a list from
 * Session.Instance.SQL, and Load also repeats the trimming done by the SettingAdapter constructor.
 * ToSettingAdapter reaches the SettingAdapter behind a ListView's adapter, and Update replaces and
 * persists a single setting matched by its id.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Org.Fenvivel.JwPlanner;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    public static class SettingAdapterHelper
    {

        public static SettingAdapter ToSettingAdapter(this IListAdapter adapter)
        {
            // A ListView with header or footer views wraps its adapter in a HeaderViewListAdapter,
            // so that wrapper is unwrapped here; any other adapter type yields null.
            if (adapter is SettingAdapter)
                return adapter as SettingAdapter;
            else
                return ((adapter as HeaderViewListAdapter).WrappedAdapter as SettingAdapter);
        }

        public static IList<SettingModel> Create()
        {
            var items = new List<SettingModel>();
            LoadItems(items);
            return items;
        }

        private static void LoadItems(IList<SettingModel> items)
        {
            // Clearing first keeps a reload from appending a second copy of the settings.
            items.Clear();
            Session.Instance.SQL.LoadSettings(items);
        }

        public static void Load(this SettingAdapter adapter)
        {
            // Refilling the adapter's own list keeps it in place; the list itself is not notified
            // here.
            LoadItems(adapter.items);
            // Removed Option, as the adapter's constructor does
            for (int i = 0; i < 4; i++)
                adapter.items.RemoveAt(5);
        }

        public static int Update(this SettingAdapter adapter, SettingModel item)
        {
            // Matching is by SettingId, not by reference; when no entry matches, IndexOf(null)
            // gives -1, and nothing is replaced or written.
            var index = adapter.items.IndexOf(adapter.items.FirstOrDefault(x => x.SettingId == item.SettingId));
            if (index >= 0)
            {
                adapter.items[index] = item;
                Session.Instance.SQL.UpdateSetting(item);
            }
            return index;
        }
    }
}
