/*
 * Plain data holder carrying a single date, with no behavior.
 */
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class YearItemModel
	{
		public DateTime Date { get; set; }
	}
}
