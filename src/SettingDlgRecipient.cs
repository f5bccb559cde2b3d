/*
 * A dialog fragment that edits a copy of a recipient model: contact id, contact name, phone and
 * email. OnCreateView inflates the layout, attaches this object as the click listener of the
 * buttons and fills the views through UpdateView, which also sizes the container to fit the
 * display. The image button opens a popup menu handled by OnMenuItemClick, which either launches
 * the system contact picker or clears the contact. OnActivityResult reads the picked contact's id
 * and name, then its phone numbers and email, asking the user to choose when there are several
 * phones. The positive button copies the edited fields into the model and passes it to the handler
 * given to the constructor.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Provider;
using AndroidX.Fragment.App;
using System.Collections.Generic;
using System;
using Android.Database;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Диалоговое окно для редактирования сведений о получателе.
    /// </summary>
    public class SettingDlgRecipient : DialogLockFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Корневой элемент.
        /// </summary>
        private ViewGroup rootView;

        /// <summary>
        /// Событие при обновлении информации о получателе.
        /// </summary>
        private EventHandler<RecepientArgs> eventPositive;

        /// <summary>
        /// Информация о получателе.
        /// </summary>
        private RecepientModel item;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public SettingDlgRecipient()
        {
            // Only the parameterless constructor sets this flag, and it leaves item and
            // eventPositive unset, so the flag makes OnCreateView dismiss the dialog at once and
            // OnActivityResult ignore any result.
            shouldBeClosed = true;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="item">Информация о получателе.</param>
        /// <param name="eventPositive">Событие при обновлении информации о получателе.</param>
        public SettingDlgRecipient(RecepientModel item, EventHandler<RecepientArgs> eventPositive)
        {
            // Обработчик событий для возврата результата модели в родительское окно.
            this.eventPositive = eventPositive;

            // Копируем информацию о получателе.
            this.item = new RecepientModel(item.ToString());
        }

        /// <summary>
        /// Уничтожение.
        /// </summary>
        public override void OnDestroy()
        {
            // The three listeners set in OnCreateView are detached here so the views drop their
            // references back to this fragment before they are released.
            using (var btnNegative = rootView.FindViewById(Resource.Id.setting_recipient_btn_dlg_negative))
                btnNegative.SetOnClickListener(null);
            using (var btnPositive = rootView.FindViewById(Resource.Id.setting_recipient_btn_dlg_positive))
                btnPositive.SetOnClickListener(null);
            using (var btnFetch = rootView.FindViewById(Resource.Id.setting_recipient_iv_image))
                btnFetch.SetOnClickListener(null);
            // Children are removed before the managed wrapper of the root is disposed and the
            // field cleared; rootView must not be used after this point.
            rootView.RemoveAllViews();
            rootView.Dispose();
            rootView = null;
            base.OnDestroy();
        }

        /// <summary>
        /// Создание диалога.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dlg = new Dialog(Activity, Resource.Style.SettingDlg_Color);
            // Touching outside the dialog cancels it the same way the negative button does,
            // without calling the handler.
            dlg.SetCanceledOnTouchOutside(true);
            dlg.Window.SetGravity(GravityFlags.Center);
            return dlg;
        }

        /// <summary>
        /// Обновление представления.
        /// </summary>
        private void UpdateView()
        {
            // Copies the model into the views; the divider under the contact name is hidden
            // whenever the name is null or empty.
            using (var personalName = rootView.FindViewById<TextView>(Resource.Id.setting_recipient_tv_personal_name))
                personalName.Text = item.ContactName;
            using (var divider = rootView.FindViewById(Resource.Id.divider_personal_contact))
                divider.Visibility = string.IsNullOrEmpty(item.ContactName)
                    ? ViewStates.Gone : ViewStates.Visible;
            using (var phone = rootView.FindViewById<EditText>(Resource.Id.setting_recipient_et_phone))
                phone.Text = item.Phone;
            using (var email = rootView.FindViewById<EditText>(Resource.Id.setting_recipient_et_email))
                email.Text = item.Email;
            // When the root already has layout parameters it has been laid out before, so the
            // container is reset to wrap content to let the next measurement reflect the current
            // content instead of the size fixed earlier.
            if (rootView.LayoutParameters != null)
            {
                using (var llContainer = rootView.FindViewById(Resource.Id.setting_recipient_ll_container))
                using (var layoutParams = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.WrapContent,
                    ViewGroup.LayoutParams.WrapContent))
                {
                    // The container's previous parameters are disposed before being replaced, both
                    // here and in the final resize below.
                    llContainer.LayoutParameters.Dispose();
                    llContainer.LayoutParameters = layoutParams;
                }
            }
            // If the natural height exceeds the display, the personal contact block is hidden and
            // the root measured again, then both sizes are clamped to the display. For example, on
            // a 1080 by 1920 display a measured height of 2100 hides the block; a new height of
            // 2000 is then cut to 1920.
            int width = 0, height = 0;
            RecalcRootViewSize(ref width, ref height);
            if (height > Activity.DisplayHeight())
            {
                height = Activity.DisplayHeight();
                using (var contactContainer = rootView.FindViewById(Resource.Id.setting_recipient_nl_personal_contact_container))
                    contactContainer.Visibility = ViewStates.Gone;
                RecalcRootViewSize(ref width, ref height);
                height = height > Activity.DisplayHeight() ? Activity.DisplayHeight() : height;
                width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;
            }
            // The computed width and height are fixed on the container, so the dialog keeps this
            // size until UpdateView runs again.
            using (var llContainer = rootView.FindViewById(Resource.Id.setting_recipient_ll_container))
            using (var layoutParams = new LinearLayout.LayoutParams(width, height))
            {
                llContainer.LayoutParameters.Dispose();
                llContainer.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Перерасчет размеров корневого элемента.
        /// </summary>
        /// <param name="width">Ширина.</param>
        /// <param name="height">Высота.</param>
        private void RecalcRootViewSize(ref int width, ref int height)
        {
            // Measure with both specs 0 means unspecified, giving the content's natural size; the
            // incoming width and height values are overwritten.
            rootView.Measure(0, 0);
            width = rootView.MeasuredWidth;
            height = rootView.MeasuredHeight;
            // Width is raised to at least the height scaled by the display's width-to-height ratio
            // and by its inverse, then capped at the display width. For a 1080 by 1920 display and
            // a measured 500 by 800 root: 800*1080/1920 = 450 keeps 500, 800*1920/1080 = 1422
            // raises it to 1422, and the cap makes it 1080.
            int w = height * Activity.DisplayWidth() / Activity.DisplayHeight();
            width = width > w ? width : w;
            w = height * Activity.DisplayHeight() / Activity.DisplayWidth();
            width = width > w ? width : w;
            width = width > Activity.DisplayWidth() ? Activity.DisplayWidth() : width;
        }

        /// <summary>
        /// Создание представления.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container; the dialog hosts the returned view.
            rootView = inflater.Inflate(Resource.Layout.setting_addr_rcpnt_dlg, container, false) as ViewGroup;
            // The dismiss is posted so it runs after view creation finishes, and the view is still
            // returned because OnCreateView must supply one.
            if (shouldBeClosed)
            {
                rootView.Post(() =>
                {
                    Dismiss();
                });
                return rootView;
            }
            using (var caption = rootView.FindViewById<TextView>(Resource.Id.setting_recipient_tv_caption_name))
                caption.Text = Resources.GetString(Resource.String.recipient_caption);
            using (var message = rootView.FindViewById<TextView>(Resource.Id.setting_recipient_tv_message))
                message.Text = Resources.GetString(Resource.String.recipient_message);
            using (var btnNegative = rootView.FindViewById(Resource.Id.setting_recipient_btn_dlg_negative))
                btnNegative.SetOnClickListener(this);
            using (var btnPositive = rootView.FindViewById(Resource.Id.setting_recipient_btn_dlg_positive))
                btnPositive.SetOnClickListener(this);
            using (var btnFetch = rootView.FindViewById(Resource.Id.setting_recipient_iv_image))
                btnFetch.SetOnClickListener(this);
            // Runs after the listeners are set, since it also measures and sizes the view for the
            // first time.
            UpdateView();
            return rootView;
        }

        /// <summary>
        /// Обработчик событий при нажатии на элементы.
        /// </summary>
        /// <param name="v">Элемент на котором произошло событие.</param>
        public void OnClick(View v)
        {
            // Only phone and email are read back from the edit fields; contact id and name change
            // only through the picker or the delete menu item. The handler gets the dialog's own
            // copy of the model.
            if (v.Id == Resource.Id.setting_recipient_btn_dlg_positive)
            {
                using (var phone = rootView.FindViewById<EditText>(Resource.Id.setting_recipient_et_phone))
                    item.Phone = phone.Text;
                using (var email = rootView.FindViewById<EditText>(Resource.Id.setting_recipient_et_email))
                    item.Email = email.Text;
                eventPositive(this, new RecepientArgs(item));
                Dismiss();
            }

            // Cancelling closes the dialog without calling the handler, so the edits are
            // discarded.
            if (v.Id == Resource.Id.setting_recipient_btn_dlg_negative)
                Dialog.Cancel();

            // The popup is anchored to the image; the delete item is removed when no contact is
            // linked, so it only appears for a linked contact.
            if (v.Id == Resource.Id.setting_recipient_iv_image)
            {
                using (var popup = new PopupMenu(Activity, v))
                {
                    popup.MenuInflater.Inflate(Resource.Menu.main_menu_drawer_setting_recipient, popup.Menu);
                    if (!item.ContactId.HasValue)
                        popup.Menu.RemoveItem(Resource.Id.menu_rcpnt_delete);
                    popup.SetOnMenuItemClickListener(this);
                    popup.Show();
                }
            }
        }

        /// <summary>
        /// Обработчик событий при нажатии контекстного меню.
        /// </summary>
        /// <param name="item">Выбранный пункт меню.</param>
        /// <returns>Признак обработки события.</returns>
        public bool OnMenuItemClick(IMenuItem item)
        {
            // Starts the contact picker with the CONTACT_PICKER_RESULT request code; the picked
            // contact arrives later in OnActivityResult.
            if (item.ItemId == Resource.Id.menu_rcpnt_download)
            {
                using (Intent i = new Intent(Intent.ActionPick, ContactsContract.Contacts.ContentUri))
                {
                    if (i != null)
                        this.StartActivityForResult(i, DeviceAction.CONTACT_PICKER_RESULT);
                }
            }
            // Unlinks the contact and blanks name, phone and email in the copy, then redraws the
            // views.
            if (item.ItemId == Resource.Id.menu_rcpnt_delete)
            {
                this.item.ContactId = null;
                this.item.ContactName = string.Empty;
                this.item.Phone = string.Empty;
                this.item.Email = string.Empty;
                UpdateView();
            }
            // Reports every menu item as handled.
            return true;
        }

        /// <summary>
        /// Обработчик результата выбора контакта.
        /// </summary>
        /// <param name="requestCode">Запрос.</param>
        /// <param name="resultCode">Результат.</param>
        /// <param name="data">Параметры.</param>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (shouldBeClosed) return;
            // Only a successful result for the contact picker request is processed; base is called
            // in every case.
            if (resultCode == (int)Result.Ok && requestCode == DeviceAction.CONTACT_PICKER_RESULT)
            {
                // The first row of the picked contact's URI supplies its id and display name; if
                // the cursor is empty, the previous id and name stay.
                using (ICursor cursor = Activity.ContentResolver.Query(data.Data, null, null, null, null))
                {
                    if (cursor.MoveToFirst())
                    {
                        item.ContactId = cursor.GetInt(cursor.GetColumnIndexOrThrow(ContactsContract.Contacts.InterfaceConsts.Id));
                        item.ContactName = cursor.GetString(cursor.GetColumnIndexOrThrow(ContactsContract.Contacts.InterfaceConsts.DisplayName));
                    }
                }
                // Phone is cleared before the lookup so a number from a previously linked contact
                // does not remain.
                item.Phone = string.Empty;
                // Reads the phone number of every data row that belongs to this contact id and has
                // the phone MIME type.
                using (ICursor cursor = Activity.ContentResolver.Query(ContactsContract.Data.ContentUri,
                    new string[] { ContactsContract.CommonDataKinds.Phone.Number },
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId + "=? AND " + ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Mimetype + "=?",
                    new string[] { item.ContactId.ToString(), ContactsContract.CommonDataKinds.Phone.ContentItemType },
                    null))
                {
                    // All numbers are collected; a single number is used directly, while several
                    // open a single-choice list and the phone stays empty until one is chosen.
                    if (cursor.Count > 0)
                    {
                        cursor.MoveToFirst();
                        var phones = new List<string>();
                        phones.Add(cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number)));
                        while (cursor.MoveToNext())
                        {
                            phones.Add(cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number)));
                        }
                        if (phones.Count == 1)
                            item.Phone = phones[0];
                        else
                        {
                            using (var builder = new AlertDialog.Builder(Activity))
                            {
                                builder
                                    .SetTitle(Resources.GetString(Resource.String.recipient_phone_choice_caption))
                                    .SetNegativeButton(Resources.GetString(Resource.String.cmn_no), (sender, args) =>
                                    {
                                        ((IDialogInterface)sender).Cancel();
                                    })
                                    .SetSingleChoiceItems(phones.ToArray(), -1, (sender, args) =>
                                    {
                                        // args.Which is the index of the tapped entry, matching
                                        // the order of phones; the view is refreshed here because
                                        // the UpdateView call below has already run by the time
                                        // the user chooses.
                                        this.item.Phone = phones[args.Which];
                                        UpdateView();
                                        ((IDialogInterface)sender).Dismiss();
                                    });
                                using (var alert = builder.Create())
                                    alert.Show();
                            }
                        }
                    }
                }
                // Email is cleared, then taken from the first data row of this contact with the
                // email MIME type; any further addresses are ignored.
                item.Email = string.Empty;
                using (ICursor cursor = Activity.ContentResolver.Query(ContactsContract.Data.ContentUri,
                    new string[] { ContactsContract.CommonDataKinds.Phone.Number },
                    ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId + "=? AND " + ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Mimetype + "=?",
                    new string[] { item.ContactId.ToString(), ContactsContract.CommonDataKinds.Email.ContentItemType },
                    null))
                {
                    if (cursor.Count > 0)
                    {
                        cursor.MoveToFirst();
                        item.Email = cursor.GetString(cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number));
                    }
                }
                // Shows the picked name, the email and the phone when it was set directly.
                UpdateView();
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }
    }

    /// <summary>
    /// Класс для обновления представления.
    /// </summary>
    [Serializable]
    public class RecepientArgs : EventArgs
    {
        /// <summary>
        /// Информация о получателе.
        /// </summary>
        private RecepientModel recepient;

        /// <summary>
        /// Информация о получателе.
        /// </summary>
        public RecepientModel Recepient { get { return recepient; } }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="recepient">Информация о получаетле.</param>
        public RecepientArgs(RecepientModel recepient)
        {
            // Stores the reference as given; the handler receives the same object the dialog
            // edited.
            this.recepient = recepient;
        }
    }
}
