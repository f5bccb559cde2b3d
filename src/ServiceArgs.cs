using System;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Service item args.
	/// </summary>
	[Serializable]
	public class ServiceArgs : EventArgs
	{
		/// <summary>
		/// Assigned only in the constructor; with no setter, handlers can read the service but not
		/// replace it.
		/// </summary>
		private ServiceModel item;

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public ServiceModel Item => item;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Org.Fenvivel.JwPlanner.ServiceArgs"/> class.
		/// </summary>
		/// <param name="item">Item.</param>
		public ServiceArgs(ServiceModel item)
		{
			this.item = item;
		}
	}
}
