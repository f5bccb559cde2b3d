/*
 * Builds and refreshes report row lists through Session.Instance.SQL.LoadReportItemList. Load
 * refills the adapter's own items list in place.
 */
using System.Collections.Generic;

using Android.Widget;

using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public static class ReportAdapterHelper
	{
		public static ReportAdapter ToReportAdapter(this IListAdapter adapter) {
			// Once footer views are added, ListView wraps its adapter in a HeaderViewListAdapter;
			// this unwraps it.
			return adapter is ReportAdapter ? adapter as ReportAdapter : ((adapter as HeaderViewListAdapter).WrappedAdapter as ReportAdapter);
		}

		public static IList<ReportItemModel> Create(ReportPeriod period) {
			IList<ReportItemModel> items = new List<ReportItemModel>();
			LoadItems(period, items);
			return items;
		}

		static void LoadItems(ReportPeriod period, IList<ReportItemModel> items)
		{
			Session.Instance.SQL.LoadReportItemList(period, items);
		}

		public static void Load(this ReportAdapter adapter, ReportPeriod period) {
			adapter.currentPeriod = period;
			LoadItems(period, adapter.items);
		}
	}
}
