using System;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Date time arguments.
	/// </summary>
	[Serializable]
	public class DateTimeArgs : EventArgs
	{
		/// <summary>
		/// Set only by the constructor; handlers read the date through Date and cannot replace it.
		/// </summary>
		private DateTime date;

		/// <summary>
		/// Gets the date.
		/// </summary>
		/// <value>The date.</value>
		public DateTime Date => date;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Org.Fenvivel.JwPlanner.DateTimeArgs"/> class.
		/// </summary>
		/// <param name="date">Date.</param>
		public DateTimeArgs(DateTime date)
		{
			this.date = date;
		}
	}
}
