/*
 * Shows a dialog that edits one ServiceItemModel: video, publications, hours, minutes, visits,
 * notes and, when a list of days is given, the day of the month. The constructor stores the date,
 * item, callback and optional days, OnCreate builds the day picker labels, and OnCreateView fills
 * the fields from the item, wires the plus/minus buttons and sizes the card to the screen. OnClick
 * copies the fields back into the same item, checks that the report is not empty and has a
 * duration, then calls eventPositive and dismisses. A delayed global layout listener and focus
 * handlers shift the fields when the soft keyboard covers them, and OnDestroy detaches the
 * listeners.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using System;

namespace Org.Fenvivel.JwPlanner {
    /// <summary>
    /// Serves as its own listener in three roles: clicks on its buttons, the OK button of its alert
    /// dialogs, and global layout changes of the root view.
    /// </summary>
    public class ServiceDlgItemEdit : DialogLockFragment, View.IOnClickListener, IDialogInterfaceOnClickListener, ViewTreeObserver.IOnGlobalLayoutListener {

        /// <summary>
        /// Edited in place on save; the same instance is handed to eventPositive.
        /// </summary>
        ServiceItemModel item;
        ViewGroup rootView;
        DateTime currentDate { get; set; }
        /// <summary>
        /// Null means fixed-date mode. Otherwise Days holds day-of-month numbers in currentDate's
        /// month, and the day picker's value is an index into it.
        /// </summary>
        ArrayDays days;
        bool isFixedDate { get { return days == null; } }
        /// <summary>
        /// One label per entry of days.Days, at the same index; filled in OnCreate and null in
        /// fixed-date mode.
        /// </summary>
        string[] displayValues;
        /// <summary>
        /// Invoked only after both checks in OnClick pass.
        /// </summary>
        EventHandler<ServiceItemArgs> eventPositive;

        public ServiceDlgItemEdit(DateTime currentDate, ServiceItemModel item, EventHandler<ServiceItemArgs> eventPositive, ArrayDays days = null) {
            this.currentDate = currentDate;
            this.item = item;
            this.days = days;
            this.eventPositive = eventPositive;
        }

        /// <summary>
        /// Detaches every click listener that OnCreateView attached, including the plus/minus
        /// pairs, by passing null through SetPlusSub. Buttons are looked up in view and number
        /// fields in rootView, which are the same view when called from OnDestroy.
        /// </summary>
        void NotificationsRemove(View view) {
            using (var btnClose = view.FindViewById(Resource.Id.btnSecClose)) {
                btnClose.SetOnClickListener(null);
            }
            using (var btnPositive = view.FindViewById(Resource.Id.btnSecPositive)) {
                btnPositive.SetOnClickListener(null);
            }
            using (var btnMagRemove = view.FindViewById(Resource.Id.btnMagRemove)) {
                btnMagRemove.SetOnClickListener(null);
            }

            using (var numVideo = rootView.FindViewById<EditText>(Resource.Id.etSecVideo)) {
                SetPlusSub(numVideo, null);
            }
            using (var numMag = rootView.FindViewById<EditText>(Resource.Id.etSecMag)) {
                SetPlusSub(numMag, null);
            }
            using (var numHours = rootView.FindViewById<EditText>(Resource.Id.etSecHours)) {
                SetPlusSub(numHours, null);
            }
            using (var numMins = rootView.FindViewById<EditText>(Resource.Id.etSecMins)) {
                SetPlusSub(numMins, null);
            }
            using (var numVisit = rootView.FindViewById<EditText>(Resource.Id.etSecVis)) {
                SetPlusSub(numVisit, null);
            }
        }

        public override void OnDestroy() {
            // Listeners go first, while the views still exist. Setting rootView to null afterwards
            // makes the delayed post in OnCreateView skip its work if it fires late.
            rootView.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
            NotificationsRemove(rootView);

            if (rootView != null) {
                rootView.RemoveAllViews();
                rootView.Dispose();
                rootView = null;
            }
            base.OnDestroy();
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // A fixed date has no day picker, so no labels are needed.
            if (isFixedDate) return;

            DateTime today = DateTime.Today;

            displayValues = new string[days.Days.Length];
            for(int i = 0; i < days.Days.Length; i++) {
                // Each day number is combined with currentDate's year and month. The entry equal
                // to today gets the localized "today" label; others format in the current culture,
                // e.g. day 5 of March gives "05 MARCH (TUE)" in English.
                DateTime value = new DateTime(currentDate.Year, currentDate.Month, days.Days[i]);
                if(value == today) {
                    displayValues[i] = Resources.GetString(Resource.String.day_today).ToUpper();
                } else {
                    displayValues[i] = value.ToString("dd MMMM (ddd)").ToUpper();
                }
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState) {
            // Tapping outside cancels the dialog, and the soft keyboard stays hidden until a field
            // is touched.
            Dialog dialog = new Dialog(Activity, Resource.Style.Theme_Dialog_Translucent);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Window.SetGravity(GravityFlags.CenterVertical);
            dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            return dialog;
        }

        /// <summary>
        /// The plus and minus buttons are looked up in the field's parent. OnClick depends on that
        /// same parent holding the EditText at child index 1. Passing null removes the listeners.
        /// </summary>
        void SetPlusSub(View view, View.IOnClickListener onClickListener) {
            using(var btnPlus = (view.Parent as View).FindViewById(Resource.Id.btnPlus)) {
                btnPlus.SetOnClickListener(onClickListener);
            }
            using(var btnMinus = (view.Parent as View).FindViewById(Resource.Id.btnSub)) {
                btnMinus.SetOnClickListener(onClickListener);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            rootView = inflater.Inflate(Resource.Layout.dialog_edit_service_item, container, false) as ViewGroup;

            using(var layoutDate = rootView.FindViewById(Resource.Id.layoutDate)) {
                // The date row is hidden in fixed-date mode and on devices where Session reports
                // IsMobileDevice.
                layoutDate.Visibility = isFixedDate || Session.Instance.IsMobileDevice ? ViewStates.Gone : ViewStates.Visible;
            }

            using(var numDay = rootView.FindViewById<NumberPicker>(Resource.Id.npDay)) {
                if(isFixedDate) {
                    numDay.Visibility = ViewStates.Gone;
                } else {
                    DateTime today = DateTime.Today;

                    numDay.Visibility = ViewStates.Visible;

                    numDay.MinValue = 0;
                    numDay.MaxValue = days.Days.Length - 1;
                    // days.CurrentValue is preselected only when the dialog shows the current
                    // month and year; any other month starts at the first entry.
                    numDay.Value = currentDate.Month == today.Month && currentDate.Year == today.Year ? days.CurrentValue : 0;

                    numDay.WrapSelectorWheel = false;
                    numDay.SetDisplayedValues(displayValues);
                    // Blocking descendants stops the picker's inner text field from taking focus
                    // and opening the keyboard.
                    numDay.DescendantFocusability = DescendantFocusability.BlockDescendants;
                }
            }
            
            using(var fixedDate = rootView.FindViewById(Resource.Id.llFixedDate)) {
                // Invisible rather than Gone, so the row keeps its space when the picker is shown.
                fixedDate.Visibility = isFixedDate ? ViewStates.Visible : ViewStates.Invisible;

                if(isFixedDate) {
                    using(var day = fixedDate.FindViewById<TextView>(Resource.Id.tvDay)) {
                        day.Text = currentDate.Day.ToString();
                    }
                    using (var month = fixedDate.FindViewById<TextView>(Resource.Id.tvMonth)) {
                        // MonthGenitiveNames is zero-based, hence Month - 1.
                        month.Text = Session.MonthGenitiveNames[currentDate.Month - 1].ToUpper();
                    }
                }
            }
            
            using(var numNotes = rootView.FindViewById<EditText>(Resource.Id.etSecNotes)) {
                numNotes.Text = item.Notes;
            }
            using (var numVideo = rootView.FindViewById<EditText>(Resource.Id.etSecVideo)) {
                // A zero count shows as an empty field, and OnClick reads an empty field back as
                // zero. The same applies to the fields below.
                numVideo.Text = item.Video > 0 ? item.Video.ToString() : null;
                // The MinMaxInputFilter must stay at index 0: the plus and magazine handlers read
                // Max from GetFilters()[0].
                numVideo.SetFilters(new IInputFilter[] { new MinMaxInputFilter(0, 999) });
                SetPlusSub(numVideo, this);
            }
            using (var numMag = rootView.FindViewById<EditText>(Resource.Id.etSecMag)) {
                numMag.Text = item.Publications > 0 ? item.Publications.ToString() : null;
                numMag.SetFilters(new IInputFilter[] { new MinMaxInputFilter(0, 999) });
                SetPlusSub(numMag, this);
            }
            using (var numHours = rootView.FindViewById<EditText>(Resource.Id.etSecHours)) {
                numHours.Text = item.Hours > 0 ? item.Hours.ToString() : null;
                // Hours are limited to 0–24, minutes below to 0–59 and visits to 0–100.
                numHours.SetFilters(new IInputFilter[] { new MinMaxInputFilter(0, 24) });
                SetPlusSub(numHours, this);
            }
            using (var numMins = rootView.FindViewById<EditText>(Resource.Id.etSecMins)) {
                numMins.Text = item.Minutes > 0 ? item.Minutes.ToString() : null;
                numMins.SetFilters(new IInputFilter[] { new MinMaxInputFilter(0, 59) });
                SetPlusSub(numMins, this);
            }
            using (var numVisit = rootView.FindViewById<EditText>(Resource.Id.etSecVis)) {
                numVisit.Text = item.Visits > 0 ? item.Visits.ToString() : null;
                numVisit.SetFilters(new IInputFilter[] { new MinMaxInputFilter(0, 100) });
                SetPlusSub(numVisit, this);
            }
            using (var btnClose = rootView.FindViewById(Resource.Id.btnSecClose)) {
                btnClose.SetOnClickListener(this);
            }
            using (var btnPositive = rootView.FindViewById(Resource.Id.btnSecPositive)) {
                btnPositive.SetOnClickListener(this);
            }
            using (var btnMagRemove = rootView.FindViewById(Resource.Id.btnMagRemove)) {
                // A pending count of new magazines is offered as a one-tap addition to the
                // publications field. After a successful save the count is reset in the database.
                int newMagazines = Session.Instance.NewMagazines;
                if (newMagazines > 0) {
                    using (var textView = btnMagRemove.FindViewById<TextView>(Resource.Id.tvMagContent)) {
                        textView.Text = string.Format("+{0}", newMagazines.ToString());
                    }
                    btnMagRemove.SetOnClickListener(this);
                    btnMagRemove.Visibility = ViewStates.Visible;

                    Toast.MakeText(Activity, Resource.String.save_tip_recalc, ToastLength.Short).Show();
                } else {
                    btnMagRemove.Visibility = ViewStates.Invisible;
                }
            }
            using (var numDay = rootView.FindViewById(Resource.Id.npDay)) {
                // Measuring with 0 (unspecified) gives the picker's natural height, which is then
                // cut to 80%.
                numDay.Measure(0, 0);
                using (FrameLayout.LayoutParams parms = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, (int)(numDay.MeasuredHeight * 0.8f), GravityFlags.CenterHorizontal)) {
                    numDay.LayoutParameters = parms;
                }
            }

            int width = 0, height = 0;
            RecalcRootViewSize(ref width, ref height);
            
            // When the content is taller than the display, the month title is hidden to save space
            // and the size is measured again. Both sides are then clamped to the display.
            if (height > DensityExtensions.DisplayHeight(Activity)) {
                height = DensityExtensions.DisplayHeight(Activity);
                using (var dlgTitleDate = rootView.FindViewById(Resource.Id.tvMonth)) {
                    dlgTitleDate.Visibility = ViewStates.Gone;
                }
                RecalcRootViewSize(ref width, ref height);
                height = (height > DensityExtensions.DisplayHeight(Activity)) ? DensityExtensions.DisplayHeight(Activity) : height;
                width = (width > DensityExtensions.DisplayWidth(Activity)) ? DensityExtensions.DisplayWidth(Activity) : width;
            }
            using (var insetLayout = rootView.FindViewById(Resource.Id.llSecInset)) {
                using (LinearLayout.LayoutParams lParams = new LinearLayout.LayoutParams(width, height)) {
                    insetLayout.LayoutParameters.Dispose();
                    insetLayout.LayoutParameters = lParams;
                }
            }

            // Runs 100 ms later, once the dialog is laid out. The null and Handle checks skip the
            // work if the fragment was destroyed first. OnGlobalLayout is called once directly so
            // the initial state is applied without waiting for a layout change.
            new Handler(Looper.MainLooper).PostDelayed(() =>{
                if (rootView != null && rootView.Handle != IntPtr.Zero) {
                    rootView.ViewTreeObserver.AddOnGlobalLayoutListener(this);

                    OnGlobalLayout();
                }
            }, 100);

            // When hours, minutes or visits gains focus, the fields block is lifted by the height
            // of llSecDetailed. A second gain while already lifted puts it back to 0 because the
            // value toggles. Losing focus always resets it.
            EventHandler<View.FocusChangeEventArgs> FocusChanged = (v, f) => {
                int keyboardHeight = 0;
                using (var detailedLayout = rootView.FindViewById(Resource.Id.llSecDetailed)) {
                    if(detailedLayout == null)
                        return;
                    keyboardHeight = detailedLayout.Height;
                }

                using (var fieldView = rootView.FindViewById(Resource.Id.llSecFields)) {
                    if(fieldView == null)
                        return;
                    if(f.HasFocus) {
                        fieldView.TranslationY = fieldView.TranslationY == 0 ? -keyboardHeight : 0;
                    } else {
                        fieldView.TranslationY = 0;
                    }
                }
            };

            using(EditText numVisit = rootView.FindViewById<EditText>(Resource.Id.etSecVis)) {
                numVisit.FocusChange += FocusChanged;
            }
            using (EditText numMinutes = rootView.FindViewById<EditText>(Resource.Id.etSecMins)) {
                numMinutes.FocusChange += FocusChanged;
            }
            using (EditText numHours = rootView.FindViewById<EditText>(Resource.Id.etSecHours)) {
                numHours.FocusChange += FocusChanged;
            }

            return rootView;
        }

        /// <summary>
        /// Measures the unconstrained root view and adjusts it against the display. Traced for a
        /// 1080×1920 display and a 600×1000 measure: proportionalWidth is 562, so width stays 600.
        /// proportionalHeight is 1777, so width becomes 1777 and is clamped to 1080. Height is 47%
        /// short of the display and is kept. Width is 0% short and stays 1080.
        /// </summary>
        void RecalcRootViewSize(ref int width, ref int height) {
            rootView.Measure(0, 0);
            width = rootView.MeasuredWidth;
            height = rootView.MeasuredHeight;

            int proportionalWidth = (height * DensityExtensions.DisplayWidth(Activity)) / DensityExtensions.DisplayHeight(Activity);
            width = width > proportionalWidth ? width : proportionalWidth;
            int proportionalHeight = (height * DensityExtensions.DisplayHeight(Activity)) / DensityExtensions.DisplayWidth(Activity);
            width = width > proportionalHeight ? width : proportionalHeight;
            width = width > DensityExtensions.DisplayWidth(Activity) ? DensityExtensions.DisplayWidth(Activity) : width;

            int diffHeightPercent = ((DensityExtensions.DisplayHeight(Activity) - height) * 100) / DensityExtensions.DisplayHeight(Activity);
            // Snaps to the full display size when within 18% of it, e.g. a height of 1700 on 1920
            // gives (220*100)/1920 = 11, so it becomes 1920. A size larger than the display gives
            // a negative percentage and is not snapped.
            if (diffHeightPercent <= 18 && diffHeightPercent >= 0) {
                height = DensityExtensions.DisplayHeight(Activity);
            }
            int diffWidthPercent = ((DensityExtensions.DisplayWidth(Activity) - width) * 100) / DensityExtensions.DisplayWidth(Activity);
            if (diffWidthPercent <= 18 && diffWidthPercent >= 0) {
                width = DensityExtensions.DisplayWidth(Activity);
            }
        }

        public void OnClick(View v) {
            if(v.Id == Resource.Id.btnSecPositive) {
                if (!isFixedDate) {
                    using(var numDay = rootView.FindViewById<NumberPicker>(Resource.Id.npDay)) {
                        // The picker value is an index, so it is mapped back to the actual day
                        // number.
                        item.Day = days.Days[numDay.Value];
                    }
                }
                using (var numNotes = rootView.FindViewById<EditText>(Resource.Id.etSecNotes)) {
                    item.Notes = numNotes.Text;
                }
                using (var numVideo = rootView.FindViewById<EditText>(Resource.Id.etSecVideo)) {
                    // An empty field becomes 0. Any other text is parsed as a short, and the input
                    // filters keep it within the ranges set in OnCreateView.
                    item.Video = numVideo.Text.Length == 0 ? (short)0 : Convert.ToInt16(numVideo.Text);
                }
                using (var numMag = rootView.FindViewById<EditText>(Resource.Id.etSecMag)) {
                    item.Publications = numMag.Text.Length == 0 ? (short)0 : Convert.ToInt16(numMag.Text);
                }
                using (var numHours = rootView.FindViewById<EditText>(Resource.Id.etSecHours)) {
                    item.Hours = numHours.Text.Length == 0 ? (short)0 : Convert.ToInt16(numHours.Text);
                }
                using (var numMins = rootView.FindViewById<EditText>(Resource.Id.etSecMins)) {
                    item.Minutes = numMins.Text.Length == 0 ? (short)0 : Convert.ToInt16(numMins.Text);
                }
                using (var numVis = rootView.FindViewById<EditText>(Resource.Id.etSecVis)) {
                    item.Visits = numVis.Text.Length == 0 ? (short)0 : Convert.ToInt16(numVis.Text);
                }

                // An entry with all zeros and no notes is refused. The alert's OK goes to the
                // empty dialog handler, and the editor stays open with the values already copied
                // into item.
                if (item.Video == 0 && item.Publications == 0 && item.Hours == 0 && item.Minutes == 0 && string.IsNullOrEmpty(item.Notes) && item.Visits == 0) {
                    using (var builder = new AlertDialog.Builder(Activity)) {
                        builder.SetTitle(Resources.GetString(Resource.String.dlg_oops));
                        builder.SetMessage(Resources.GetString(Resource.String.empty_report));
                        builder.SetPositiveButton(Resources.GetString(Resource.String.btn_ok), this);
                        using (var alert = builder.Create()) {
                            alert.Show();
                        }
                    }
                    return;
                }
                // A non-empty entry still needs a duration: hours or minutes must be non-zero.
                if (item.Hours == 0 && item.Minutes == 0) {
                    using (var builder = new AlertDialog.Builder(Activity)) {
                        builder.SetTitle(Resources.GetString(Resource.String.dlg_oops));
                        builder.SetMessage(Resources.GetString(Resource.String.empty_duration));
                        builder.SetPositiveButton(Resources.GetString(Resource.String.btn_ok), this);
                        using (var alert = builder.Create()) {
                            alert.Show();
                        }
                    }
                    return;
                }
                // The callback runs before the magazine count is reset and the dialog dismissed.
                eventPositive(this, new ServiceItemArgs(item));

                if(Session.Instance.NewMagazines > 0) {
                    Session.Instance.SQL.ResetMagazinesCount();
                }

                Dismiss();
            }
            if(v.Id == Resource.Id.btnSecClose) {
                // Cancel, not Dismiss, so closing is reported as a cancellation and the item is
                // not passed to eventPositive.
                Dialog.Cancel();
            }

            // Minutes step by 5, other fields by 1. The sum is clamped to the filter's Max and
            // then rounded down to a multiple of the step. For example, 12 minutes gives 17, then
            // 15. At 57 minutes, 62 is clamped to 59, then rounded to 55.
            if(v.Id == Resource.Id.btnPlus) {
                var numValue = (v.Parent as ViewGroup).GetChildAt(1) as EditText;
                int value = string.IsNullOrEmpty(numValue.Text) ? 0 : Convert.ToInt16(numValue.Text);
                int max = (numValue.GetFilters()[0] as MinMaxInputFilter).Max;

                int step = 1;
                if(numValue.Id == Resource.Id.etSecMins) {//mins
                    step = 5;
                }
                value += step;
                value = value < max ? value : max;

                value = (value / step) * step;

                numValue.Text = value.ToString();
            }
            // Rounds up to the step before subtracting, so minutes land on multiples of 5. For
            // example, 12 rounds up to 15 and gives 10. 15 already fits and gives 10. 3 rounds up
            // to 5 and gives 0.
            if(v.Id == Resource.Id.btnSub) {
                var numValue = (v.Parent as ViewGroup).GetChildAt(1) as EditText;
                int value = string.IsNullOrEmpty(numValue.Text) ? 0 : Convert.ToInt16(numValue.Text);
                if(value > 0) {
                    int step = 1;
                    if (numValue.Id == Resource.Id.etSecMins) {//mins
                        step = 5;
                    }
                    int newValue = (value / step) * step;//round down
                    if(newValue < value) {
                        value = newValue + step;//round up
                    } else {
                        value = newValue;//exactly fit
                    }
                    value -= step;//step down

                    numValue.Text = value.ToString();
                }
                // Zero shows as an empty field, matching how OnCreateView displays zero counts.
                if(value == 0) {
                    numValue.Text = string.Empty;
                }
            }
            // Adds the pending new magazines to the publications field, clamped to its filter Max
            // of 999, then hides the button so the count can be added only once per dialog.
            if (v.Id == Resource.Id.btnMagRemove) {
                using (var btnMagRemove = rootView.FindViewById(Resource.Id.btnMagRemove)) {
                    // The publications field is found through the button's grandparent, not
                    // through rootView.
                    var numValue = ((btnMagRemove.Parent.Parent as View).FindViewById<EditText>(Resource.Id.etSecMag));
                    int value = string.IsNullOrEmpty(numValue.Text) ? 0 : Convert.ToInt16(numValue.Text);
                    int max = (numValue.GetFilters()[0] as MinMaxInputFilter).Max;

                    value += Session.Instance.NewMagazines;
                    value = value < max ? value : max;

                    numValue.Text = value.ToString();

                    btnMagRemove.Visibility = ViewStates.Invisible;
                }
            }
        }

        /// <summary>
        /// Required by IDialogInterfaceOnClickListener. It serves as the OK handler of the
        /// validation alerts, which only close themselves.
        /// </summary>
        public void OnClick(IDialogInterface dialog, int which) {
        }
        
        /// <summary>
        /// Returns the height of the window's visible display frame, which shrinks when the soft
        /// keyboard is shown.
        /// </summary>
        int ComputeUsableHeight() {
            int resizeHeight = 0;
            using (var r = new Rect()) {
                rootView.GetWindowVisibleDisplayFrame(r);
                resizeHeight = r.Bottom - r.Top;
            }
            return resizeHeight;
        }

        /// <summary>
        /// Treats the keyboard as covering the card only when the visible frame is shorter than the
        /// card and the card is at least as tall as the display. In that case the separator is
        /// hidden. Otherwise the separator is shown and any lift applied by the focus handler is
        /// undone.
        /// </summary>
        public void OnGlobalLayout() {
            int actualHeight = ComputeUsableHeight();
            int previewHeight;
            bool fromKeyboard = false;
            using (var card = rootView.FindViewById(Resource.Id.llSecInset)) {
                previewHeight = card.Height;
                fromKeyboard = actualHeight < previewHeight;
            }

            int displayHeight = DensityExtensions.DisplayHeight(Activity);
            fromKeyboard = previewHeight < displayHeight ? false : fromKeyboard;
            LinearInterpolator interpolator = Session.Instance.LinearInterpolator;

            using (var separator = rootView.FindViewById(Resource.Id.llSecSep)) {
                separator.Visibility = fromKeyboard ? ViewStates.Gone : ViewStates.Visible;
            }
            using (var fieldView = rootView.FindViewById(Resource.Id.llSecFields)) {
                if(!fromKeyboard) {
                    fieldView.TranslationY = 0;
                }
            }
        }

    }
}
