/*
 * Shows a dialog for editing a duration as hours plus minutes, starting from a minute count and
 * reporting the new total through a callback. OnCreateView inflates the layout, sets range filters
 * on both fields, fills them from the minutes and hooks each field's plus and minus buttons to
 * OnClick. OnClick steps a field's value, cancels on okButton, or on deleteButton adds the fields
 * back into minutes and passes them to the listener. OnDestroy removes the same listeners and
 * releases the root view, so it needs OnCreateView to have run first.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using System;

namespace Org.Fenvivel.JwPlanner
{
    public class EventDlgNotification : DialogFragment, View.IOnClickListener
    {
        ViewGroup rootView;
        private Action<int> listener;
        private int minutes;

        /// <summary>
        /// minutes seeds the two fields; listener receives the recalculated total only when
        /// deleteButton is pressed.
        /// </summary>
        public EventDlgNotification(int minutes, Action<int> listener)
        {
            this.minutes = minutes;
            this.listener = listener;
        }

        public override void OnDestroy()
        {
            using (var v = rootView.FindViewById(Resource.Id.okButton))
                v.SetOnClickListener(null);

            using (var v = rootView.FindViewById(Resource.Id.deleteButton))
                v.SetOnClickListener(null);

            using (var v = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.hour))
                SetPlusSub(v, null);

            using (var v = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.minute))
                SetPlusSub(v, null);

            rootView.RemoveAllViews();
            rootView.Dispose();
            rootView = null;
            base.OnDestroy();
        }

        /// <summary>
        /// The plus and sub buttons are looked up under the field's parent, so each field gets its
        /// own pair. Passing null removes their listeners.
        /// </summary>
        private void SetPlusSub(View view, View.IOnClickListener onClickListener)
        {
            using (var v = (view.Parent as View).FindViewById(Resource.Id.plus))
                v.SetOnClickListener(onClickListener);

            using (var v = (view.Parent as View).FindViewById(Resource.Id.sub))
                v.SetOnClickListener(onClickListener);
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.plus)
            {
                // Expects the field to be the second child of the button's parent and its first
                // filter to be a MinMaxInputFilter, whose Max caps the result.
                var edit = (v.Parent as ViewGroup).GetChildAt(1) as EditText;
                var n = !string.IsNullOrEmpty(edit.Text) ? Convert.ToInt16(edit.Text) : 0;
                var max = (edit.GetFilters()[0] as MinMaxInputFilter).Max;

                // Step size is the configured picker interval when the grandparent is
                // timeEditInput, otherwise 1. For example, value 55 with max 59 and step 10 gives
                // 65, which is capped to 59.
                n += (v.Parent.Parent as View).Id == Resource.Id.timeEditInput ? Session.Instance.ConfigTimePickerInterval : 1;
                n = n < max ? n : max;

                edit.Text = n.ToString();
            }

            if (v.Id == Resource.Id.sub)
            {
                var edit = (v.Parent as ViewGroup).GetChildAt(1) as EditText;
                var n = !string.IsNullOrEmpty(edit.Text) ? Convert.ToInt16(edit.Text) : 0;

                if (n > 0)
                {
                    n -= (v.Parent.Parent as View).Id == Resource.Id.timeEditInput ? Session.Instance.ConfigTimePickerInterval : 1;
                    edit.Text = n.ToString();
                }

                // A value of exactly zero is shown as an empty field, and an empty field is read
                // back as zero.
                if (n == 0)
                {
                    edit.Text = string.Empty;
                }
            }

            // okButton closes the dialog without calling the listener.
            if (v.Id == Resource.Id.okButton)
            {
                this.Dialog.Cancel();
            }

            // Total is 60 × hours + minutes, with empty fields counted as 0. For example, hour "1"
            // and minute "30" give 90.
            if (v.Id == Resource.Id.deleteButton)
            {
                using (var txtHour = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.hour))
                {
                    Int16 n = txtHour.Text.Length > 0 ? Convert.ToInt16(txtHour.Text) : (Int16)0;
                    minutes = 60 * n;
                }
                using (var txtMinute = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.minute))
                    minutes += txtMinute.Text.Length == 0 ? 0 : Convert.ToInt16(txtMinute.Text);

                listener(minutes);

                this.Dialog.Dismiss();
            }
        }

        public override global::Android.App.Dialog OnCreateDialog(global::Android.OS.Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.SetTitle(this.Resources.GetString(Resource.String.NotificationInterval));
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.time_picker, container, false) as ViewGroup;

            using (var v = rootView.FindViewById(Resource.Id.okButton))
                v.SetOnClickListener(this);

            using (var v = rootView.FindViewById(Resource.Id.deleteButton))
                v.SetOnClickListener(this);

            using (var v = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.hour))
            {
                // Hours are limited to 0–24 and minutes to 0–59. OnClick depends on these filters
                // being first in the list.
                v.SetFilters(new Android.Text.IInputFilter[] { new MinMaxInputFilter(0, 24) });
                SetPlusSub(v, this);
                // For example, 90 minutes shows hour 1 and minute 30.
                v.Text = (minutes / 60).ToString();
            }

            using (var v = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.minute))
            {
                v.SetFilters(new Android.Text.IInputFilter[] { new MinMaxInputFilter(0, 59) });
                SetPlusSub(v, this);
                v.Text = (minutes % 60).ToString();
            }
            return rootView;
        }
    }
}
