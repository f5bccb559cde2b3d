/*
 * Shows, for one person, a year of monthly checkboxes for two magazines (the lvWatchtower and
 * lvAwake panels) inside a three-page carousel, and writes each change straight to the database.
 * CreatePage inflates and wires a page, and UpdateView fills it from Session.Instance.SQL for a
 * given year. The page callbacks shift currentDate by a year and refill the recycled page.
 * currentDate is the year shown on the middle page, and every checkbox write uses its year.
 * FragmentHelper's lock brackets UpdateView so that checkboxes set by code are not written back as
 * user changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Org.Fenvivel.JwPlanner.Models;

namespace Org.Fenvivel.JwPlanner
{
	public class NavDeliveryFragment : CarouselFragment, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
	{
		/// <summary>
		/// Tag given to the carousel layout in OnCreate.
		/// </summary>
		public const string key = "delivery";

		/// <summary>
		/// Month label ids indexed 0 for January to 11 for December; loops use the same index into
		/// checkbox_month_id, so both arrays must keep this order.
		/// </summary>
		private int[] label_month_id = new int[12]
		{
			Resource.Id.lbJan,
			Resource.Id.lbFeb,
			Resource.Id.lbMar,
			Resource.Id.lbApr,
			Resource.Id.lbMay,
			Resource.Id.lbJun,
			Resource.Id.lbJul,
			Resource.Id.lbAug,
			Resource.Id.lbSep,
			Resource.Id.lbOct,
			Resource.Id.lbNov,
			Resource.Id.lbDec
		};

		/// <summary>
		/// OnCheckedChanged finds a box's month from its position in this array, so the January to
		/// December order is what maps a box to its month.
		/// </summary>
		private int[] checkbox_month_id = new int[12]
		{
			Resource.Id.chkJan,
			Resource.Id.chkFeb,
			Resource.Id.chkMar,
			Resource.Id.chkApr,
			Resource.Id.chkMay,
			Resource.Id.chkJun,
			Resource.Id.chkJul,
			Resource.Id.chkAug,
			Resource.Id.chkSep,
			Resource.Id.chkOct,
			Resource.Id.chkNov,
			Resource.Id.chkDec
		};

		/// <summary>
		/// Set by the second constructor or restored by id in OnCreateStorageValue; it must be
		/// non-null before a page is filled or state is saved, since those paths read it directly.
		/// </summary>
		private PersonModel person;

		/// <summary>
		/// Only the Year part is used, both for display and for the date stored by
		/// OnCheckedChanged.
		/// </summary>
		public DateTime currentDate { get; set; }

		private int PanelHeight
		{
			get
			{
				// Zero means not yet read, so the dimension is fetched once and cached; a
				// dimension of 0 would be fetched again on each access.
				if (panelHeight == 0)
				{
					panelHeight = (int)base.Resources.GetDimension(Resource.Dimension.nav_height);
				}
				return panelHeight;
			}
		}

		public CarouselLayout CarouselLayout => carouselLayout;

		private int panelHeight { get; set; }

		public NavDeliveryFragment()
		{
			IsLockOrientation = true;
			panelHeight = 0;
			IsModal = true;
			HasPanel = false;
			currentDate = DateTime.Today;
		}

		public NavDeliveryFragment(PersonModel person)
			: this()
		{
			this.person = person;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			carouselLayout.Tag = key;
		}

		public override void OnCreateStorageValue(Bundle savedInstanceState)
		{
			// A null bundle means a fresh start, so person and currentDate keep the values the
			// constructors set.
			if (savedInstanceState != null)
			{
				// Reads back the long stored by OnSaveInstanceState through DateTime.ToBinary,
				// which also keeps the DateTimeKind.
				currentDate = DateTime.FromBinary(savedInstanceState.GetLong("currentDate"));
				string personId = savedInstanceState.GetString("PersonId");
				List<PersonModel> source = new List<PersonModel>();
				// The whole person list is loaded and searched by id; if no person matches, person
				// becomes null.
				Session.Instance.SQL.LoadPersonList(source);
				person = source.Where((PersonModel x) => x.PersonId == personId).FirstOrDefault();
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			outState.PutLong("currentDate", currentDate.ToBinary());
			outState.PutString("PersonId", person.PersonId);
			base.OnSaveInstanceState(outState);
		}

		/// <summary>
		/// Detaches this fragment as listener from the back button and from all 12 checkboxes of
		/// both panels on one page; a back button or panel that is not found is skipped.
		/// </summary>
		private void NotificationsRemove(View view)
		{
			using (View backButton = view.FindViewById(Resource.Id.bBack))
			{
				if (backButton != null)
				{
					backButton.SetOnClickListener(null);
					backButton.SetOnTouchListener(null);
				}
			}
			// The call also resets the month labels and second-row visibility for currentDate's
			// year; its count is discarded and the loops below cover all 12 boxes.
			_ = GetMonthCount(view, currentDate);
			byte monthCount = 12;
			using (View watchtowerView = view.FindViewById(Resource.Id.lvWatchtower))
			{
				if (watchtowerView != null)
				{
					for (int i = 0; i < monthCount; i++)
					{
						using CheckBox checkBox = watchtowerView.FindViewById<CheckBox>(checkbox_month_id[i]);
						checkBox.SetOnCheckedChangeListener(null);
					}
				}
			}
			using (View awakeView = view.FindViewById(Resource.Id.lvAwake))
			{
				if (awakeView != null)
				{
					for (int j = 0; j < monthCount; j++)
					{
						using CheckBox checkBox = awakeView.FindViewById<CheckBox>(checkbox_month_id[j]);
						checkBox.SetOnCheckedChangeListener(null);
					}
				}
			}
		}

		public override void OnDestroy()
		{
			// All three carousel slots are cleaned in turn before base.OnDestroy runs.
			using (View prevView = carouselLayout.FindViewById(CarouselFragment.prevViewID))
			{
				NotificationsRemove(prevView);
			}
			using (View currView = carouselLayout.FindViewById(CarouselFragment.currViewID))
			{
				NotificationsRemove(currView);
			}
			using (View nextView = carouselLayout.FindViewById(CarouselFragment.nextViewID))
			{
				NotificationsRemove(nextView);
			}
			base.OnDestroy();
		}

		protected override void OnFragmentOpened()
		{
			AddHiddenViews();
		}

		/// <summary>
		/// Fills the previous and next carousel slots with pages for the years one before and one
		/// after currentDate; called from OnFragmentOpened.
		/// </summary>
		private void AddHiddenViews()
		{
			using (ViewGroup viewGroupPrev = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.prevViewID))
			{
				using View viewPrev = CreatePage(Page.prev);
				if (viewPrev != null)
				{
					viewGroupPrev.AddView(viewPrev);
				}
			}
			using ViewGroup viewGroupNext = carouselLayout.FindViewById<ViewGroup>(CarouselFragment.nextViewID);
			using View viewNext = CreatePage(Page.next);
			if (viewNext != null)
			{
				viewGroupNext.AddView(viewNext);
			}
		}

		protected override void OnGetNextPage(object sender, ViewGroup view)
		{
			// Moving to the next page goes one year back: with currentDate 2020 it becomes 2019,
			// and the recycled view is filled with 2018.
			currentDate = currentDate.AddYears(-1);
			UpdateView(view, currentDate.AddYears(-1));
		}

		protected override void OnGetPrevPage(object sender, ViewGroup view)
		{
			// The mirror case: 2020 becomes 2021, and the recycled view is filled with 2022.
			currentDate = currentDate.AddYears(1);
			UpdateView(view, currentDate.AddYears(1));
		}

		/// <summary>
		/// Each call inflates a fresh DeliveryLayout. It makes this fragment the back button's
		/// listener, numbers the labels 1 to 12 and tags each checkbox with its panel, 0 for
		/// lvWatchtower and 1 for lvAwake.
		/// </summary>
		protected override View CreatePage(int page)
		{
			View rootView = LayoutInflater.From(this.Activity).Inflate(Resource.Layout.DeliveryLayout, null);
			using (View backButton = rootView.FindViewById(Resource.Id.bBack))
			{
				backButton.SetOnTouchListener(this);
				backButton.SetOnClickListener(this);
			}
			_ = GetMonthCount(rootView, currentDate);
			byte monthCount = 12;
			using (View watchtowerView = rootView.FindViewById(Resource.Id.lvWatchtower))
			{
				for (int i = 0; i < monthCount; i++)
				{
					using (TextView textView = watchtowerView.FindViewById<TextView>(label_month_id[i]))
					{
						textView.Text = (i + 1).ToString();
					}
					using CheckBox checkBox = watchtowerView.FindViewById<CheckBox>(checkbox_month_id[i]);
					// The tag is read back as an int and cast to MagazineType when the box
					// changes.
					checkBox.Tag = 0;
					checkBox.SetOnCheckedChangeListener(this);
				}
			}
			using (View awakeView = rootView.FindViewById(Resource.Id.lvAwake))
			{
				for (int j = 0; j < monthCount; j++)
				{
					using (TextView textView = awakeView.FindViewById<TextView>(label_month_id[j]))
					{
						textView.Text = (j + 1).ToString();
					}
					using CheckBox checkBox = awakeView.FindViewById<CheckBox>(checkbox_month_id[j]);
					checkBox.Tag = 1;
					checkBox.SetOnCheckedChangeListener(this);
				}
			}
			// UpdateView runs last because its GetMonthCount call sets the final labels over the
			// numbers written above; prev shows one year before currentDate, next one year after.
			switch (page)
			{
			case Page.prev:
				UpdateView(rootView, currentDate.AddYears(-1));
				break;
			case Page.curr:
				UpdateView(rootView, currentDate);
				break;
			case Page.next:
				UpdateView(rootView, currentDate.AddYears(1));
				break;
			}
			return rootView;
		}

		/// <summary>
		/// Lays out the month labels of both panels for dt's year and returns how many it labelled.
		/// Before 2016 it gives 12 labels their Session.ShortMonthNames and shows delivery_second.
		/// From 2016 on it numbers only the first 6 labels 1 to 6 and hides delivery_second. So
		/// 2015 returns 12 and 2016 returns 6; labels 7 to 12 then keep their earlier text.
		/// </summary>
		private byte GetMonthCount(View view, DateTime dt)
		{
			byte result = 6;
			if (dt.Year < 2016)
			{
				result = 12;
				using View watchtowerView = view.FindViewById(Resource.Id.lvWatchtower);
				watchtowerView.FindViewById(Resource.Id.delivery_second).Visibility = ViewStates.Visible;
				for (int i = 0; i < result; i++)
				{
					using TextView textView = watchtowerView.FindViewById<TextView>(label_month_id[i]);
					textView.Text = Session.ShortMonthNames[i];
				}
				using View awakeView = view.FindViewById(Resource.Id.lvAwake);
				awakeView.FindViewById(Resource.Id.delivery_second).Visibility = ViewStates.Visible;
				for (int j = 0; j < result; j++)
				{
					using TextView textView = awakeView.FindViewById<TextView>(label_month_id[j]);
					textView.Text = Session.ShortMonthNames[j];
				}
			}
			else
			{
				using View watchtowerView = view.FindViewById(Resource.Id.lvWatchtower);
				watchtowerView.FindViewById(Resource.Id.delivery_second).Visibility = ViewStates.Gone;
				for (int k = 0; k < result; k++)
				{
					using TextView textView = watchtowerView.FindViewById<TextView>(label_month_id[k]);
					textView.Text = (k + 1).ToString();
				}
				using View awakeView = view.FindViewById(Resource.Id.lvAwake);
				awakeView.FindViewById(Resource.Id.delivery_second).Visibility = ViewStates.Gone;
				for (int l = 0; l < result; l++)
				{
					using TextView textView = awakeView.FindViewById<TextView>(label_month_id[l]);
					textView.Text = (l + 1).ToString();
				}
			}
			return result;
		}

		/// <summary>
		/// Fills one page for dt's year: the year, the person's name and address, each checkbox
		/// from that year's stored deliveries, and a scroll area sized to the display height minus
		/// the menu height.
		/// </summary>
		private void UpdateView(View view, DateTime dt)
		{
			// OnCheckedChanged skips its write while FragmentHelper reports Locked, so setting
			// Checked below is not stored; the finally block unlocks even if a lookup throws.
			FragmentHelper.Lock();
			try
			{
				using (TextView lbYear = view.FindViewById<TextView>(Resource.Id.lbYear))
				{
					lbYear.Text = dt.ToString("yyyy");
				}
				using (TextView lbFullName = view.FindViewById<TextView>(Resource.Id.lbFullName))
				{
					lbFullName.Text = person.FullName;
				}
				using (TextView lbAddress = view.FindViewById<TextView>(Resource.Id.lbAddress))
				{
					lbAddress.Text = person.Address;
				}
				List<DeliveryModel> list = new List<DeliveryModel>();
				Session.Instance.SQL.GetDelivery(person.PersonId, dt.Year, list);
				GetMonthCount(view, dt);
				byte monthCount = 12;
				using (View watchtowerView = view.FindViewById(Resource.Id.lvWatchtower))
				{
					int i = 0;
					while (i < monthCount)
					{
						using (CheckBox checkBox = watchtowerView.FindViewById<CheckBox>(checkbox_month_id[i]))
						{
							// A box is checked when any WT delivery has its issue in month i+1, so
							// a March issue checks index 2; Any runs at once, so the lambda reads
							// i before the increment.
							checkBox.Checked = list.Any((DeliveryModel x) => x.Magazine == MagazineType.WT && x.IssueNumber.Month == i + 1);
						}
						i++;
					}
				}
				using (View awakeView = view.FindViewById(Resource.Id.lvAwake))
				{
					for (int j = 0; j < monthCount; j++)
					{
						using CheckBox checkBox = awakeView.FindViewById<CheckBox>(checkbox_month_id[j]);
						checkBox.Checked = list.Any((DeliveryModel x) => x.Magazine == MagazineType.AW && x.IssueNumber.Month == j + 1);
					}
				}
				// For example, a display height of 1920 and a menu height of 150 give the scroll
				// view a height of 1770.
				int scrollHeight = DensityExtensions.DisplayHeight(base.Activity);
				using (View menuView = view.FindViewById(Resource.Id.menuView))
				{
					scrollHeight -= menuView.LayoutParameters.Height;
				}
				using View scrollView = view.FindViewById(Resource.Id.scrollView);
				using LinearLayout.LayoutParams @params = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, scrollHeight);
				scrollView.LayoutParameters = @params;
			}
			finally
			{
				FragmentHelper.Unlock();
			}
		}

		/// <summary>
		/// Navigates to a new NavPersonFragment through FenvivelFragment.Back; both the back button
		/// and the Back override use it.
		/// </summary>
		private void DoBack()
		{
			FenvivelFragment.Back(new NavPersonFragment());
		}

		public override bool Back()
		{
			DoBack();
			return base.Back();
		}

		public void OnClick(View v)
		{
			if (v.Id == Resource.Id.bBack)
			{
				DoBack();
			}
		}

		/// <summary>
		/// Stores one user change. The month is the box's index in checkbox_month_id plus one, so
		/// chkMar gives 3. The magazine is the tag set in CreatePage. The date is the first of that
		/// month in currentDate's year.
		/// </summary>
		public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
		{
			if (!FragmentHelper.Locked)
			{
				int month = checkbox_month_id.ToList().IndexOf(buttonView.Id) + 1;
				MagazineType magazine = (MagazineType)(int)buttonView.Tag;
				Session.Instance.SQL.UpdateDelivery(person.PersonId, magazine, new DateTime(currentDate.Year, month, 1), isChecked);
			}
		}
	}
}
