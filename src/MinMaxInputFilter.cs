/*
 * Limits an Android text field to integers within a range. Each edit is applied to the current
 * text to build the result it would produce. Returning null keeps the edit when that result is
 * empty, or parses and lies in range; otherwise an empty string replaces the typed characters.
 */
using System;
using Android.Text;
using Java.Lang;

namespace Org.Fenvivel.JwPlanner
{
	public class MinMaxInputFilter : Java.Lang.Object, IInputFilter
	{
		private int _min;
		private int _max;
		public int Min { get { return _min; } }
		public int Max { get { return _max; } }

		public MinMaxInputFilter(int min, int max)
		{
			_min = min;
			_max = max;
		}

		public  ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			try
			{
				var input = dest.ToString().Remove(dstart, dend - dstart).Insert(dstart, source.ToString().Substring(start, end - start));
				if (string.IsNullOrEmpty(input)) return null;
				
				var value = int.Parse(input);
				if (IsInRange(_min, _max, value))
					return null;

			}
			catch (System.Exception) { }

			return new Java.Lang.String(string.Empty);
		}

		private bool IsInRange(int min, int max, int input)
		{
			// Bounds may be given in either order: (10, 1) accepts 5 just as (1, 10) does, and
			// equal bounds accept only that one value.
			if (max > min)
				return input >= min && input <= max;
			else
				return input >= max && input <= min;
		}
	}
}
