using System;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Service item arguments.
	/// </summary>
	[Serializable]
	public class ServiceItemArgs : EventArgs
	{
		/// <summary>
		/// Assigned only in the constructor; with no setter, handlers can read the service item but
		/// not replace it.
		/// </summary>
		private ServiceItemModel item;

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public ServiceItemModel Item => item;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Org.Fenvivel.JwPlanner.ServiceItemArgs"/> class.
		/// </summary>
		/// <param name="item">Item.</param>
		public ServiceItemArgs(ServiceItemModel item)
		{
			this.item = item;
		}
	}
}
