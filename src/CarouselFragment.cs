/*
 * Builds a fragment whose view is a carousel holding three stacked page containers: previous,
 * current and next. OnCreate creates the layout through CreateCarouselLayout, adds the two hidden
 * side containers and then the visible current one, and fills only the current one through
 * CreatePage. The layout's four page and focus events are wired to virtual handlers that
 * subclasses override, and OnDestroy detaches them. CreateView hands back the layout built in
 * OnCreate, so OnCreate has to run first.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Org.Fenvivel.JwPlanner
{
    /// <summary>
    /// Slot indexes passed to CreatePage; this file only ever requests Page.curr.
    /// </summary>
    public class Page
    {
        public const int prev = 0;
        public const int curr = 1;
        public const int next = 2;
    }

    public class CarouselFragment : HandleFragment
    {
        /// <summary>
        /// View ids for the three page containers; the carousel layout itself gets id 1004.
        /// </summary>
        public const int prevViewID = 1005, currViewID = 1006, nextViewID = 1007;
        protected CarouselLayout carouselLayout;
        protected ViewGroup ctxPrev;
        protected ViewGroup ctxNext;
        protected ViewGroup ctxCurr;
        /// <summary>
        /// Container that last received focus-enter from the carousel; it starts as ctxCurr.
        /// </summary>
        protected ViewGroup currentView;

        /// <summary>
        /// Subclasses can override this to supply another CarouselLayout; the result fills its
        /// parent and becomes the fragment's view.
        /// </summary>
        protected virtual CarouselLayout CreateCarouselLayout()
        {
            CarouselLayout layout = new CarouselLayout(Android.App.Application.Context);
            layout.Id = 1004;
            layout.Tag = "Carousel layout";
            using (ViewGroup.LayoutParams lp = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
            {
                layout.LayoutParameters = lp;
            }
            return layout;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {            
            base.OnCreate(savedInstanceState);
            carouselLayout = CreateCarouselLayout();

            // The previous and next containers start fully transparent (alpha 0), so at first only
            // the current container shows.
            ctxPrev = new LinearLayout(Android.App.Application.Context);
            (ctxPrev as LinearLayout).Orientation = Orientation.Vertical;
            ctxPrev.Id = prevViewID;
            // All three containers reuse the carousel's own match-parent layout parameters.
            ctxPrev.LayoutParameters = carouselLayout.LayoutParameters;
            ctxPrev.Alpha = 0.0f;
            carouselLayout.AddView(ctxPrev);

            ctxNext = new LinearLayout(Android.App.Application.Context);
            (ctxNext as LinearLayout).Orientation = Orientation.Vertical;
            ctxNext.Id = nextViewID;
            ctxNext.LayoutParameters = carouselLayout.LayoutParameters;
            ctxNext.Alpha = 0.0f;
            carouselLayout.AddView(ctxNext);

            ctxCurr = new LinearLayout(Android.App.Application.Context);
            (ctxCurr as LinearLayout).Orientation = Orientation.Vertical;
            ctxCurr.Id = currViewID;
            ctxCurr.LayoutParameters = carouselLayout.LayoutParameters;
            ctxCurr.Alpha = 1f; 
            
            // Only the current slot gets content at creation; with the base CreatePage returning
            // null it stays empty.
            using (View view = CreatePage(Page.curr))
            {
                if (view != null)
                {
                    ctxCurr.AddView(view);
                }
            }

            currentView = ctxCurr;

            // ctxCurr is added last and brought to front so it sits above the two transparent
            // containers.
            carouselLayout.AddView(ctxCurr);
            ctxCurr.BringToFront();
            // The layout's page and focus events go to the virtual handlers below; OnDestroy
            // detaches the same four.
            carouselLayout.OnGetNextPage += OnGetNextPage;
            carouselLayout.OnGetPrevPage += OnGetPrevPage;
            carouselLayout.OnCurrPageFocusEnter += OnCurrPageFocusEnter;
            carouselLayout.OnCurrPageFocusExit += OnCurrPageFocusExit;
        }

        /// <summary>
        /// Detaches the handlers, empties and disposes the carousel; any exception is logged with
        /// its message and base.OnDestroy still runs.
        /// </summary>
        public override void OnDestroy()
        {
            try { 

                if (carouselLayout.Handle != IntPtr.Zero)
                {
                    if (carouselLayout != null)
                    {
                        carouselLayout.OnGetNextPage -= OnGetNextPage;
                        carouselLayout.OnGetPrevPage -= OnGetPrevPage;
                        carouselLayout.OnCurrPageFocusEnter -= OnCurrPageFocusEnter;
                        carouselLayout.OnCurrPageFocusExit -= OnCurrPageFocusExit;


                        carouselLayout.RemoveAllViews();
                        carouselLayout.Dispose();
                        carouselLayout = null;
                    }
                    else
                    {
                        LogHelper.Log(this, "::OnDestroy", "CarouselLayout is free");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log(this, "::OnDestroy", ex.Message);
            }
            base.OnDestroy();
            
        }
        /// <summary>
        /// Returns the content for a slot from Page; the base returns null, so nothing is added.
        /// </summary>
        protected virtual View CreatePage(int page)
        {
            return null;
        }

        /// <summary>
        /// No-op here; subclasses override it to react when the carousel asks for the next page.
        /// </summary>
        protected virtual void OnGetNextPage(object sender, ViewGroup view)
        {

        }

        protected virtual void OnGetPrevPage(object sender, ViewGroup view)
        {

        }

        /// <summary>
        /// Keeps currentView on the container the carousel reports as focused; overrides should
        /// call base to keep this.
        /// </summary>
        protected virtual void OnCurrPageFocusEnter(object sender, ViewGroup view)
        {
            currentView = view;
        }

        protected virtual void OnCurrPageFocusExit(object sender, ViewGroup view)
        {

        }
        protected override View CreateView(LayoutInflater inflater, ViewGroup container,
                                 Bundle savedInstanceState)
        {
            return carouselLayout;
        }
    }
}
