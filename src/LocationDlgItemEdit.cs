/*
 * Shows a dialog for editing a location's name on a LocationModel built from the caller's item.
 * Pressing deleteButton reads the field and refuses an empty name. Otherwise it passes the item to
 * eventPositive; if that handler throws, its message is shown in an alert, and if not, the dialog
 * is dismissed. okButton cancels without saving. An instance built with no arguments has no item
 * or handler, so it dismisses itself as soon as its view is created.
 */
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Org.Fenvivel.JwPlanner.Models;
using System;

namespace Org.Fenvivel.JwPlanner
{
    public class LocationDlgItemEdit : DialogLockFragment, View.IOnClickListener
    {
        /// <summary>
        /// A LocationModel built from the passed item; edits are written to this object and it is
        /// the one handed to eventPositive.
        /// </summary>
        readonly LocationModel item;
        ViewGroup rootView;
        EventHandler<LocationArgs> eventPositive;

        /// <summary>
        /// Without an item or handler the dialog cannot work, so shouldBeClosed makes OnCreateView
        /// dismiss it.
        /// </summary>
        public LocationDlgItemEdit()
        {
            shouldBeClosed = true;
        }

        public LocationDlgItemEdit(LocationModel item, EventHandler<LocationArgs> eventPositive)           
        {
            this.item = new LocationModel(item);            
            this.eventPositive = eventPositive;
        }

        public override void OnDestroy()
        {
            // rootView is null when OnCreateView never ran, so there is nothing to unhook.
            if (rootView != null)
            {
                using (var v = rootView.FindViewById(Resource.Id.okButton))
                    v.SetOnClickListener(null);

                using (var v = rootView.FindViewById(Resource.Id.deleteButton))
                    v.SetOnClickListener(null);

                rootView.RemoveAllViews();
                rootView.Dispose();
                rootView = null;
            }
            base.OnDestroy();
        }

        public override global::Android.App.Dialog OnCreateDialog(global::Android.OS.Bundle savedInstanceState)
        {
            var dialog = new global::Android.App.Dialog(Activity, Resource.Style.MyDialogTheme);
            // Tapping outside the dialog cancels it, the same as okButton.
            dialog.SetCanceledOnTouchOutside(true);
            dialog.Window.SetGravity(GravityFlags.CenterVertical);
            return dialog;
        }

        void SetLocationName()
        {
            using (var txtLocationName = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.LocationName))
                txtLocationName.Text = item.LocationName;
        }

        /// <summary>
        /// Fills the name field first, so the measured size includes its text, then applies that
        /// size to DialogContainer.
        /// </summary>
        void UpdateView()
        {
            SetLocationName();

            int width, height;
            RecalcRootViewSize(out width, out height);

            using (var v = rootView.FindViewById(Resource.Id.DialogContainer))
            using (var lp = new LinearLayout.LayoutParams(width, height))
            {
                // The old LayoutParams wrapper is disposed before it is replaced.
                v.LayoutParameters.Dispose();
                v.LayoutParameters = lp;
            }
        }

        /// <summary>
        /// Measures with unspecified specs (0, 0) and keeps the natural height. Width is raised to
        /// at least height × display width/height and height × display height/width, then capped at
        /// display width. For example, on a 1080×1920 display with a measured size of 600×400, the
        /// first bound is 225 and the second is 711, so the width becomes 711.
        /// </summary>
        void RecalcRootViewSize(out int width, out int height)
        {
            rootView.Measure(0, 0);
            width = rootView.MeasuredWidth;
            height = rootView.MeasuredHeight;

            int l = height * Activity.DisplayWidth() / Activity.DisplayHeight();
            width = width > l ? width : l;

            l = height * Activity.DisplayHeight() / Activity.DisplayWidth();
            width = width > l ? width : l;
            width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.LocationsEdit, container, false) as ViewGroup;
            if (shouldBeClosed)
            {
                // Dismiss is posted to run after view creation finishes instead of being called
                // inside it.
                rootView.Post(() =>
                    {
                        this.Dismiss();
                    });
                return rootView;
            }

            using (var v = rootView.FindViewById(Resource.Id.okButton))
                v.SetOnClickListener(this);

            using (var v = rootView.FindViewById(Resource.Id.deleteButton))
                v.SetOnClickListener(this);

            UpdateView();
            return rootView;
        }

        public void OnClick(View v)
        {
            // deleteButton is the save action in this dialog.
            if (v.Id == Resource.Id.deleteButton)
            {
                using (var txtLocationName = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.LocationName))
                    item.LocationName = txtLocationName.Text;

                if (string.IsNullOrEmpty(item.LocationName))
                {
                    // The alert's Close button dismisses the whole edit dialog, discarding the
                    // edit.
                    using (var builder = new Android.App.AlertDialog.Builder(Activity))
                    {
                        builder.SetTitle(Resources.GetString(Resource.String.app_name));
                        builder.SetMessage(Resources.GetString(Resource.String.pleaseInsertItemClose));
                        builder.SetPositiveButton(Resources.GetString(Resource.String.close), (sender, e) =>
                        {
                            this.Dismiss();
                        });
                        using (var alertDialog = builder.Create())
                        {
                            alertDialog.Show();
                        }
                    }

                    if (string.IsNullOrEmpty(item.LocationName))
                    {
                        // Focus goes back to the empty field while the alert is shown.
                        using (var txtLocationName = rootView.FindViewById<global::Android.Widget.EditText>(Resource.Id.LocationName))
                            txtLocationName.RequestFocus();
                        return;
                    }
                    return;
                }

                // An exception from the handler is shown as its message. The edit dialog then
                // stays open until the alert is closed, which dismisses it.
                try
                {
                    eventPositive(this, new LocationArgs(item));
                }
                catch (Exception ex)
                {
                    using (var builder = new Android.App.AlertDialog.Builder(Activity))
                    {
                        builder.SetTitle(Resources.GetString(Resource.String.app_name));
                        builder.SetMessage(ex.Message);
                        builder.SetPositiveButton(Resources.GetString(Resource.String.close), (sender, e) =>
                        {
                            this.Dismiss();
                        });
                        using (var alertDialog = builder.Create())
                        {
                            alertDialog.Show();
                            return;
                        }
                    }
                }

                // Reached only when the handler returned without throwing.
                this.Dismiss();
            }

            if (v.Id == Resource.Id.okButton)
            {
                this.Dialog.Cancel();
            }
        }
    }
}
