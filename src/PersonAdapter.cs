/*
 * Binds a list of PersonModel to person rows and keeps that list in step with the database. The
 * adapter holds the list by reference and exposes it, and the PersonAdapterHelper extensions
 * change it: Add, Update and Remove each write through Session.Instance.SQL, and Load refills the
 * same list in place. Row views returned by GetView are tracked, and their wrappers are disposed
 * whenever the data set changes or the adapter is disposed.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;
using Java.Lang;
using System;
using System.Linq;
using Android.App;

namespace Org.Fenvivel.JwPlanner
{
	public class PersonAdapter : BaseAdapter<PersonModel>
	{
		readonly AndroidX.Fragment.App.FragmentActivity context;
		public readonly IList<PersonModel> items;
		protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
			DisposeViews();
			views = null;
		}
		/// <summary>
		/// Holds each distinct row view returned by GetView; a recycled convertView comes back as
		/// the same object, so the Contains check keeps it from being added twice.
		/// </summary>
		IList<View> views = new List<View>();
		void DisposeViews()
        {
			foreach(var view in views)
				view.Dispose();
			views.Clear();
        }
        public PersonAdapter(AndroidX.Fragment.App.FragmentActivity context, IList<PersonModel> items)
        {
			this.context = context;
			this.items = items;
			views = new List<View>(7);
		}
        /// <summary>
        /// Drops the tracked row wrappers before the ListView rebinds, so rows bound from then on
        /// are tracked afresh.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
			DisposeViews();
            base.NotifyDataSetChanged();
        }
        /// <summary>
        /// The position doubles as the id, so ids shift when persons are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        /// <summary>
        /// Reuses convertView when given, otherwise inflates PersonItem without attaching it,
        /// leaving that to the ListView, then fills in the name and address.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.PersonItem, parent, false);
            using (TextView textView = view.FindViewById<TextView>(Resource.Id.person_item_full_name))
                textView.Text = item.FullName;
            using (TextView textView = view.FindViewById<TextView>(Resource.Id.person_item_address))
                textView.Text = item.Address;
			if (!views.Contains(view))
				views.Add(view);
			return view;
        }
        public override int Count
        {
            get
            {
				return items.Count;
            }
        }
        public override PersonModel this[int index]
        {
            get { return items[index]; }
        }
    }
	public static class PersonAdapterHelper
    {
		/// <summary>
		/// Returns the adapter itself, or the PersonAdapter inside a HeaderViewListAdapter, which a
		/// ListView with header or footer views uses in place of the adapter it was given.
		/// </summary>
		public static PersonAdapter ToPersonAdapter(this IListAdapter adapter)
		{
			if (adapter is PersonAdapter)
				return adapter as PersonAdapter;
			return (adapter as HeaderViewListAdapter).WrappedAdapter as PersonAdapter;
        }
        public static PersonModel FirstSelected(this PersonAdapter adapter)
		{
			return adapter.items.FirstOrDefault(x => x.Selected);
		}
		public static int CountSelected(this PersonAdapter adapter)
        {
			return adapter.items.Where(x => x.Selected).Count();
        }
		/// <summary>
		/// Compares full names ignoring case and skips the person with the same id, so saving an
		/// unchanged name passes; "anna" against a stored "ANNA" with another id counts as a
		/// duplicate.
		/// </summary>
		public static bool HasFullName(this PersonAdapter adapter, PersonModel item)
        {
			return adapter.items.Any(x => x.FullName.ToUpper() == item.FullName.ToUpper() && x.PersonId != item.PersonId);
        }
		public static IList<PersonModel> Create()
		{
			var result = new List<PersonModel>();
			LoadItems(result);
			return result;
		}
        static void LoadItems(IList<PersonModel> items)
        {
			// Clearing first makes a reload replace the list's contents instead of appending to
			// them.
			items.Clear();
			Session.Instance.SQL.LoadPersonList(items);
		}
		public static void Load(this PersonAdapter adapter)
        {
			LoadItems(adapter.items);
		}
		/// <summary>
		/// Returns the index of the model with the same PersonId, or -1 when none matches, in which
		/// case nothing is written.
		/// </summary>
		public static int Update(this PersonAdapter adapter, PersonModel item)
        {
			var index = adapter.items.IndexOf(adapter.items.FirstOrDefault(x => x.PersonId == item.PersonId));
			if (index >= 0)
			{
				adapter.items[index] = item;
				Session.Instance.SQL.UpdatePerson(item);
			}
			return index;
		}
		public static void Add(this PersonAdapter adapter, PersonModel item)
        {
			// The list stores the model returned by SQL.UpdatePerson, not the argument.
			item = Session.Instance.SQL.UpdatePerson(item);
			adapter.items.Add(item);
		}
		/// <summary>
		/// Deletes from the database before removing from the list.
		/// </summary>
		public static void Remove(this PersonAdapter adapter, PersonModel item)
        {
			Session.Instance.SQL.RemovePerson(item);
			adapter.items.Remove(item);
		}
    }
}
