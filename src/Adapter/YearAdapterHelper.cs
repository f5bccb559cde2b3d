/*
 * Fills a year adapter with twelve items, one per month from January of dt's year, each holding
 * only its Date.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using AndroidX.AppCompat.App;
using Android.Widget;
using Android.Views;
using AndroidX.Fragment.App;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public static class YearAdapterHelper
	{
		public static YearAdapter ToYearAdapter(this IListAdapter adapter)
		{
			return adapter as YearAdapter;
		}
		
		public static void CreateYearAdapter(this AbsListView listView, FragmentActivity context, DateTime dt)
		{
			listView.Adapter = new YearAdapter(context, new List<YearItemModel>(12));
			(listView.Adapter).ToYearAdapter().Update(dt);
		}
		
		public static void Update(this YearAdapter adapter, DateTime dt)
		{
			// Goes back to January and keeps the day, so 30 April gives 30 January; later months
			// can clamp it, as 30 January becomes 28 or 29 February and then stays.
			DateTime dtStart = dt.AddMonths(-dt.Month+1);
			
			adapter.items.Clear();
			for (int i = 0; i < 12; i++)
			{
				var mm = new YearItemModel();
				mm.Date = dtStart;
				adapter.items.Add(mm);
				dtStart = dtStart.AddMonths(1);
			}
		}
	}
}
