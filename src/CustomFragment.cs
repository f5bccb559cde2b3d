/*
 * Base fragment that wraps a subclass's content in a horizontal strip with a slider image, slides
 * the strip into place and reports when it has finished opening. OnCreate measures the screen and
 * the slider and builds the strip. OnCreateView puts the view from CreateView beside the slider
 * and parks the strip at its start offset. OnCreateAnimation then runs the enter or exit motion.
 * When the enter motion ends, DoFragmentLoaded releases the shared FragmentHelper lock and calls
 * OnFragmentOpened on the UI thread. Between OnStart and OnStop it can also pin the screen
 * orientation.
 */
using System;
using System.Threading;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Fragment.App;
using Org.Fenvivel.JwPlanner.sources.helpers.GoogleAPI;

namespace Org.Fenvivel.JwPlanner
{
    public class CustomFragment : AndroidX.Fragment.App.Fragment, IActivityHelper, Animator.IAnimatorListener, Animation.IAnimationListener
    {
        /// <summary>
        /// These accessors cast Activity to IActivityHelper on every call, so the host activity
        /// must implement it and the fragment must be attached.
        /// </summary>
        public FragmentHelper FenvivelFragment { get { return (this.Activity as IActivityHelper).FenvivelFragment; } }
        public PanelHelper FenvivelPanel { get { return (this.Activity as IActivityHelper).FenvivelPanel; } }

        public GoogleDriveApi GoogleDriveApi { get { return (this.Activity as IActivityHelper).GoogleDriveApi; } }

        // Animation control
        public bool ShowBackEnterAnimation { get; set; }
        /// <summary>
        /// FragmentHelper.Back sets these to true on the incoming and the outgoing fragment, so
        /// both use the backwards slide instead of the default.
        /// </summary>
        public bool ShowBackExitAnimation { get; set; }
        /// <summary>
        /// Horizontal strip holding the slider and then the content; it is the view returned to the
        /// fragment manager, and every animation moves it.
        /// </summary>
        private ViewGroup rootView;
        private Animation animationExit = null;
        private Animation animationEnter = null;
        protected IInterpolator smoothInterpolator = null;
        /// <summary>
        /// maxWidth is the display width, sliderSize the slider image width, and width their sum,
        /// e.g. 1080 + 24 = 1104 pixels.
        /// </summary>
        private int maxWidth;
        private int sliderSize;
        private int width;
        /// <summary>
        /// Half the long animation time and 80% of the short one, rounded by Convert.ToInt32; e.g.
        /// 500 ms and 200 ms give a duration of 250 and a delay of 160.
        /// </summary>
        protected int duration = Convert.ToInt32(Session.Instance.ConfigLongAnimTime * 0.5f);
        protected int delay = Convert.ToInt32(Session.Instance.ConfigShortAnimTime * 0.8f);
        /// <summary>
        /// When false, and the fragment is not coming back, the strip jumps to place and the open
        /// callback runs at once.
        /// </summary>
        public bool Animated = true;
        /// <summary>
        /// Decides whether entering shows or hides the activity's panel.
        /// </summary>
        protected bool HasPanel { get; set; }

        /// <summary>
        /// A modal fragment makes Back() return false.
        /// </summary>
        public bool IsModal = false;
        protected bool IsLockOrientation = false;
        private ScreenOrientation screenOrientation;

        /// <summary>
        /// Bundle carried across CloneClass, so a clone keeps the state of the fragment it copied
        /// instead of the one OnCreate receives.
        /// </summary>
        private Bundle SavedInstanceState = null;
        
        public CustomFragment()
        {
            ShowBackEnterAnimation = false;
            ShowBackExitAnimation = false;
            HasPanel = true;
        }

        /// <summary>
        /// When IsLockOrientation is set, remembers the requested orientation and pins the activity
        /// to the current portrait or landscape one; OnStop restores the remembered value.
        /// </summary>
        public override void OnStart()
        {
            if (IsLockOrientation)
            {
                screenOrientation = this.Activity.RequestedOrientation;
                this.Activity.RequestedOrientation = this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;
            }
            base.OnStart();
        }

        public override void OnStop()
        {
            base.OnStop();
            if (IsLockOrientation)
            {
                this.Activity.RequestedOrientation = screenOrientation;
            }
        }

        /// <summary>
        /// Makes a fresh instance of the runtime type, which therefore needs a public parameterless
        /// constructor, and copies over the saved bundle; FragmentHelper.Restore re-adds fragments
        /// this way.
        /// </summary>
        public CustomFragment CloneClass()
        {
            CustomFragment outFragment = Activator.CreateInstance(GetType()) as CustomFragment;
            outFragment.SavedInstanceState = SavedInstanceState;

            return outFragment;
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
        }
        /// <summary>
        /// Hook for subclasses to read stored values; it gets the kept bundle, which is null on a
        /// first creation without cloned state.
        /// </summary>
        public virtual void OnCreateStorageValue(Bundle savedInstanceState)
        {
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A bundle copied in by CloneClass takes precedence over the one passed here.
            if (SavedInstanceState == null)
            {
                SavedInstanceState = savedInstanceState;
            }
            OnCreateStorageValue(SavedInstanceState);
            animationEnter = null;
            animationExit = null;

            sliderSize = Resources.GetDimensionPixelOffset(Resource.Dimension.fragment_slider_size);

            
            maxWidth = DensityExtensions.DisplayWidth(Activity);
            // The strip is as wide as the screen plus the slider, so the slider can sit just past
            // the left edge while the content fills the screen.
            width = maxWidth + sliderSize;
            rootView = new LinearLayout(Android.App.Application.Context);
            (rootView as LinearLayout).Orientation = Orientation.Horizontal;

            smoothInterpolator = new DecelerateInterpolator();
        }

        /// <summary>
        /// Adds the slider image as the strip's first child, sliderSize wide and full height, so it
        /// lies left of the content.
        /// </summary>
        private void addSlider()
        {
            using (ViewGroup.LayoutParams vlp = new ViewGroup.LayoutParams(sliderSize, ViewGroup.LayoutParams.MatchParent))
            {
                using (ImageView imgView = new ImageView(Android.App.Application.Context))
                {
                    imgView.SetImageResource(Resource.Drawable.image);
                    
                    rootView.AddView(imgView, vlp);
                }
            }            
        }

        /// <summary>
        /// Cancels any running enter or exit animation before the state is saved.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {

            if (animationEnter != null)
            {
                animationEnter.Cancel();
            }

            if (animationExit != null)
            {
                animationExit.Cancel();
            }

           

            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Stops the strip's property animation and detaches its listener, then empties and
        /// releases the strip, the interpolator and both view animations.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            

            rootView.Animate().Cancel();
            rootView.Animate().SetListener(null);

            rootView.RemoveAllViews();
            rootView.Dispose();
            rootView = null;

            if (smoothInterpolator != null)
            {
                smoothInterpolator.Dispose();
                smoothInterpolator = null;
            }

            if (animationEnter != null)
            {
                animationEnter.Cancel();
                animationEnter.SetAnimationListener(null);
                animationEnter.Dispose();
                animationEnter = null;
            }

            if (animationExit != null)
            {
                animationExit.Cancel();
                animationExit.SetAnimationListener(null);
                animationExit.Dispose();
                animationExit = null;
            }

            base.Dispose();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                 Bundle savedInstanceState)
        {           
            // The content gets exactly the screen width; addSlider runs first so the slider comes
            // before it in the horizontal strip.
            using (ViewGroup.LayoutParams vlp = new ViewGroup.LayoutParams(maxWidth, ViewGroup.LayoutParams.MatchParent))
            {
                View root = CreateView(inflater, container, savedInstanceState);
                addSlider();                
                rootView.AddView(root, vlp);
            }

            using (ViewGroup.LayoutParams vlp = new ViewGroup.LayoutParams(width, ViewGroup.LayoutParams.MatchParent))
            {
                rootView.LayoutParameters = vlp;
            }

            // Start offset: coming back, the strip starts at -sliderSize (e.g. -24), the open
            // position; otherwise it starts at width (e.g. 1104), wholly off the right edge, ready
            // to slide in.
            if (ShowBackEnterAnimation)
            {
                rootView.TranslationX = -sliderSize;
            }
            else
            {
                rootView.TranslationX = width;                
            }
            return rootView;
        }
        // Interface Animation.IAnimationListener 
        public void OnAnimationRepeat(Animation animation)
        {

        }

        /// <summary>
        /// Within this class only the back-enter animation registers this fragment as its listener,
        /// so this runs when that animation starts.
        /// </summary>
        public void OnAnimationStart(Animation animation)
        {
            OnFragmentClosing();
        }

        // Interface Animation.IAnimationListener 
        public void OnAnimationEnd(Animation animation)
        {            
            // The end of a view animation this fragment listens to (in this class the back-enter
            // one) counts as the fragment being loaded.
            DoFragmentLoaded(null);
        }

        // Interface Animator.IAnimatorListener
        public void OnAnimationCancel(Animator animation)
        {

        }

        // Interface Animator.IAnimatorListener
        public void OnAnimationRepeat(Animator animation)
        {
            
        }

        // Interface Animator.IAnimatorListener
        public void OnAnimationStart(Animator animation)
        {
            
        }

        /// <summary>
        /// Holds the callback while a DoFragmentLoaded call is queued; DoFragmentLoaded clears it.
        /// </summary>
        WaitCallback waitCallback;
        // Interface Animator.IAnimatorListener
        public void OnAnimationEnd(Animator animation)
        {
            
            // The strip's property animation has finished. A resumed fragment completes loading on
            // a pool thread, which then moves to the UI thread; otherwise only the shared lock is
            // released, so later transitions are not blocked.
            if (IsResumed)
            {
                waitCallback = new WaitCallback(DoFragmentLoaded);
                ThreadPool.QueueUserWorkItem(waitCallback);
            }
            else
            {
                FragmentHelper.Unlock();
            }
                        
        }

        /// <summary>
        /// Called by the fragment manager, and also directly by FragmentHelper.Apply for the first
        /// fragment; enter and exit go to separate builders.
        /// </summary>
        public override Animation OnCreateAnimation(int transit, bool enter, int nextAnim)
        {
            Animation anim = null;
            if (enter)
            {
                anim = GetEnterAnimation();
            }
            else
            {
                anim = GetExitAnimation();
            }
            return anim;
        }

        /// <summary>
        /// Builds a fresh exit animation each time, cancelling and disposing any previous one.
        /// </summary>
        protected virtual Animation GetExitAnimation()
        {
            if (animationExit != null)
            {
                animationExit.Cancel();
                animationExit.Dispose();
                animationExit = null;
            }

            if (ShowBackExitAnimation)
            {
                // Backwards exit: the strip is shifted right by sliderSize, then translated from
                // -sliderSize to width + sliderSize (e.g. -24 to 1128) so it leaves fully to the
                // right, taking 20% longer than duration.
                rootView.OffsetLeftAndRight(sliderSize);
                rootView.Left = sliderSize;
                animationExit = new TranslateAnimation(-sliderSize, width + sliderSize, 0, 0);

                animationExit.Interpolator = smoothInterpolator;
                animationExit.Duration = Convert.ToInt64(duration * 1.2f);
                animationExit.StartOffset = delay;
            }
            else
            {
                // The default exit uses the fragment_close_exit resource with this class's
                // duration and delay.
                animationExit = AnimationUtils.LoadAnimation(Activity, Resource.Animation.fragment_close_exit);
                animationExit.Duration = duration;
                animationExit.StartOffset = delay;
            }

            return animationExit;
        }

        /// <summary>
        /// Starts the enter motion on the strip itself and returns null in every branch, since
        /// animationEnter is null outside the back-enter branch; so the fragment manager runs no
        /// enter animation of its own.
        /// </summary>
        private Animation GetEnterAnimation()
        {
            if (animationEnter != null)
            {
                animationEnter.Cancel();
                animationEnter.Dispose();
                animationEnter = null;
            }

            // The panel moves with the same timing as the fragment.
            if (HasPanel)
            {
                FenvivelPanel.Show(duration, delay);
            }
            else
            {
                FenvivelPanel.Hide(duration, delay);
            }
            
            // Backwards enter runs a view animation on the strip with FillAfter so it keeps its
            // end state; its end reaches DoFragmentLoaded through OnAnimationEnd(Animation).
            if (ShowBackEnterAnimation)
            {
                animationEnter = AnimationUtils.LoadAnimation(Activity, Resource.Animation.fragment_close_enter);
                animationEnter.Interpolator = smoothInterpolator;
                animationEnter.Duration = duration;
                animationEnter.StartOffset = delay;
                animationEnter.FillAfter = true;
                animationEnter.SetAnimationListener(this);
                rootView.StartAnimation(animationEnter);
                return null;
            }
            else if (Animated)
            {
                // Forward enter slides the strip from its start offset to -sliderSize (e.g. 1104
                // to -24), so the content fills the screen and the slider is hidden past the left
                // edge; OnAnimationEnd(Animator) follows.
                rootView.Animate().SetStartDelay(delay).SetInterpolator(smoothInterpolator).SetDuration(duration)
                    .SetListener(this).TranslationX(-sliderSize).Start();
            }
            else
            {
                // Without animation the strip jumps to the open position and loading finishes at
                // once.
                rootView.TranslationX = -sliderSize;                
                DoFragmentLoaded(null);
            }
            return animationEnter;
        }
        protected virtual void OnFragmentOpened()
        {
            // Fragment was opened
        }

        protected virtual void OnFragmentClosing()
        {
        }

        /// <summary>
        /// Releases the shared FragmentHelper lock, then, if the strip still exists, calls
        /// OnFragmentOpened on the UI thread; the second rootView check covers a destruction
        /// between posting and running. It can run on a pool thread.
        /// </summary>
        private void DoFragmentLoaded(object state)
        {
            waitCallback = null;

            FragmentHelper.Unlock();

            if (rootView != null)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (rootView != null)
                    {
                        OnFragmentOpened();
                    }
                });
            }
        }

        /// <summary>
        /// Subclasses return their content view here; it is placed beside the slider at screen
        /// width.
        /// </summary>
        protected virtual View CreateView(LayoutInflater inflater, ViewGroup container,
                                 Bundle savedInstanceState)
        {
            return null;
        }

        /// <summary>
        /// Tells the caller whether leaving is allowed: false for modal fragments.
        /// </summary>
        public virtual bool Back()
        {
            return !this.IsModal;
        }

        public virtual void UpdateView()
        {
        
        }

        /// <summary>
        /// Forces a full garbage collection when memory is low.
        /// </summary>
        public override void OnLowMemory()
        {
            GC.Collect(GC.MaxGeneration);
        }
    }
}
