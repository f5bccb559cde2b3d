/*
 * Limits an Android TimePicker's minute wheel to multiples of a configured interval. The system
 * minute NumberPicker is looked up by its platform id, its range becomes slot indexes with
 * two-digit labels, and its EditText gets numeric input. Because the picker then holds an index
 * rather than a minute, GetMinute turns the index back into minutes.
 */
using System;

using Android.App;
using Android.Views;
using Android.Content.Res;
using Android.Widget;
using Android.Text;
using Android.Content;
using Android.OS;
using Android.Content.PM;

namespace Org.Fenvivel.JwPlanner
{
#region Public Classes
	public class MinuteIntervals : IDisposable
	{
		#region Private Members
		string[] displayedValues;
		#endregion

		#region Constructors

		public MinuteIntervals(TimePicker timePicker)
		{
			var configInterval = Session.Instance.ConfigTimePickerInterval;
			// An interval of 5 gives 12 slots, labelled "00" to "55".
			var count = 60/configInterval;

			displayedValues = new string[count];

			for (var index = 0; index < count; index++)
			{
				displayedValues[index] = String.Format("{0:00}", index * configInterval);
			}

			var minutePickerId = Resources.System.GetIdentifier("minute", "id", "android");

			using (var minutePicker = timePicker.FindViewById<NumberPicker>(minutePickerId))
			{
				// The current minute becomes a slot index rounded down, e.g. 37 with an interval
				// of 5 gives 7.
				var n = minutePicker.Value / configInterval;

				minutePicker.MinValue = 0;
				minutePicker.MaxValue = displayedValues.Length - 1;
				minutePicker.SetDisplayedValues(displayedValues);
				minutePicker.Value = n;
				minutePicker.WrapSelectorWheel = true;

				findInput(minutePicker).InputType = Android.Text.InputTypes.ClassNumber;
			}
		}
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Depth-first search of nested view groups; returns the first EditText found, or null.
		/// </summary>
		EditText findInput(ViewGroup np)
		{
			var nc = np.ChildCount;

			for(int i = 0; i < nc; i++)
			{
				var child = np.GetChildAt(i);

				if(child is ViewGroup)
				{
					var found = findInput((ViewGroup)child);
					if(found != null)
						return found;
				}
				else if(child is EditText)
					return (EditText)child;
			}

			return null;
		}
		
		#endregion

		#region Public Methods

		public void Dispose()
		{
			displayedValues = null;
		}
		
		public int GetMinute(TimePicker timePicker)
		{
			// Minute now returns a slot index, so its label gives the minute, e.g. index 7 gives
			// "35", which becomes 35.
			return Convert.ToInt32(displayedValues[timePicker.Minute]);
		}
		
		#endregion
	}
#endregion
}
