/*
 * Shows a date picker dialog that starts on the given date and hands the picked date to a
 * callback. OnCreateView inflates the layout, wires the three buttons to OnClick, switches the
 * picker to spinner mode and sizes the content to its measured size. OnClick either reports the
 * date and dismisses, cancels, or toggles between calendar and spinner display. OnDestroy clears
 * the listeners and releases the view tree, so rootView must not be used after it.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;


using System;

namespace Org.Fenvivel.JwPlanner
{
	public class EventDlgDate : DialogLockFragment, View.IOnClickListener
	{
		const string DateFormat = "dd.MM.yyyy";

		ViewGroup rootView;
		/// <summary>
		/// Called only from OK, with the picker's date at the moment of the click.
		/// </summary>
		EventHandler<DateTimeArgs> eventPositive;
		bool isCalendar;
		readonly DateTime currentDate;

		public EventDlgDate(DateTime currentDate, EventHandler<DateTimeArgs> eventPositive)
		{
			isCalendar = false;
			this.eventPositive = eventPositive;
			this.currentDate = currentDate;
		}

		public override void OnDestroy()
		{
			// Clears each listener so the buttons no longer point back at this fragment before the
			// views are dropped.
			using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
				v.SetOnClickListener(null);
			using (View v = rootView.FindViewById(Resource.Id.btn_ok))
				v.SetOnClickListener(null);
			using (View v = rootView.FindViewById(Resource.Id.btn_change_calendar))
				v.SetOnClickListener(null);

			rootView.RemoveAllViews();
			rootView.Dispose();
			rootView = null;
			base.OnDestroy();
		}
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dlg = new Dialog(Activity, Resource.Style.DialogLockFragment);

			dlg.SetCanceledOnTouchOutside(true);
			dlg.Window.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical);
			dlg.Window.RequestFeature(WindowFeatures.NoTitle);

			return dlg;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflated without attaching, so the dialog window receives it through the return
			// value.
			rootView = inflater.Inflate(Resource.Layout.EventDlgDate, container, false) as ViewGroup;

			using (DatePicker dpCalendar = rootView.FindViewById<DatePicker>(Resource.Id.date_calendar))
				dpCalendar.DateTime = currentDate;
			using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.btn_ok))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.btn_change_calendar))
				v.SetOnClickListener(this);

			// Forces the flag to the opposite of spinner mode, because SetCalendarType does
			// nothing when the flag already matches; the next call then really applies spinner
			// mode and its icon.
			isCalendar = true;
			ShowSpinnerMode();
			DoResize();

			return rootView;
		}

		void DoResize()
		{
			// Resets the content to wrap-content before measuring, so an earlier fixed size does
			// not limit the new measurement.
			if (rootView.LayoutParameters != null)
				using (View v = rootView.FindViewById(Resource.Id.content_layout))
				using (LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent))
				{
					v.LayoutParameters.Dispose();
					v.LayoutParameters = p;
				}

			int width = 0, height = 0;
			RecalcRootViewSize(ref width, ref height);

			using (View v = rootView.FindViewById(Resource.Id.content_layout))
			using (LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(width, height))
			{
				v.LayoutParameters.Dispose();
				v.LayoutParameters = p;
			}
		}
		void RecalcRootViewSize(ref int width, ref int height)
		{
			// A measure spec of 0 is unspecified, so the view reports the size its content wants.
			rootView.Measure(0, 0);
			width = rootView.MeasuredWidth;
			// Height is capped at the display height; for example a measured 2000 on a 1800-pixel
			// display becomes 1800, while width is taken as measured.
			height = rootView.MeasuredHeight > Activity.DisplayHeight() ? Activity.DisplayHeight() : rootView.MeasuredHeight;
		}
		void SetCalendarType(bool isCalendar)
		{
			// Skips all work when the mode is unchanged.
			if (this.isCalendar != isCalendar)
			{
				this.isCalendar = isCalendar;
				using (DatePicker dpCalendar = rootView.FindViewById<DatePicker>(Resource.Id.date_calendar))
				{
					dpCalendar.CalendarViewShown = isCalendar;
					dpCalendar.SpinnersShown = !isCalendar;
				}
				using (ImageView ivChangeMode = rootView.FindViewById<ImageView>(Resource.Id.btn_change_calendar))
				{
					// The button shows the icon of the mode it switches to: a calendar icon while
					// spinners are shown, an arrow while the calendar is shown.
					if (!isCalendar)
						using (Drawable d = Resources.GetDrawable(Resource.Drawable.ic_calendar))
							ivChangeMode.SetImageDrawable(d);
					else
						using (Drawable d = Resources.GetDrawable(Resource.Drawable.ic_arrow_down))
							ivChangeMode.SetImageDrawable(d);
				}
			}
		}

		public void OnClick(View v)
		{
			if (v.Id == Resource.Id.btn_ok)
			{
				// The callback runs before Dismiss, while the picker still exists.
				using (DatePicker dpCalendar = rootView.FindViewById<DatePicker>(Resource.Id.date_calendar))
					eventPositive(this, new DateTimeArgs(dpCalendar.DateTime));

				Dismiss();
			}
			if (v.Id == Resource.Id.btn_cancel)
				Dialog.Cancel();
			if (v.Id == Resource.Id.btn_change_calendar)
				SetCalendarType(!isCalendar);
		}
		private void ShowCalendarMode()
		{
			SetCalendarType(true);
		}
		private void ShowSpinnerMode()
		{
			SetCalendarType(false);
		}
	}
}
