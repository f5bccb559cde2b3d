/*
 * Edits how an event repeats: the weekdays for weekly repeats, day of month or weekday for monthly
 * repeats, and an optional finish date. The constructor saves the incoming type and finish date so
 * OnCancel can restore them, because the dialog writes into the Recurring it was given.
 * OnCreateView fills the labels and controls from that object; OK copies them back through the two
 * UpdateRecurring overloads and reports it through eventPositive. The finish date is edited in a
 * nested EventDlgDate whose callback writes FinishDate and refreshes the date field via
 * UpdateRecurringView.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;

using Org.Fenvivel.JwPlanner.Models;

using System;
using System.Text;

namespace Org.Fenvivel.JwPlanner
{
	public class EventDlgRecurring : DialogLockFragment, View.IOnClickListener, CheckBox.IOnCheckedChangeListener
	{
		const int ExpDateEnabledBackground = Android.Resource.Drawable.EditboxBackgroundNormal;
		const int ExpDateDisabledBackground = Android.Resource.Drawable.EditboxDropdownLightFrame;

		ViewGroup rootView;
		/// <summary>
		/// Whether the finish-date radio button is on; it decides if FinishDate is kept on OK and
		/// if the date field is active.
		/// </summary>
		bool isDateChecked;
		/// <summary>
		/// Both arrays are indexed by screen column 0 to 6, not by WeekDays index; the two can
		/// differ, see OnCreateView.
		/// </summary>
		int[] label_week_days_id = { Resource.Id.week_day_0, Resource.Id.week_day_1, Resource.Id.week_day_2, Resource.Id.week_day_3, Resource.Id.week_day_4, Resource.Id.week_day_5, Resource.Id.week_day_6 };
		int[] checkbox_week_days_id = { Resource.Id.week_checkbox_0, Resource.Id.week_checkbox_1, Resource.Id.week_checkbox_2, Resource.Id.week_checkbox_3, Resource.Id.week_checkbox_4, Resource.Id.week_checkbox_5, Resource.Id.week_checkbox_6 };

		readonly Recurring recurring;
		/// <summary>
		/// Saved copies of the caller's values, written back on cancel.
		/// </summary>
		readonly RecurringType prevRecurringType;
		readonly DateTime? prevFinishDate;
		EventHandler<RecurringArgs> eventPositive;

		public EventDlgRecurring(Recurring recurring, EventHandler<RecurringArgs> eventPositive)
		{
			isDateChecked = recurring.FinishDate.HasValue;
			prevRecurringType = recurring.RecurringType;
			prevFinishDate = recurring.FinishDate;
			this.recurring = recurring;
			this.eventPositive = eventPositive;

			// Gives the date field a value to show even when no finish date is set; OK clears it
			// again if the option stays off.
			if (!recurring.FinishDate.HasValue)
				recurring.FinishDate = DateTime.Today;
		}
		public override void OnCancel(Android.Content.IDialogInterface dialog)
		{
			// Undoes changes already written into the shared Recurring, including a finish date
			// picked in the nested dialog.
			recurring.RecurringType = prevRecurringType;
			recurring.FinishDate = prevFinishDate;
			base.OnCancel(dialog);
		}
		public override void OnDestroy()
		{
			// Detaches every listener set in OnCreateView or UpdateRecurringView before the view
			// tree is released.
			using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
				v.SetOnClickListener(null);
			using (View v = rootView.FindViewById(Resource.Id.btn_ok))
				v.SetOnClickListener(null);
			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.txt_exp_date))
				lb.SetOnClickListener(null);
			using (RadioButton rb = rootView.FindViewById<RadioButton>(Resource.Id.rd_has_exp_date))
				rb.SetOnCheckedChangeListener(null);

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
			dlg.Window.RequestFeature(WindowFeatures.OptionsPanel);

			return dlg;
		}

		void ShowWeekend(TextView lb)
		{
			lb.SetTextColor(Resources.GetColor(Resource.Color.complementary));
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			rootView = inflater.Inflate(Resource.Layout.dlg_recurring, container, false) as ViewGroup;

			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.lb_title))
				lb.Text = Resources.GetString(Resource.String.dlg_recurring_title);
			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.lb_exp_date))
				lb.Text = Resources.GetString(Resource.String.dlg_recurring_exp_date);
			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.lb_type))
				lb.Text = RecurringTypeHelper.ToString(recurring.RecurringType, Activity);
			// Relies on the constructor having filled FinishDate, so Value is present here.
			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.txt_exp_date))
				lb.Text = recurring.FinishDate.Value.ToString(Session.DateFormat);

			using (RadioButton c = rootView.FindViewById<RadioButton>(Resource.Id.rd_has_exp_date))
			{
				// Checked is set before the listener is attached, so the initial state does not
				// call SetExpirationChecked.
				c.Checked = isDateChecked;
				c.SetOnCheckedChangeListener(this);
			}
			using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.btn_ok))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.table_week_days))
			{
				v.Visibility = recurring.RecurringType == RecurringType.EveryWeek ? ViewStates.Visible : ViewStates.Gone;
				if (recurring.RecurringType == RecurringType.EveryWeek)
					for (int pos = 0; pos < 7; pos++)
					{
						using (TextView lb = v.FindViewById<TextView>(label_week_days_id[pos]))
						{
							lb.Text = Session.CalendarWeekDaysNames[pos];
							// Weekend columns are 0 and 6 with the American calendar and 5 and 6
							// otherwise, matching the order of CalendarWeekDaysNames.
							if ((Session.ConfigIsAmericanCalendar && (pos == 0 || pos == 6)) || (!Session.ConfigIsAmericanCalendar && (pos == 5 || pos == 6)))
								ShowWeekend(lb);
						}
						using (CheckBox c = v.FindViewById<CheckBox>(checkbox_week_days_id[pos]))
						{
							// With the American calendar column pos shows WeekDays[pos]; otherwise
							// column pos shows WeekDays[pos + 1] and the last column shows
							// WeekDays[0], e.g. column 0 shows WeekDays[1]. UpdateRecurring uses
							// the same mapping.
							if (Session.ConfigIsAmericanCalendar)
								c.Checked = recurring.EveryWeek.WeekDays[pos];
							else if (pos == 6)
								c.Checked = recurring.EveryWeek.WeekDays[0];
							else
								c.Checked = recurring.EveryWeek.WeekDays[pos + 1];
						}
					}
			}
			using (View v = rootView.FindViewById(Resource.Id.table_month_options))
			{
				v.Visibility = recurring.RecurringType == RecurringType.EveryMonth ? ViewStates.Visible : ViewStates.Gone;
				if (recurring.RecurringType == RecurringType.EveryMonth)
				{
					using (RadioButton rb = v.FindViewById<RadioButton>(Resource.Id.rd_month_day))
						rb.Text = string.Format(Resources.GetString(Resource.String.dlg_recurring_monthly_day), (recurring.EveryMonth.Day.HasValue ? recurring.EveryMonth.Day.Value : recurring.Date.Day));
					using (RadioButton rb = v.FindViewById<RadioButton>(Resource.Id.rd_month_weekday))
					{
						rb.Checked = recurring.EveryMonth != null && recurring.EveryMonth.WeekDay.HasValue;
						rb.Text = string.Format(Resources.GetString(Resource.String.dlg_recurring_monthly_weekday), (recurring.EveryMonth.WeekDay.HasValue ? Session.FullWeekDaysNames[recurring.EveryMonth.WeekDay.Value + 1].ToUpper() : recurring.Date.ToString("dddd").ToUpper()));
					}
				}
			}

			// Sets up the date field's look and clickability before measuring, so the measured
			// size matches what is shown.
			UpdateRecurringView();

			int width = 0, height = 0;
			RecalcRootViewSize(ref width, ref height);

			using (View v = rootView.FindViewById(Resource.Id.content_layout))
			using (LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(width, height))
			{
				v.LayoutParameters.Dispose();
				v.LayoutParameters = p;
			}

			return rootView;
		}
		void RecalcRootViewSize(ref int width, ref int height)
		{
			rootView.Measure(0, 0);
			// Caps the measured size at the display size first.
			width = rootView.MeasuredWidth > Activity.DisplayWidth() ? Activity.DisplayWidth() : rootView.MeasuredWidth;
			height = rootView.MeasuredHeight > Activity.DisplayHeight() ? Activity.DisplayHeight() : rootView.MeasuredHeight;

			// Widens the dialog to at least the height scaled by either display aspect ratio, then
			// caps it at the display width. With a 1080x1920 display and height 1000:
			// 1000*1080/1920 = 562 and 1000*1920/1080 = 1777, so width becomes 1777 and is then
			// capped at 1080.
			int n = height * Activity.DisplayWidth() / Activity.DisplayHeight();
			width = width > n ? width : n;
			n = height * Activity.DisplayHeight() / Activity.DisplayWidth();
			width = width > n ? width : n;
			width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;

			// If the dialog would leave 18 percent or less of the display free, it fills the whole
			// display in that direction; height 1700 on 1920 gives 100*220/1920 = 11, so height
			// becomes 1920. Integer division rounds down.
			int delta = (100 * (Activity.DisplayHeight() - height)) / Activity.DisplayHeight();
			if (delta <= 18 && delta >= 0)
				height = Activity.DisplayHeight();

			delta = (100 * (Activity.DisplayWidth() - width)) / Activity.DisplayWidth();
			if (delta <= 18 && delta >= 0)
				width = Activity.DisplayWidth();
		}

		void SetExpirationChecked(bool isChecked)
		{
			// Repaints only on a real change of the option.
			if (isDateChecked != isChecked)
			{
				isDateChecked = isChecked;
				UpdateRecurringView();
			}
		}
		void UpdateRecurringView()
		{
			using (TextView lb = rootView.FindViewById<TextView>(Resource.Id.txt_exp_date))
			{
				if (isDateChecked)
				{
					lb.Alpha = 1f;
					using (Drawable d = Resources.GetDrawable(ExpDateEnabledBackground))
						lb.Background = d;
				}
				else
				{
					lb.Alpha = 0.4f;
					using (Drawable d = Resources.GetDrawable(ExpDateDisabledBackground))
						lb.Background = d;
				}
				// Rewrites the text only while active, so a disabled field keeps its last date.
				if (isDateChecked)
					lb.Text = recurring.FinishDate.Value.Date.ToString(Session.DateFormat);
				// The field is clickable only while the finish date is enabled, and OnClick checks
				// the flag again.
				lb.SetOnClickListener(isDateChecked ? this : null);
				lb.Clickable = isDateChecked;
			}
		}
		void UpdateRecurring(EveryWeekModel everyWeek)
		{
			for (int pos = 0; pos < 7; pos++)
				using (View v = rootView.FindViewById(Resource.Id.table_week_days))
				using (CheckBox c = v.FindViewById<CheckBox>(checkbox_week_days_id[pos]))
				{
					if (Session.ConfigIsAmericanCalendar)
						everyWeek.WeekDays[pos] = c.Checked;
					else if (pos == 6)
						everyWeek.WeekDays[0] = c.Checked;
					else
						everyWeek.WeekDays[pos + 1] = c.Checked;
				}

			// Called after all seven checkboxes are copied, so Build sees the full set.
			everyWeek.Build(recurring.Date);
		}
		void UpdateRecurring(EveryMonthModel everyMonth)
		{
			using (View v = rootView.FindViewById(Resource.Id.table_month_options))
			{
				using (RadioButton c = v.FindViewById<RadioButton>(Resource.Id.rd_month_day))
					everyMonth.Day = c.Checked ? (short?)recurring.Date.Day : null;
				using (RadioButton c = v.FindViewById<RadioButton>(Resource.Id.rd_month_weekday))
					everyMonth.WeekDay = c.Checked ? (short?)recurring.Date.DayOfWeek : null;
			}
		}

		public void OnClick(View v)
		{
			if (v.Id == Resource.Id.btn_ok)
			{
				// FinishDate is cleared on OK only, so cancel restores it through OnCancel
				// instead.
				if (!isDateChecked)
					recurring.FinishDate = null;

				// Other repeat types have no extra options in this dialog and go through
				// unchanged.
				switch (recurring.RecurringType)
				{
					case RecurringType.EveryWeek:
						UpdateRecurring(recurring.EveryWeek);
						break;
					case RecurringType.EveryMonth:
						UpdateRecurring(recurring.EveryMonth);
						break;
				}

				eventPositive(this, new RecurringArgs(recurring));
				Dismiss();
			}
			if (v.Id == Resource.Id.btn_cancel)
				Dialog.Cancel();

			if (v.Id == Resource.Id.txt_exp_date && isDateChecked)
				using (AndroidX.Fragment.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
				{
					// The nested dialog starts on the current finish date or today; its result is
					// written straight into the shared Recurring.
					AndroidX.Fragment.App.DialogFragment dlg = new EventDlgDate(recurring.FinishDate ?? DateTime.Today, (sender, args) =>
					{
						recurring.FinishDate = args.Date;
						UpdateRecurringView();
					});
					dlg.Show(transaction, null);
				}
		}

		public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
		{
			SetExpirationChecked(isChecked);
		}
	}
}
