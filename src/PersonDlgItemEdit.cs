/*
 * Edits a person's full name and address in a dialog, optionally filled from a contact picked on
 * the device. OnCreateView wires the buttons and calls UpdateView, which copies the item into the
 * text fields and sizes the content to fit the display. OK reads the fields back, refuses empty
 * values, and passes the item to eventPositive; the menu button offers loading from contacts and
 * clearing the contact. The contact picker result arrives in OnActivityResult, which fills the
 * item from contact queries and calls UpdateView again.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

using Org.Fenvivel.JwPlanner.Models;

using System;
using System.Text;

namespace Org.Fenvivel.JwPlanner
{
	public class PersonDlgItemEdit : DialogLockFragment, View.IOnClickListener, IDialogInterfaceOnClickListener, PopupMenu.IOnMenuItemClickListener
	{
		/// <summary>
		/// A new PersonModel built from the caller's item, not the caller's item itself; it reaches
		/// the caller only through PersonArgs.
		/// </summary>
		readonly PersonModel item;
		ViewGroup rootView;
		EventHandler<PersonArgs> eventPositive;

		/// <summary>
		/// An instance built this way has no item or callback, so it is marked to close itself at
		/// once in OnCreateView and to ignore activity results.
		/// </summary>
		public PersonDlgItemEdit()
		{
			shouldBeClosed = true;
		}
		public PersonDlgItemEdit(PersonModel item, EventHandler<PersonArgs> eventPositive)
		{
			this.item = new PersonModel(item);
			this.eventPositive = eventPositive;
		}

		public override void OnDestroy()
		{
			// rootView can be null here, so the cleanup is guarded.
			if (rootView != null)
			{
				using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
					v.SetOnClickListener(null);
				using (View v = rootView.FindViewById(Resource.Id.btn_ok))
					v.SetOnClickListener(null);
				using (View v = rootView.FindViewById(Resource.Id.btn_person_menu))
					v.SetOnClickListener(null);

				rootView.RemoveAllViews();
				rootView.Dispose();
				rootView = null;
			}
			base.OnDestroy();
		}
		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Dialog dlg = new Dialog(Activity, Resource.Style.DialogLockFragment);

			dlg.SetCanceledOnTouchOutside(true);
			dlg.Window.SetGravity(GravityFlags.CenterVertical);

			return dlg;
		}
		void UpdateView()
		{
			using (EditText txtName = rootView.FindViewById<EditText>(Resource.Id.txt_full_name))
				txtName.Text = item.FullName;
			using (EditText txtAddress = rootView.FindViewById<EditText>(Resource.Id.txt_address))
				txtAddress.Text = item.Address;

			int width = 0, height = 0;
			RecalcRootViewSize(ref width, ref height);

			// When the content is taller than the display, the menu row is hidden and the view
			// measured again, then both sides are capped at the display size.
			if (height > Activity.DisplayHeight())
			{
				height = Activity.DisplayHeight();
				using (View vMenu = rootView.FindViewById(Resource.Id.layout_person_menu))
					vMenu.Visibility = ViewStates.Gone;

				RecalcRootViewSize(ref width, ref height);

				height = height > Activity.DisplayHeight() ? Activity.DisplayHeight() : height;
				width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;
			}

			using (View v = rootView.FindViewById(Resource.Id.content_layout))
			using (LinearLayout.LayoutParams p = new LinearLayout.LayoutParams(width, height))
			{
				v.LayoutParameters.Dispose();
				v.LayoutParameters = p;
			}
		}
		void RecalcRootViewSize(ref int width, ref int height)
		{
			rootView.Measure(0, 0);
			width = rootView.MeasuredWidth;
			height = rootView.MeasuredHeight;

			// Widens the width the same way as in the recurring dialog: at least the height scaled
			// by either display aspect ratio, capped at the display width; height is not capped
			// here.
			int w = height * Activity.DisplayWidth() / Activity.DisplayHeight();
			width = width > w ? width : w;
			w = height * Activity.DisplayHeight() / Activity.DisplayWidth();
			width = width > w ? width : w;
			width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			rootView = inflater.Inflate(Resource.Layout.dlg_edit_person, container, false) as ViewGroup;

			if (shouldBeClosed)
			{
				// Dismiss is posted rather than called, so it runs after view creation has
				// finished.
				rootView.Post(() => Dismiss());
				return rootView;
			}

			using (View v = rootView.FindViewById(Resource.Id.btn_cancel))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.btn_ok))
				v.SetOnClickListener(this);
			using (View v = rootView.FindViewById(Resource.Id.btn_person_menu))
				v.SetOnClickListener(this);

			UpdateView();

			return rootView;
		}
		public void OnClick(View v)
		{
			if (v.Id == Resource.Id.btn_ok)
			{
				using (EditText txtName = rootView.FindViewById<EditText>(Resource.Id.txt_full_name))
					item.FullName = txtName.Text;
				using (EditText txtAddress = rootView.FindViewById<EditText>(Resource.Id.txt_address))
					item.Address = txtAddress.Text;

				// Both fields must be non-empty; the warning is shown and the dialog stays open
				// with focus on the first empty field.
				if (string.IsNullOrEmpty(item.FullName) || string.IsNullOrEmpty(item.Address))
				{
					using (AlertDialog.Builder builder = new AlertDialog.Builder(Activity))
					{
						builder.SetTitle(Resources.GetString(Resource.String.title_warning));
						builder.SetMessage(Resources.GetString(Resource.String.attention_not_empty));
						builder.SetPositiveButton(Resources.GetString(Resource.String.btn_ok), this);

						using (AlertDialog alert = builder.Create())
							alert.Show();
					}

					if (string.IsNullOrEmpty(item.FullName))
						using (EditText txtName = rootView.FindViewById<EditText>(Resource.Id.txt_full_name))
							txtName.RequestFocus();
					else if (string.IsNullOrEmpty(item.Address))
						using (EditText txtAddress = rootView.FindViewById<EditText>(Resource.Id.txt_address))
							txtAddress.RequestFocus();

					return;
				}

				// If the callback throws, its message is shown and the dialog stays open, so the
				// user can correct the input.
				try
				{
					eventPositive(this, new PersonArgs(item));
				}
				catch (Exception ex)
				{
					using (AlertDialog.Builder builder = new AlertDialog.Builder(Activity))
					{
						builder.SetTitle(Resources.GetString(Resource.String.title_warning));
						builder.SetMessage(ex.Message);
						builder.SetPositiveButton(Resources.GetString(Resource.String.btn_ok), this);

						using (AlertDialog alert = builder.Create())
							alert.Show();
					}
					return;
				}
				Dismiss();
			}
			if (v.Id == Resource.Id.btn_cancel)
			{
				Dialog.Cancel();
				return;
			}
			if (v.Id == Resource.Id.btn_person_menu)
			{
				using (PopupMenu menu = new PopupMenu(Activity, v))
				{
					menu.MenuInflater.Inflate(Resource.Menu.dlg_edit_person, menu.Menu);
					// Clearing only makes sense for an item linked to a contact, so the entry is
					// removed otherwise.
					if (!item.ContactId.HasValue)
						menu.Menu.RemoveItem(Resource.Id.menu_del_address);

					menu.SetOnMenuItemClickListener(this);
					menu.Show();
				}
				return;
			}
		}

		/// <summary>
		/// Positive-button handler of the warning alerts; it does nothing, and the alert closes on
		/// the click.
		/// </summary>
		public void OnClick(IDialogInterface dialog, int which)
		{
		}
		public bool OnMenuItemClick(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.menu_load_address)
			{
				// Opens the device contact picker; the result comes back in OnActivityResult with
				// CONTACT_PICKER_RESULT.
				using (Intent intent = new Intent(Intent.ActionPick, ContactsContract.Contacts.ContentUri))
					if (intent != null)
						StartActivityForResult(intent, DeviceAction.CONTACT_PICKER_RESULT);
			}
			if (item.ItemId == Resource.Id.menu_del_address)
			{
				// Unlinks the contact and clears the fields; PersonId becomes the string "-1".
				this.item.ContactId = null;
				this.item.Address = string.Empty;
				this.item.FullName = string.Empty;
				this.item.PersonId = (-1).ToString();
				this.item.Selected = false;

				UpdateView();
			}
			// Returns true to mark every menu click as handled.
			return true;
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			if (shouldBeClosed)
				return;

			if (resultCode == (int)Result.Ok && requestCode == DeviceAction.CONTACT_PICKER_RESULT)
			{
				// Takes the id and display name from the first row of the picked contact.
				using (ICursor c = Activity.ContentResolver.Query(data.Data, null, null, null, null))
				{
					if (c.MoveToFirst())
					{
						item.ContactId = c.GetInt(c.GetColumnIndexOrThrow("_id"));
						item.FullName = c.GetString(c.GetColumnIndexOrThrow("display_name"));
					}
				}
				// Reads the first postal-address row of that contact, columns data4, data7 and
				// data10.
				using (ICursor c = Activity.ContentResolver.Query(ContactsContract.Data.ContentUri, new string[] { ContactsContract.DataColumns.Data4, ContactsContract.DataColumns.Data7, ContactsContract.DataColumns.Data10 }, "contact_id=? AND mimetype=?", new string[] { item.ContactId.ToString(), "vnd.android.cursor.item/postal-address_v2" }, null))
				{
					if (c.Count > 0)
					{
						c.MoveToFirst();

						string sData10 = c.GetString(c.GetColumnIndex("data10"));
						string sData7 = c.GetString(c.GetColumnIndex("data7"));
						string sData4 = c.GetString(c.GetColumnIndex("data4"));
						// Joins the non-empty parts in the order data10, data7, data4 with ",\n";
						// for example data10 "A", empty data7 and data4 "B" give "A,\nB".
						item.Address = string.Empty;
						if (!string.IsNullOrEmpty(sData10))
							item.Address = sData10;
						if (!string.IsNullOrEmpty(sData7))
							item.Address = item.Address + (string.IsNullOrEmpty(item.Address) ? sData7 : ",\n" + sData7);
						if (!string.IsNullOrEmpty(sData4))
							item.Address = item.Address + (string.IsNullOrEmpty(item.Address) ? sData4 : ",\n" + sData4);
					}
					// Refreshes the view even when the contact has no postal address, so the new
					// name is shown.
					UpdateView();
				}
			}

			base.OnActivityResult(requestCode, resultCode, data);
		}
	}
}
