/*
 * Supplies the rows of the settings list from a list of SettingModel. The constructor drops four
 * entries from the loaded list. GetView fills a setting_item row with the setting's title, check
 * image and subtitle. It also records each row view it returns, so NotifyDataSetChanged and
 * Dispose can dispose them. Typed access goes through the indexer or the public items list,
 * because GetItem returns null.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Runtime;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using Java.Lang;
using Org.Fenvivel.JwPlanner;

namespace Org.Fenvivel.JwPlanner
{
    public class SettingAdapter : BaseAdapter<SettingModel>
    {
        private readonly FragmentActivity context;
        /// <summary>
        /// Shared with SettingAdapterHelper and NavSettingFragment, which reload this list in place
        /// and overwrite entries by position, so every position refers to the trimmed list.
        /// </summary>
        public readonly IList<SettingModel> items;
        /// <summary>
        /// Each distinct row view handed out by GetView, held until the next notify or disposal.
        /// </summary>
        private IList<View> views = new List<View>();


        public SettingAdapter(FragmentActivity context, IList<SettingModel> items)
        {
            this.context = context;

            // Removed Option
            items.RemoveAt(5);
            // With the call above, these four calls each shift later entries down, so they remove
            // the entries first at positions 5 to 8; a list with fewer than nine entries throws
            // ArgumentOutOfRangeException.
            items.RemoveAt(5);
            items.RemoveAt(5);
            items.RemoveAt(5);

            this.items = items;
            // The argument is only a starting capacity; the list is empty.
            this.views = new List<View>(11);
        }

        private void DisposeViews()
        {
            foreach (var item in views)
            {
                item.Dispose();
            }
            views.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DisposeViews();
            // The list is null from here on, so the adapter must not be notified or asked for
            // views after disposal.
            views = null;
        }

        public override void NotifyDataSetChanged()
        {
            // Tracked rows are disposed before the base call, so the redraw goes through GetView
            // again and tracking restarts from empty.
            DisposeViews();
            base.NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;
            // A recycled row is reused as is; only an empty slot inflates setting_item, with
            // attachToRoot false because the ListView adds the row itself.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.setting_item, parent, false);

            using (var tvTitle = view.FindViewById<TextView>(Resource.Id.TextTitle))
                tvTitle.Text = item.Title;

            using (var imgChk = view.FindViewById<ImageView>(Resource.Id.imgChk))
            {
                if (item.HasCheckBox == true)
                {
                    imgChk.Visibility = ViewStates.Visible;
                    var imgChkId = (item.AsBool == true) ? Resource.Drawable.checkbox_checked_green_material : Resource.Drawable.checkbox_unchecked_green_material;
                    using (var drawableChk = context.Resources.GetDrawable(imgChkId))
                        imgChk.SetImageDrawable(drawableChk);
                }
                else
                    imgChk.Visibility = ViewStates.Invisible;
            }

            using (var tvSubTitle = view.FindViewById<TextView>(Resource.Id.textDescription))
            {
                tvSubTitle.Text = item.SubTitle;
                tvSubTitle.Visibility = string.IsNullOrEmpty(item.SubTitle)
                    ? ViewStates.Gone
                    : ViewStates.Visible;
            }

            // The Contains check keeps a recycled row from being recorded twice.
            if (!views.Contains(view))
                views.Add(view);

            return view;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override SettingModel this[int index]
        {
            get { return items[index]; }
        }
    }
}
