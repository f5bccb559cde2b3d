using System;

namespace Org.Fenvivel.JwPlanner
{
	/// <summary>
	/// Recurring arguments.
	/// </summary>
	[Serializable]
	public class RecurringArgs : EventArgs
	{
		/// <summary>
		/// Set only in the constructor; handlers share this Recurring instance, so its SetDate can
		/// still change the date.
		/// </summary>
		private Recurring recurring;

		/// <summary>
		/// Gets the recurring.
		/// </summary>
		/// <value>The recurring.</value>
		public Recurring Recurring => recurring;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Org.Fenvivel.JwPlanner.RecurringArgs"/> class.
		/// </summary>
		/// <param name="recurring">Recurring.</param>
		public RecurringArgs(Recurring recurring)
		{
			this.recurring = recurring;
		}
	}
}
