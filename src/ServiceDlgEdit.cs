/*
 * Shows a dialog with the year and month of a given date and lets the user edit the comment of a
 * ServiceModel. OnCreateView fills the labels and the note field from the constructor arguments,
 * registers this fragment for both buttons, and sizes the dialog container by measuring the
 * layout. The right button writes the edited text back into the same ServiceModel instance, passes
 * it to the handler and dismisses. The left button cancels.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    public class ServiceDlgEdit : DialogLockFragment, View.IOnClickListener
    {
        /// <summary>
        /// Edited in place: OnClick overwrites its Comment before raising the event.
        /// </summary>
        private readonly ServiceModel service;

        private ViewGroup rootView;

        private EventHandler<ServiceArgs> eventPositive;

        private DateTime currentDate { get; set; }

        public ServiceDlgEdit(DateTime currentDate, ServiceModel service, EventHandler<ServiceArgs> eventPositive)
        {
            this.currentDate = currentDate;
            this.service = service;
            this.eventPositive = eventPositive;
        }

        public override void OnDestroy()
        {
            // The null check lets OnDestroy run even when no view was ever created.
            if (this.rootView != null)
            {
                using (View view = this.rootView.FindViewById(Resource.Id.Btn_Left)) view.SetOnClickListener(null);
                using (View view = this.rootView.FindViewById(Resource.Id.Btn_Right)) view.SetOnClickListener(null);
                this.rootView.RemoveAllViews();
                this.rootView.Dispose();
                this.rootView = null;
            }
            base.OnDestroy();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = new Dialog(this.Activity, Resource.Style.FullScreenDialogStyle);
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Window.SetGravity(GravityFlags.CenterVertical);
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.rootView = inflater.Inflate(Resource.Layout.ServiceDlgEdit, container, false) as ViewGroup;
            using (View continer = this.rootView.FindViewById(Resource.Id.ViewContiner))
            {
                using (TextView text = continer.FindViewById<TextView>(Resource.Id.TV_DateYear))
                {
                    text.Text = this.currentDate.Year.ToString();
                }
                using (TextView text = continer.FindViewById<TextView>(Resource.Id.TV_DateMonth))
                {
                    // Full month name in the current culture, upper-cased.
                    text.Text = this.currentDate.ToString("MMMM").ToUpper();
                }
            }
            using (EditText text = this.rootView.FindViewById<EditText>(Resource.Id.ET_Note))
            {
                text.Text = this.service.Comment;
            }
            using (View btn = this.rootView.FindViewById(Resource.Id.Btn_Left)) btn.SetOnClickListener(this);
            using (View btn = this.rootView.FindViewById(Resource.Id.Btn_Right)) btn.SetOnClickListener(this);
            // RecalcRootViewSize may stretch the measured height to the full display; the width is
            // then derived from that height.
            int width = 0;
            int height = 0;

            this.RecalcRootViewSize(ref width, ref height);

            // If the layout is taller than the display, the date labels are hidden and the layout
            // is measured again. The height is then clamped to the display, and the width is
            // scaled by the display's aspect ratio and capped at its width.
            if (height > this.Activity.DisplayHeight())
            {
                height = this.Activity.DisplayHeight();

                using (View view = this.rootView.FindViewById(Resource.Id.ViewContiner)) view.Visibility = ViewStates.Gone;

                this.RecalcRootViewSize(ref width, ref height);

                height = (height > this.Activity.DisplayHeight()) ? this.Activity.DisplayHeight() : height;
                width = (height * this.Activity.DisplayWidth()) / this.Activity.DisplayHeight();
                width = (width > this.Activity.DisplayWidth()) ? this.Activity.DisplayWidth() : width;

            }
            else width = (height > this.Activity.DisplayWidth()) ? this.Activity.DisplayWidth() : height;

            using (View view = this.rootView.FindViewById(Resource.Id.ContainerDlg))
            using (LinearLayout.LayoutParams parameter = new LinearLayout.LayoutParams(width, height))
            {
                view.LayoutParameters.Dispose();
                view.LayoutParameters = parameter;
            }
            return this.rootView;
        }

        /// <summary>
        /// Measures the root view unconstrained and stretches the height to the full display when
        /// the unused share of display height is between 0 and 36 percent. On a 1920 display, a
        /// measured height of 1300 leaves 32 percent, so it becomes 1920, while 1000 leaves 47
        /// percent and is kept. A layout taller than the display gives a negative share and is left
        /// as is. The width stays as measured.
        /// </summary>
        private void RecalcRootViewSize(ref int width, ref int height)
        {
            this.rootView.Measure(0, 0);
            width = this.rootView.MeasuredWidth;
            height = this.rootView.MeasuredHeight;

            int per = (100 * (this.Activity.DisplayHeight() - height)) / this.Activity.DisplayHeight();
            if (per <= 36 && per >= 0)
            {
                height = this.Activity.DisplayHeight();
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.Btn_Right)
            {
                using (EditText text = this.rootView.FindViewById<EditText>(Resource.Id.ET_Note))
                {
                    this.service.Comment = text.Text;
                }
                // The event carries the same model instance that was passed to the constructor.
                this.eventPositive(this, new ServiceArgs(this.service));
                this.Dismiss();
            }
            if (v.Id == Resource.Id.Btn_Left)
            {
                this.Dialog.Cancel();
            }
        }
    }
}
