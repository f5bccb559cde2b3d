/*
 * Shared base holding the event id and nullable completion date.
 */
using System;

namespace Org.Fenvivel.JwPlanner.Models
{
	public class EveryModel
	{
		public string EventId { get; set; }
		public DateTime? Completed { get; set; }

		public EveryModel()
		{
		}
	}
}
