using System;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Person item args.
	/// </summary>
	[Serializable]
	public class PersonArgs : EventArgs
	{
		/// <summary>
		/// Assigned only in the constructor; with no setter, handlers can read the person but not
		/// replace it.
		/// </summary>
		private PersonModel item;

		/// <summary>
		/// Gets the item.
		/// </summary>
		/// <value>The item.</value>
		public PersonModel Item => item;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Org.Fenvivel.JwPlanner.PersonArgs"/> class.
		/// </summary>
		/// <param name="item">Item.</param>
		public PersonArgs(PersonModel item)
		{
			this.item = item;
		}
	}
}
