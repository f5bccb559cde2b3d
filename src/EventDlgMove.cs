/*
 * Shows a dialog where the user picks a day offset and a time of day, then reports the chosen
 * moment through the handler passed to the constructor. OnCreateView fills a day wheel with dated
 * labels covering five years. It sets the time picker to the current time in 12- or 24-hour mode,
 * wraps that picker in a MinuteIntervals object kept in a field, and sizes the dialog container by
 * measuring the inflated layout. OnClick reads both pickers back on the right button, combines
 * them into a DateTime and dismisses; the left button cancels. OnDestroy releases what
 * OnCreateView created, so it relies on OnCreateView having run first.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Org.Fenvivel.JwPlanner
{
    public class EventDlgMove : DialogLockFragment, View.IOnClickListener
    {
        /// <summary>
        /// Root of the inflated layout; set in OnCreateView and read by OnClick, RecalcRootViewSize
        /// and OnDestroy.
        /// </summary>
        private ViewGroup rootView;

        /// <summary>
        /// Built around the time picker in OnCreateView; OnClick takes the minute from it rather
        /// than from the picker, and OnDestroy disposes it.
        /// </summary>
        private MinuteIntervals minuteIntervals;

        /// <summary>
        /// Invoked with the chosen date and time when the right button is pressed.
        /// </summary>
        private EventHandler<DateTimeArgs> eventPositive;

        public EventDlgMove(EventHandler<DateTimeArgs> eventPositive)
        {
            this.eventPositive = eventPositive;
        }

        /// <summary>
        /// Listeners are cleared first so the views stop referring to this fragment; each using
        /// block disposes only the managed wrapper that FindViewById returned.
        /// </summary>
        public override void OnDestroy()
        {
            using (View view = this.rootView.FindViewById(Resource.Id.Btn_Left)) view.SetOnClickListener(null);
            using (View view = this.rootView.FindViewById(Resource.Id.Btn_Right)) view.SetOnClickListener(null);
            using (TimePicker view = this.rootView.FindViewById<TimePicker>(Resource.Id.TP_Time)) view.SetOnTimeChangedListener(null);
            this.rootView.RemoveAllViews();
            this.rootView.Dispose();
            this.rootView = null;
            this.minuteIntervals.Dispose();
            this.minuteIntervals = null;
            base.OnDestroy();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = new Dialog(this.Activity, Resource.Style.FullScreenDialogStyle);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Window.SetGravity(GravityFlags.Center);
            dialog.SetTitle(Resource.String.app_move_to_history_title);
            dialog.Window.RequestFeature(WindowFeatures.OptionsPanel);
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.rootView = inflater.Inflate(Resource.Layout.EventDlgMove, container, false) as ViewGroup;

            using (TextView text = this.rootView.FindViewById<TextView>(Resource.Id.MessageText))
            {
                text.Text = this.Resources.GetString(Resource.String.app_move_to_history_label);
            }
            using (TimePicker pickerTime = this.rootView.FindViewById<TimePicker>(Resource.Id.TP_Time))
            {
                // The picker starts at the current local hour and minute.
                DateTime time = DateTime.Now;
                using (Java.Lang.Integer hour = new Java.Lang.Integer(time.Hour))
                {
                    pickerTime.CurrentHour = hour;
                }
                using (Java.Lang.Integer minute = new Java.Lang.Integer(time.Minute))
                {
                    pickerTime.CurrentMinute = minute;
                }
                using (Java.Lang.Boolean is24Hour = new Java.Lang.Boolean(Session.Instance.Is24HourFormat))
                {
                    pickerTime.SetIs24HourView(is24Hour);
                }
                
                // In 24-hour mode the time picker gets a fixed width from the size_60dp dimension
                // and the full parent height, and its old layout parameters wrapper is disposed
                // before being replaced.
                if (Session.Instance.Is24HourFormat)
                {
                    int pickerWidth = (int)this.Resources.GetDimension(Resource.Dimension.size_60dp);

                    pickerTime.LayoutParameters.Dispose();
                    pickerTime.LayoutParameters = new LinearLayout.LayoutParams(pickerWidth, ViewGroup.LayoutParams.MatchParent);
                }

                this.minuteIntervals = new MinuteIntervals(pickerTime);
            }
            using (NumberPicker pickerDays = this.rootView.FindViewById<NumberPicker>(Resource.Id.NP_Days))
            {
                int dayMin = 1; // yesterday
                int dayMax = 365 * 5; // 5 years

                pickerDays.MinValue = dayMin;
                pickerDays.MaxValue = dayMax;

                pickerDays.Value = 1;

                DateTime now = DateTime.Now;
                // With dayMin 1 this gives 1825 labels, one for each picker value from 1 to 1825;
                // picker value v shows displayValues[v - 1].
                string[] displayValues = new string[dayMax / dayMin];
                string format = "dd MMM";

                DisplayDensity density = this.Activity.Density();

                // Index 0, the label for picker value 1, is the localized yesterday string rather
                // than a date.
                displayValues[0] = this.Resources.GetString(Resource.String.app_yesterday).ToUpper();

                // On screens up to xhdpi in 12-hour mode only the upper-cased day and month are
                // shown. Otherwise a short weekday name is added in front, looked up by DayOfWeek
                // where Sunday is 0, and the date part is upper-cased only in 24-hour mode.
                if (density <= DisplayDensity.xhdpi && !Session.Instance.Is24HourFormat)
                {
                    for (int i = dayMin; i < dayMax; ++i)
                    {
                        // Index i shows the date i days after today, the same date OnClick builds
                        // for picker value i + 1.
                        DateTime dt = now.AddDays(i);

                        displayValues[i] = dt.ToString(format).ToUpper();
                    }
                }
                else
                {
                    for (int i = dayMin; i < dayMax; ++i)
                    {
                        DateTime dt = now.AddDays(i);

                        displayValues[i] = String.Concat(Session.ShortWeekDaysNames[(int)dt.DayOfWeek], " ",  Session.Instance.Is24HourFormat ? dt.ToString(format).ToUpper() : dt.ToString(format));
                    }
                }
                pickerDays.SetDisplayedValues(displayValues);

                // Blocking descendant focus keeps the wheel's inner text field from taking focus,
                // and with wrapping off the wheel stops at its first and last day.
                pickerDays.DescendantFocusability = DescendantFocusability.BlockDescendants;
                pickerDays.WrapSelectorWheel = false;
            }
            using (View btn = this.rootView.FindViewById(Resource.Id.Btn_Left)) btn.SetOnClickListener(this);
            using (View btn = this.rootView.FindViewById(Resource.Id.Btn_Right)) btn.SetOnClickListener(this);

            int width = 0;
            int height = 0;

            // If the measured layout is taller than the display, the DateBorder view is hidden and
            // the layout is measured again, then both sizes are clamped to the display.
            this.RecalcRootViewSize(ref width, ref height);

            if (height > this.Activity.DisplayHeight())
            {
                height = this.Activity.DisplayHeight();

                using (View view = this.rootView.FindViewById(Resource.Id.DateBorder)) view.Visibility = ViewStates.Gone;

                this.RecalcRootViewSize(ref width, ref height);

                height = (height > this.Activity.DisplayHeight()) ? this.Activity.DisplayHeight() : height;
                width = (width > this.Activity.DisplayWidth()) ? this.Activity.DisplayWidth() : width;

            }

            // The computed size replaces the ContainerDlg view's previous layout parameters.
            using (View view = this.rootView.FindViewById(Resource.Id.ContainerDlg))
            using (LinearLayout.LayoutParams parameter = new LinearLayout.LayoutParams(width, height))
            {
                view.LayoutParameters.Dispose();
                view.LayoutParameters = parameter;
            }

            return this.rootView;
        }

        /// <summary>
        /// Measures the root view with unconstrained specs (0, 0) and ignores the incoming values.
        /// It then raises the width to at least the height scaled by the display's width/height and
        /// by its height/width, capped at the display width. Example on a 1080 by 1920 display with
        /// a measured size of 600 by 1000: the first bound is 562 and the second 1777, so width
        /// becomes 1777 and is then capped to 1080.
        /// </summary>
        private void RecalcRootViewSize(ref int width, ref int height)
        {
            this.rootView.Measure(0, 0);
            width = this.rootView.MeasuredWidth;
            height = this.rootView.MeasuredHeight;

            int temp = (height * this.Activity.DisplayWidth()) / this.Activity.DisplayHeight();
            width = (width > temp) ? width : temp;

            temp = (height * this.Activity.DisplayHeight()) / this.Activity.DisplayWidth();
            width = (width > temp) ? width : temp;

            width = (width > this.Activity.DisplayWidth()) ? Activity.DisplayWidth() : width;
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.Btn_Right)
            {
                DateTime temp = DateTime.Now;
                using (NumberPicker pickerDays = this.rootView.FindViewById<NumberPicker>(Resource.Id.NP_Days))
                {
                    // Picker value v becomes today plus v - 1 days; for example, value 3 gives the
                    // day after tomorrow.
                    temp = temp.AddDays(pickerDays.Value - 1);
                }
                using (TimePicker pickerTime = this.rootView.FindViewById<TimePicker>(Resource.Id.TP_Time))
                {
                    // Keeps the day chosen above and sets the picker's hour, the minute from
                    // minuteIntervals and zero seconds.
                    temp = new DateTime(temp.Year, temp.Month, temp.Day, pickerTime.CurrentHour.IntValue(), this.minuteIntervals.GetMinute(pickerTime), 0);
                }
                // The handler is called before the dialog is dismissed.
                this.eventPositive(this, new DateTimeArgs(temp));
                this.Dismiss();
            }
            if (v.Id == Resource.Id.Btn_Left)
            {
                this.Dialog.Cancel();
            }
        }
    }
}
