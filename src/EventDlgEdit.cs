/*
 * Dialog fragment for creating or editing one event: it shows the event's date, time picker,
 * title, location, contact, reminder and repeat settings, and writes the edited values back into
 * the EventModel it was given. OnCreateView fills the views from the model and the Recurring
 * object built in the constructor, then fits the layout to the screen through UpdateRecurring and
 * ReSizeRootView. When the content fits, a short background delay registers OnGlobalLayout, which
 * slides panels while the soft keyboard is open. Buttons go through OnClick, which opens popup
 * menus, alert lists or child dialogs (recurring, location, notification); their callbacks update
 * the model and refresh the matching views. Pressing the add button copies time and title into the
 * model, invokes the positive handler with the recurring data and dismisses; OnDestroy stops the
 * delay thread and releases views and listeners.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using AndroidX.Fragment.App;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;
using Orientation = Android.Content.Res.Orientation;
using Android.Graphics;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Редактор встречи
    /// </summary>
    public class EventDlgEdit : DialogLockFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Event being edited; its fields are changed in place by this dialog and its child
        /// dialogs, not copied.
        /// </summary>
        private readonly EventModel item;
        /// <summary>
        /// Inflated layout root; null until OnCreateView runs and again after OnDestroy, and most
        /// helpers read views from it.
        /// </summary>
        private ViewGroup rootView;
        /// <summary>
        /// Callback run when the add button passes validation; it receives this dialog and the
        /// current recurring settings.
        /// </summary>
        private readonly EventHandler<RecurringArgs> eventPositive;
        /// <summary>
        /// Repeat settings for the event, created from the dialog date and the item; the recurring
        /// sub-dialog callbacks replace it with the object they return.
        /// </summary>
        private Recurring recurring;
        /// <summary>
        /// Created together with the time picker in OnCreateView; OnClick asks it for the minute
        /// value, and OnDestroy disposes it.
        /// </summary>
        private MinuteIntervals minuteIntervals;
        /// <summary>
        /// Background thread that waits briefly before attaching the keyboard layout listener;
        /// OnDestroy stops it if it is still running.
        /// </summary>
        private Thread layoutThread;

        /// <summary>
        /// Создает <see cref="Dialog"/> по умолчанию
        /// </summary>
        public EventDlgEdit() : base()
        {
            // This constructor leaves item, eventPositive and recurring unset, so the flag makes
            // OnCreateView dismiss at once and OnActivityResult return before touching them.
            shouldBeClosed = true;
        }

        /// <summary>
        /// Создает <see cref="Dialog"/>
        /// </summary>
        /// <param name="currentDate">Текущая дата</param>
        /// <param name="item">Модель встречи</param>
        /// <param name="eventPositive">Событие вызова действия Ok</param>
        public EventDlgEdit(DateTime currentDate, EventModel item, EventHandler<RecurringArgs> eventPositive) : base()
        {
            this.item = item;
            this.eventPositive = eventPositive;
            // Only the date part of currentDate is kept, so the time of day does not affect the
            // recurring data.
            recurring = new Recurring(currentDate.Date, item);
        }

        /// <summary>
        /// Tears down in the reverse of OnCreateView: stop the delay thread, detach the layout
        /// listener and click listeners, then empty and dispose the root view.
        /// </summary>
        public override void OnDestroy()
        {
            if (rootView != null)
            {
                try
                {
                    // The thread may still be sleeping or waiting to post to the UI thread;
                    // stopping it keeps it from registering a listener on a view that is being
                    // destroyed. Any exception from stopping it is ignored.
                    if (layoutThread != null && layoutThread.IsAlive)
                    {
                        layoutThread.Abort();
                        layoutThread = null;
                    }
                }
                catch { }

                rootView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

                // Each button registered in OnCreateView gets its listener cleared so the views no
                // longer hold a reference back to this fragment.
                using (View child = rootView.FindViewById(Resource.Id.btnSelectContact)) { child.SetOnClickListener(null); }
                using (View child = rootView.FindViewById(Resource.Id.btnCancel)) { child.SetOnClickListener(null); }
                using (View child = rootView.FindViewById(Resource.Id.btnAddEvent)) { child.SetOnClickListener(null); }
                using (View child = rootView.FindViewById(Resource.Id.btnSelectLocation)) { child.SetOnClickListener(null); }
                using (View child = rootView.FindViewById(Resource.Id.btnNotification)) { child.SetOnClickListener(null); }
                using (View child = rootView.FindViewById(Resource.Id.btnReccuring)) { child.SetOnClickListener(null); }

                rootView.RemoveAllViews(); rootView.Dispose(); rootView = null;
            }

            // Disposed here because it was created against the time picker and must not outlive
            // the window.
            if (minuteIntervals != null) { minuteIntervals.Dispose(); minuteIntervals = null; }

            base.OnDestroy();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Uses a transparent background theme so the layout draws its own frame; touching
            // outside cancels, and the window sits centred vertically.
            Dialog dialog = new Dialog(Activity, Resource.Style.TransparentBackGroundDialogTheme);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Window.SetGravity(GravityFlags.CenterVertical);

            return dialog;
        }

        /// <summary>
        /// Splits the reminder offset, stored in minutes, into hours and minutes; for example 135
        /// gives 2 hours and 15 minutes.
        /// </summary>
        private void UpdateNotificationString()
        {
            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvNotificationString))
            {
                int notificationHour = item.Notification / 60;
                int notificationMinute = item.Notification % 60;
                child.Text = $"{Resources.GetString(Resource.String.notificationDescription1)} {notificationHour} {Resources.GetString(Resource.String.hours)}. {notificationMinute} {Resources.GetString(Resource.String.minutes)}. {Resources.GetString(Resource.String.notificationDescription2)}";
            }
        }

        /// <summary>
        /// Builds the view from the model in a fixed order: header texts and time picker, title,
        /// location, button listeners, then recurring text and sizing, which must come last because
        /// ReSizeRootView measures the filled-in content.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.event_dlg_edit__, container, false) as ViewGroup;

            // A fragment made by the parameterless constructor has no model, so it returns the
            // bare layout and posts Dismiss to run after the view is attached.
            if (shouldBeClosed)
            {
                rootView.Post(() => Dismiss());

                return rootView;
            }

            UpdateNotificationString();

            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvEventDayProlog))
            {
                // Long date heading starts fully transparent; OnGlobalLayout fades it in only
                // while the keyboard is shown.
                child.Text = recurring.Date.ToLongDateString().ToUpper();
                child.Alpha = 0f;
            }
            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvEventDay))
            {
                child.Text = recurring.Date.Day.ToString();
            }
            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvEventMonth))
            {
                // Month numbers run 1 to 12 while the names array is indexed from 0, hence the
                // minus one.
                child.Text = Session.MonthGenitiveNames[recurring.Date.Month - 1].ToUpper();
            }
            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvEventDayOfWeek))
            {
                child.Text = recurring.Date.ToString("dddd");
            }
            using (TimePicker child = rootView.FindViewById<TimePicker>(Resource.Id.timePickerEventDateTime))
            {
                child.SetIs24HourView(Session.Instance.Is24HourFormat);
                child.Hour = item.Hour;
                child.Minute = item.Minute;

                // Создание класса, который обязательно должен быть удален, когда будет удалено окно.
                minuteIntervals = new MinuteIntervals(child);
            }

            using (EditText child = rootView.FindViewById<EditText>(Resource.Id.tbEventTitle))
            {
                child.RequestFocus();
                // An empty title is filled with a default text for the event type; types other
                // than stand, visit and service leave the field empty.
                if (String.IsNullOrEmpty(item.Title))
                {
                    switch (item.EventType)
                    {
                        case EventType.Stand:
                            child.Text = Resources.GetString(Resource.String.comboBoxItemStands);

                            break;
                        case EventType.Visit:
                            child.Text = Resources.GetString(Resource.String.comboBoxItemVisit);

                            break;
                        case EventType.Service:
                            child.Text = Resources.GetString(Resource.String.comboBoxItemServices);

                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    child.Text = item.Title;
                }
            }

            UpdateLocationView(item.Location);

            using (View child = rootView.FindViewById(Resource.Id.btnCancel))
            {
                child.SetOnClickListener(this);
            }
            using (View child = rootView.FindViewById(Resource.Id.btnAddEvent))
            {
                child.SetOnClickListener(this);
            }
            using (View child = rootView.FindViewById(Resource.Id.btnSelectLocation))
            {
                child.SetOnClickListener(this);
            }
            using (View child = rootView.FindViewById(Resource.Id.btnNotification))
            {
                child.SetOnClickListener(this);
            }
            using (View child = rootView.FindViewById(Resource.Id.btnReccuring))
            {
                child.SetOnClickListener(this);

                // Both recurring labels start hidden; UpdateRecurring makes the date range visible
                // and shows the status text only for weekly or monthly repeats.
                using (View statusView = child.FindViewById<TextView>(Resource.Id.tvStatusRecurring)) { statusView.Visibility = ViewStates.Invisible; }
                using (View dateView = child.FindViewById<TextView>(Resource.Id.tvDateRangeOfRecurring)) { dateView.Visibility = ViewStates.Invisible; }
            }

            using (View child = rootView.FindViewById(Resource.Id.btnSelectContact))
            {
                child.SetOnClickListener(this);
            }

            // UpdateRecurring returns true only when the content is still taller than the display
            // after every shrink step; keyboard handling is set up only when the content fits.
            if (!UpdateRecurring(recurring))
            {
                // The 200 ms wait runs off the UI thread, then the rest is posted back to it; both
                // the worker and the posted action check rootView because the dialog may be
                // destroyed meanwhile.
                ThreadStart threadStart = new ThreadStart(() =>
                {
                    try
                    {
                        Thread.Sleep(200);
                        if (rootView != null && rootView.Handle != IntPtr.Zero) { 
                            Activity?.RunOnUiThread(() =>
                            {
                                if (rootView == null) return;
                                rootView.ViewTreeObserver.AddOnGlobalLayoutListener(this);

                                // Called once directly so the panels start in the right state
                                // without waiting for the next layout pass.
                                OnGlobalLayout();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in the delayed setup are logged and otherwise ignored, so the
                        // dialog still works without keyboard animation.
                        LogHelper.Log(this, "::doGlobalLayoutStart", ex.Message);
                    }
                });

                layoutThread = new System.Threading.Thread(threadStart);
                layoutThread.Start();
            }

            return rootView;
        }

        /// <summary>
        /// Перерасчитывает размеры для RootView с добавочным отступом относительно его высоты
        /// </summary>
        private void RecalcRootViewSize(ref int width, ref int height, int dh = 0)
        {
            // A measure spec of 0 means unspecified, so the view reports its natural size; dh adds
            // extra height, here the button panel.
            rootView.Measure(0, 0);
            width = rootView.MeasuredWidth;
            height = rootView.MeasuredHeight + dh;

            // Width is first raised to match the display aspect ratio in both directions, then
            // capped at the display width. Example on a 1080x1920 display with a measured size of
            // 600x1000 and dh 100: height is 1100, tW is 618 and then 1955, so width becomes 1955
            // and is capped to 1080.
            int tW = height * DensityExtensions.DisplayWidth(Activity) / DensityExtensions.DisplayHeight(Activity);
            width = width > tW ? width : tW;

            tW = height * DensityExtensions.DisplayHeight(Activity) / DensityExtensions.DisplayWidth(Activity);
            width = width > tW ? width : tW;
            width = width > DensityExtensions.DisplayWidth(Activity) ? width = DensityExtensions.DisplayWidth(Activity) : width;
            // Integer percent of display height left free; when the content is within 18 percent
            // of the display, it is snapped to full size. A negative value, meaning taller than
            // the display, is not snapped. In the example, height 1100 leaves 42 percent, so it
            // stays 1100, while width 1080 leaves 0 percent and is set to the display width.
            int percent = 100 * (DensityExtensions.DisplayHeight(Activity) - height) / DensityExtensions.DisplayHeight(Activity);
            if (percent <= 18 && percent >= 0)
            {
                height = DensityExtensions.DisplayHeight(Activity);
            }

            percent = 100 * (DensityExtensions.DisplayWidth(Activity) - width) / DensityExtensions.DisplayWidth(Activity);
            if (percent <= 18 && percent >= 0)
            {
                width = DensityExtensions.DisplayWidth(Activity);
            }

        }


        /// <summary>
        /// Изменяет размер RootView согласно его содержимому
        /// </summary>
        /// <returns>Результат операции, Истина - Пиришлось вносить изменения в содержимое</returns>
        private bool ReSizeRootView()
        {
            // Shrinks the layout step by step and stops as soon as it fits: smaller time picker,
            // then show the day number and hide the status row, then hide the notification button.
            // The result is whether the height still exceeds the display after the last step that
            // ran.
            bool result = false;

            int width = 0, height = 0, buttonPanelHeight = 0;

            // The button panel is measured separately and its height is added to every size
            // calculation.
            using (var buttonPanel = rootView.FindViewById(Resource.Id.llButtonPanel))
            {
                buttonPanel.Measure(0, 0);
                buttonPanelHeight = buttonPanel.MeasuredHeight;
            }

            // Resetting the date-time column to wrap content before measuring drops the fixed size
            // a previous call may have set, so repeated calls measure the real content.
            if (rootView.LayoutParameters != null)
            {
                using (var leftLayout = rootView.FindViewById(Resource.Id.llDateTimeField))
                {
                    using (var layoutParams = new LinearLayout.LayoutParams(
                        ViewGroup.LayoutParams.WrapContent,
                        ViewGroup.LayoutParams.WrapContent))
                    {
                        leftLayout.LayoutParameters.Dispose();
                        leftLayout.LayoutParameters = layoutParams;
                    }
                }
            }

            RecalcRootViewSize(ref width, ref height, dh: buttonPanelHeight);

            // Compares against the full display height; RecalcRootViewSize has already snapped
            // heights within 18 percent below it.
            result = height > DensityExtensions.DisplayHeight(Activity);

            if (result)
            {
                using (var timePicker = rootView.FindViewById<TimePicker>(Resource.Id.timePickerEventDateTime))
                {
                    // The picker is fixed at 80 percent of its natural measured height.
                    timePicker.Measure(0, 0);
                    using (var layoutParams = new LinearLayout.LayoutParams(
                        ViewGroup.LayoutParams.MatchParent,
                        (int)(timePicker.MeasuredHeight * 0.8f)))
                    {
                        timePicker.LayoutParameters = layoutParams;
                    }
                }

                RecalcRootViewSize(ref width, ref height, dh: buttonPanelHeight);
                result = height > DensityExtensions.DisplayHeight(Activity);
            }

            if (result)
            {
                using (View child = rootView.FindViewById(Resource.Id.tvEventDay))
                {
                    // The day number view is made visible in this step and the status row is
                    // hidden.
                    child.Visibility = ViewStates.Visible;
                }

                // Скрытие строки статуса
                using (View child = rootView.FindViewById(Resource.Id.llStatusEvent))
                {
                    child.Visibility = ViewStates.Gone;
                }

                RecalcRootViewSize(ref width, ref height, dh: buttonPanelHeight);
                result = height > DensityExtensions.DisplayHeight(Activity);

                if (result)
                {
                    // Скрытие кнопки уведомления.
                    using (View child = rootView.FindViewById(Resource.Id.btnNotification))
                    {
                        child.Visibility = ViewStates.Gone;
                    }

                    RecalcRootViewSize(ref width, ref height, dh: buttonPanelHeight);
                    result = height > DensityExtensions.DisplayHeight(Activity);
                }
            }

            // The final width and height, whether or not the content fits, become a fixed size on
            // the date-time column.
            using (var leftLayout = rootView.FindViewById(Resource.Id.llDateTimeField))
            {
                using (var layoutParams = new LinearLayout.LayoutParams(width, height))
                {
                    leftLayout.LayoutParameters.Dispose();
                    leftLayout.LayoutParameters = layoutParams;
                }
            }

            return result;
        }

        /// <summary>
        /// Представления системы повторений
        /// </summary>
        /// <param name="recurring">Данные системы повторений</param>
        /// <returns>Результат операции, Истина - Пришлось вносить изменения в содержимое</returns>
        private bool UpdateRecurring(Recurring recurring)
        {
            // Writes the repeat type caption, optional end date and a status line into the
            // recurring button, then re-sizes the layout because these texts can change its
            // height.
            using (View child = rootView.FindViewById(Resource.Id.btnReccuring))
            {
                using (TextView textView = child.FindViewById<TextView>(Resource.Id.tvReccuringGlobalCaption))
                {
                    textView.Text = RecurringTypeHelper.ToString(recurring.RecurringType, Activity).ToUpper();
                    using (TextView dateView = child.FindViewById<TextView>(Resource.Id.tvDateRangeOfRecurring))
                    {
                        // The end date is shown only for a repeating type that has a finish date,
                        // formatted day.month.year; otherwise the label is blanked but stays
                        // visible.
                        dateView.Text = (recurring.FinishDate.HasValue && recurring.RecurringType != RecurringType.EventOnce) ? string.Format(Resources.GetString(Resource.String.recurDateRange), recurring.FinishDate.Value.ToString("dd.MM.yyyy")) : String.Empty;
                        dateView.Visibility = ViewStates.Visible;
                    }

                    using (TextView statusView = child.FindViewById<TextView>(Resource.Id.tvStatusRecurring))
                    {
                        statusView.Text = string.Empty;
                        statusView.Visibility = ViewStates.Invisible;
                    }

                    // Weekly repeats list the chosen weekday names in the status line.
                    if (recurring.RecurringType == RecurringType.EveryWeek)
                    {
                        using (TextView statusView = child.FindViewById<TextView>(Resource.Id.tvStatusRecurring))
                        {
                            statusView.Text = string.Format(Resources.GetString(Resource.String.recurringDescriptionStatusWeek), recurring.EveryWeek.NamesOfDays);
                            statusView.Visibility = ViewStates.Visible;
                        }
                    }

                    if (recurring.RecurringType == RecurringType.EveryMonth)
                    {
                        using (TextView statusView = child.FindViewById<TextView>(Resource.Id.tvStatusRecurring))
                        {
                            if (recurring.EveryMonth.Day.HasValue)
                            {
                                statusView.Text = string.Format(Resources.GetString(Resource.String.recurringDescriptionStatusMonthDay), recurring.EveryMonth.Day.Value);
                            }

                            // When both a month day and a weekday are set, the weekday text is
                            // written last and replaces the day text. The weekday name is looked
                            // up one slot past WeekDay in the names array.
                            if (recurring.EveryMonth.WeekDay.HasValue)
                            {
                                statusView.Text = string.Format(Resources.GetString(Resource.String.recurringDescriptionStatusMonthWeek), Session.FullWeekDaysNames[recurring.EveryMonth.WeekDay.Value + 1].ToUpper());
                            }

                            statusView.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }

            return ReSizeRootView();
        }

        /// <summary>
        /// Обновить представление поля Location
        /// </summary>
        /// <param name="locationName">Название места для встречи</param>
        private void UpdateLocationView(string locationName)
        {
            using (TextView child = rootView.FindViewById<TextView>(Resource.Id.tvLocationText))
            {
                child.Text = locationName;
            }
        }

        /// <summary>
        /// Перерасчитать эффективную высоту
        /// </summary>
        /// <returns></returns>
        private int ComputeUsableHeight()
        {
            int result = 0;
            // Height of the window area the system leaves visible; it shrinks when the soft
            // keyboard covers part of the window.
            using (Rect r = new Rect())
            {
                rootView.GetWindowVisibleDisplayFrame(r);
                result = (r.Bottom - r.Top);
            }

            return result;
        }

        /// <summary>
        /// Runs on every layout pass once registered, and once directly after the startup delay.
        /// The keyboard counts as open when the visible frame is shorter than the root view.
        /// </summary>
        public void OnGlobalLayout()
        {
            int llBottomHeight = 0;

            int usableHeightNow = ComputeUsableHeight();
            bool hasKeyboard = usableHeightNow < rootView.Height;

            Android.Animation.ITimeInterpolator  linearInterpolator = Session.Instance.LinearInterpolator;

            // Fades in opposite directions: the long date heading goes to 1 and the status row to
            // 0 while the keyboard is open, and the reverse when it closes.
            float alpha = hasKeyboard ? 0 : 1;
            using (View child = rootView.FindViewById<TextView>(Resource.Id.tvEventDayProlog))
            {
                child.Animate().SetInterpolator(linearInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime).Alpha(1-alpha).Start();
            }

            using (View child = rootView.FindViewById(Resource.Id.llStatusEvent))
            {
                llBottomHeight = child.Height;
                child.Animate().SetInterpolator(linearInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime / 2).Alpha(alpha).Start();
            }

            // The content is lifted by the status row height, which is read before its fade
            // starts, so it moves into the space the row gives up.
            int translationY = hasKeyboard ? -llBottomHeight : 0;

            using (View child = rootView.FindViewById(Resource.Id.llEventContent))
            {
                child.Animate().SetInterpolator(linearInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime / 2).TranslationY(translationY).Start();
            }
            using (View child = rootView.FindViewById(Resource.Id.llButtonPanel))
            {
                // The button panel moves up by the covered height; for example, a 1200 px root
                // with 800 px visible moves the panel to -400 so it stays above the keyboard.
                child.Animate().SetInterpolator(linearInterpolator).SetDuration(Session.Instance.ConfigShortAnimTime / 2).TranslationY(hasKeyboard ? usableHeightNow - rootView.Height : 0).Start();
            }
        }

        /// <summary>
        /// Each button id is checked with its own if, so only the matching branch runs for a given
        /// view.
        /// </summary>
        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.btnSelectContact)
            {
                using (PopupMenu popup = new PopupMenu(Activity, v))
                {
                    popup.MenuInflater.Inflate(Resource.Menu.popup_event, popup.Menu);

                    // The remove contact entry is offered only when a contact is attached.
                    if (!item.ContactId.HasValue)
                    {
                        popup.Menu.RemoveItem(Resource.Id.action_remove_contact);
                    }

                    popup.SetOnMenuItemClickListener(this);
                    popup.Show();
                }
            }

            if (v.Id == Resource.Id.btnAddEvent)
            {
                using (EditText child = View.FindViewById<EditText>(Resource.Id.tbEventTitle))
                {
                    child.RequestFocus();
                    // A title that is blank after trimming shows an alert and returns, leaving the
                    // model unchanged and the dialog open.
                    if (String.IsNullOrEmpty(child.Text.Trim()))
                    {
                        using (AlertDialog.Builder alert = new AlertDialog.Builder(Activity))
                        {
                            alert
                                .SetTitle(Resources.GetString(Resource.String.h_alert))
                                .SetMessage(Resources.GetString(Resource.String.expMessage))
                                .SetPositiveButton(Resources.GetString(Resource.String.cancel), (sender, args) =>
                                {
                                (sender as IDialogInterface).Cancel();
                            });
                            using (AlertDialog exp = alert.Create())
                            {
                                exp.Show();

                                return;
                            }
                        }
                    }
                    using (TimePicker timePicker = View.FindViewById<TimePicker>(Resource.Id.timePickerEventDateTime))
                    {
                        item.Hour = (short)timePicker.Hour;
                        // The minute is read through minuteIntervals rather than straight from the
                        // picker.
                        item.Minute = (short)minuteIntervals.GetMinute(timePicker);
                    }
                    using (EditText eventTitle = View.FindViewById<EditText>(Resource.Id.tbEventTitle))
                    {
                        item.Title = eventTitle.Text;
                    }

                    // The model is updated before the handler runs, so the handler sees the new
                    // time and title; location, contact and reminder were already written by their
                    // own callbacks.
                    eventPositive.Invoke(this, new RecurringArgs(recurring));

                    Dismiss();
                }
            }

            if (v.Id == Resource.Id.btnSelectLocation)
            {
                DoLocation();
            }
            if (v.Id == Resource.Id.btnNotification)
            {
                DoNotification();
            }
            if (v.Id == Resource.Id.btnCancel)
            {
                Dialog.Cancel();
            }

            if (v.Id == Resource.Id.btnReccuring)
            {
                using (AlertDialog.Builder alert = new AlertDialog.Builder(Activity))
                {
                    alert
                        .SetTitle(Resource.String.questionRecurringEvent)
                        .SetNegativeButton(Resources.GetString(Resource.String.dialogCancel), (sender, args) =>
                        {
                        (sender as IDialogInterface).Cancel();
                    });

                    // With no repeat type yet, the first array entry, the one-off option, is
                    // dropped, so list positions 0 to 2 map to daily, weekly and monthly.
                    if (recurring.RecurringType == RecurringType.NotFound)
                    {
                        List<string> variants = Resources.GetStringArray(Resource.Array.recurringVariantEvent).ToList();
                        variants.RemoveAt(0);

                        alert.SetSingleChoiceItems(
                            variants.ToArray(),
                            -1,
                            (sender, args) =>
                            {
                                switch (args.Which)
                                {
                                    case 0:
                                        ApplyRecurrentingDaily();
                                        break;
                                    case 1:
                                        ApplyRecurrentingWeekly();
                                        break;
                                    case 2:
                                        ApplyRecurrentingMonthly();
                                        break;
                                    default:
                                        break;
                                }

                                (sender as IDialogInterface).Dismiss();
                            });
                    }
                    else
                    {
                        // Otherwise the full list is shown with the current type's integer value
                        // as the checked row, and positions 0 to 3 map to once, daily, weekly and
                        // monthly.
                        alert.SetSingleChoiceItems(
                            Resource.Array.recurringVariantEvent,
                            (int)recurring.RecurringType,
                            (sender, args) =>
                            {
                            switch (args.Which)
                                {
                                    case 0:
                                        ApplyRecurrentingOnce();
                                        break;
                                    case 1:
                                        ApplyRecurrentingDaily();
                                        break;
                                    case 2:
                                        ApplyRecurrentingWeekly();
                                        break;
                                    case 3:
                                        ApplyRecurrentingMonthly();
                                        break;
                                    default:
                                        break;
                                }

                                (sender as IDialogInterface).Dismiss();
                            });
                    }

                    using (AlertDialog dlg = alert.Create())
                    {
                        dlg.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the contact picker result; other request codes and non-OK results go straight to
        /// the base class.
        /// </summary>
        [Obsolete]
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (shouldBeClosed)
            {
                return;
            }

            if ((resultCode == (int)Result.Ok) && requestCode == DeviceAction.CONTACT_PICKER_RESULT)
            {
                using (ICursor cursor = Activity.ContentResolver.Query(data.Data, null, null, null, null))
                if (cursor.MoveToFirst())
                {

                    // Reads the contact id and display name from the first row of the returned
                    // contact URI.
                    item.ContactId = cursor.GetInt(cursor.GetColumnIndexOrThrow("_id"));
                    string contactNameBeforeChange = item.ContactName;
                    item.ContactName = cursor.GetString(cursor.GetColumnIndexOrThrow("display_name"));

                    using (EditText eventTitle = rootView.FindViewById<EditText>(Resource.Id.tbEventTitle))
                    {
                        // An empty title of a visit event gets a default phone visit text first,
                        // so the name has something to follow.
                        if (item.EventType == EventType.Visit && String.IsNullOrEmpty(eventTitle.Text))
                        {
                            eventTitle.Text = Resources.GetString(Resource.String.PhoneVisitEvent);
                        }
                        // With a previous contact, its name is swapped for the new one inside the
                        // title; with none, the new name is appended after a space. For example,
                        // title "Visit" and picked name N gives "Visit N", and picking M later
                        // gives "Visit M".
                        eventTitle.Text = !string.IsNullOrEmpty(contactNameBeforeChange) ? eventTitle.Text.Replace(contactNameBeforeChange, item.ContactName) : $"{eventTitle.Text} {item.ContactName}";
                    }
                }
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// The parameter shadows the item field, so the model is reached through this.item here.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.action_choose_contact)
            {
                DeviceAction.OpenContacts(this);
            }
            if (item.ItemId == Resource.Id.action_remove_contact)
            {
                using (EditText eventTitle = rootView.FindViewById<EditText>(Resource.Id.tbEventTitle))
                {
                    string contactNameBeforeChange = this.item.ContactName;
                    this.item.ContactId = null;
                    this.item.ContactName = string.Empty;
                    // The old contact name is removed from the title by replacing it with the now
                    // empty name.
                    eventTitle.Text = eventTitle.Text.Replace(contactNameBeforeChange, this.item.ContactName);
                }
            }
            if (item.ItemId == Resource.Id.action_change_location)
            {
                DoLocation();
            }

            // Returns true for every menu item, marking the click as handled.
            return true;
        }

        /// <summary>
        /// Only the one-off choice is applied directly; the other repeat types open the recurring
        /// sub-dialog.
        /// </summary>
        private void ApplyRecurrentingOnce()
        {
            recurring.RecurringType = RecurringType.EventOnce;
            UpdateRecurring(recurring);
        }

        private void ApplyRecurrentingDaily()
        {
            using (FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                // The callback replaces the stored recurring object with the one the sub-dialog
                // returns and redraws the recurring labels.
                EventDlgRecurring dlgRec = new EventDlgRecurring(recurring, delegate (object sender, RecurringArgs args)
                {
                    recurring = args.Recurring;

                    UpdateRecurring(args.Recurring);
                });
                // The type is set after the sub-dialog is created but before it is shown, and
                // stays set even if that dialog gives no result.
                recurring.RecurringType = RecurringType.EveryDay;
                dlgRec.Show(transaction, null);
            }
        }
        private void ApplyRecurrentingWeekly()
        {
            using (FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                EventDlgRecurring dlgRec = new EventDlgRecurring(recurring, delegate (object sender, RecurringArgs args)
                {
                    recurring = args.Recurring;

                    UpdateRecurring(args.Recurring);
                });
                // Same flow as the daily choice, with the weekly type.
                recurring.RecurringType = RecurringType.EveryWeek;
                dlgRec.Show(transaction, null);
            }
        }

        private void ApplyRecurrentingMonthly()
        {
            using (FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                EventDlgRecurring dlgRec = new EventDlgRecurring(recurring, delegate (object sender, RecurringArgs args)
                {
                    recurring = args.Recurring;

                    UpdateRecurring(args.Recurring);
                });
                // Same flow as the daily choice, with the monthly type.
                recurring.RecurringType = RecurringType.EveryMonth;
                dlgRec.Show(transaction, null);
            }
        }

        private void DoLocation()
        {
            using (FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                LocationDlg dlgLoc = new LocationDlg(
                    location: item.Location,
                    eventPositive: delegate (object sender, LocationArgs args)
                    {
                        // A null location from the picker clears the model's location and the
                        // shown text.
                        item.Location = args.Location?.LocationName;
                        UpdateLocationView(item.Location);
                    }
                );
                dlgLoc.Show(transaction, null);
            }
        }

        private void DoNotification()
        {
            using (FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction())
            {
                EventDlgNotification dlgNotify = new EventDlgNotification(item.Notification,
                    delegate (int minutes)
                    {
                        // The new reminder offset, in minutes, is stored and the description text
                        // rebuilt from it.
                        item.Notification = minutes;
                        UpdateNotificationString();
                    });
                dlgNotify.Show(transaction, null);
            }
        }
    }
}
