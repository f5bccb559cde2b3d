/*
 * Implements a swipeable page carousel over three child containers: the current page slides
 * sideways on top while one neighbour shows beneath it with a parallax lag. Touch events pass
 * through OnInterceptTouchEvent and OnTouchEvent into CaptureMovementCheck, which decides when a
 * horizontal drag begins. While dragging, SetNewOffset moves the page; on release, SetOpened
 * animates it with a ValueAnimator. When an opening animation ends, the three container references
 * rotate, the freed container is handed out through OnGetNextPage or OnGetPrevPage to be refilled,
 * and focus events fire. FragmentHelper's lock is taken for each animation and released at its
 * end, and touches are refused while it is held.
 */
using Android.App;
using Android.Views.Animations;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using System;


namespace Org.Fenvivel.JwPlanner
{
	public class CarouselLayout : FrameLayout
	{
		#region Variables and Declarations

		/// <summary>
		/// Collects pointer samples from Down to release so the release velocity can decide between
		/// a fling and a snap back.
		/// </summary>
		private VelocityTracker velocityTracker;
		/// <summary>
		/// True once a drag has passed the slop checks and OnTouchEvent is moving the page.
		/// </summary>
		private bool isTracking = false;
		/// <summary>
		/// Set on Down and cleared when the gesture turns vertical or ends; while true,
		/// CaptureMovementCheck keeps testing whether a horizontal drag has started.
		/// </summary>
		private bool preTracking = false;
		/// <summary>
		/// Opened state captured on Down; the release logic runs only if the drag has not already
		/// changed it.
		/// </summary>
		private bool stateBeforeTracking = false;
		/// <summary>
		/// True from animation start to AnimationEnd; it is read and written under locker, and the
		/// layout swallows touches while it is set.
		/// </summary>
		private bool isMoving = false;
		private int sliderSize = 0;
		/// <summary>
		/// Page animation length, half of the configured long animation time.
		/// </summary>
		private int duration = Convert.ToInt32(Session.Instance.ConfigLongAnimTime * 0.5f);
		/// <summary>
		/// Gesture anchor; it is reset to the current point once tracking starts, so drag offsets
		/// are measured from there rather than from the Down point.
		/// </summary>
		private int startX = -1;
		private int startY = -1;
		private int touchSlop = 0;
		private int pagingTouchSlop = 0;
		private int minFlingVelocity = 0;
		private int maxFlingVelocity = 0;
		private ViewGroup contentPrev = null;
		private ViewGroup contentCurr = null;
		private ViewGroup contentNext = null;
		/// <summary>
		/// Full travel of the current page, set to the display width; offsets run from -maxOffset
		/// to maxOffset.
		/// </summary>
		private int maxOffset;
		/// <summary>
		/// Horizontal displacement of the current page: positive toward the next side, negative
		/// toward the previous side.
		/// </summary>
		private int contentOffsetX;
		/// <summary>
		/// True when the current page has reached full travel; SetNewOffset flips it at the ends of
		/// travel.
		/// </summary>
		private bool opened;
		/// <summary>
		/// Which side is being revealed; it picks the sign of the animation target, the parallax
		/// container and the shadow that is drawn.
		/// </summary>
		private ShowDirection showDirection = ShowDirection.sdNone;
		private ValueAnimator animator;
		private ITimeInterpolator interpolator;
		private EventHandler<ValueAnimator.AnimatorUpdateEventArgs> AnimationUpdateHandler;
		private EventHandler AnimationEndHandler;
		private Drawable shadowDrawableRight;
		private Drawable shadowDrawableLeft;

		private enum ShowDirection
		{
			sdNone,
			sdNext,
			sdPrev
		}

		public event EventHandler<ViewGroup> OnGetNextPage;
		public event EventHandler<ViewGroup> OnGetPrevPage;
		public event EventHandler<ViewGroup> OnCurrPageFocusEnter;
		public event EventHandler<ViewGroup> OnCurrPageFocusExit;

		/// <summary>
		/// Alpha of the dim overlay while the current page has barely moved; it fades toward zero
		/// as the page leaves.
		/// </summary>
		private const int MaxOverlayAlpha = 170;
		/// <summary>
		/// The neighbour page moves at a quarter of the range, which gives a parallax lag behind
		/// the current page.
		/// </summary>
		private const float ParallaxSpeedRatio = 0.25f;

		private Paint overlayPaint;
		/// <summary>
		/// Guards isMoving, which both the animation callbacks and the touch handlers read or
		/// change.
		/// </summary>
		private object locker = new object();

		#endregion Variables and Declarations

		#region Constructors

		public CarouselLayout(Context context) : base(context) {
			Initialize(context);
		}

		public CarouselLayout(Context context, IAttributeSet attrs) : this(context) {}

		public CarouselLayout(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) {}

		private void Initialize(Context context)
		{
			velocityTracker = VelocityTracker.Obtain();
			using (ViewConfiguration configuration = ViewConfiguration.Get(base.Context))
			{
				touchSlop = configuration.ScaledTouchSlop;
				pagingTouchSlop = configuration.ScaledPagingTouchSlop;
				minFlingVelocity = configuration.ScaledMinimumFlingVelocity;
				maxFlingVelocity = configuration.ScaledMaximumFlingVelocity;
			}
			isTracking = false;
			isMoving = false;
			maxOffset = Org.Fenvivel.JwPlanner.DensityExtensions.DisplayWidth(base.Context.ApplicationContext);
			contentPrev = null;
			contentCurr = null;
			contentNext = null;
			interpolator = new DecelerateInterpolator();
			// Each animation frame moves the current page to the animated integer offset.
			AnimationUpdateHandler = (object sender, ValueAnimator.AnimatorUpdateEventArgs e) =>
			{
				try {
					using (Java.Lang.Number number = (Java.Lang.Number)e.Animation.AnimatedValue)
					{
						int moveBy = number.IntValue();
						SetNewOffset(moveBy);
					}
				}
				finally {
					e.Animation.AnimatedValue.Dispose();
				}
			};
			// After an opening animation, the old current page is hidden and reset to offset 0,
			// which also clears opened. The three references then rotate so that the revealed page
			// becomes current, and the leftover container is passed out to be refilled. Focus exit
			// fires before the rotation and focus enter after it, and BringToFront keeps the new
			// current page above the others. The lock and isMoving are released in every case,
			// including after a closing animation.
			AnimationEndHandler = (object sender, EventArgs e) =>
			{
				if (opened) {
					ContentCurr.Alpha = 0;
					SetNewOffset(0);
					CurrPageFocusExit(contentCurr);
					// For sdNext, prev becomes current, the old current becomes next, and the old
					// next becomes prev and is refilled through GetNextPage.
					if (showDirection == ShowDirection.sdNext) {
						ViewGroup temp = contentNext;
						contentNext = contentCurr;
						contentCurr = contentPrev;
						contentPrev = temp;
						GetNextPage(contentPrev);
					}
					if (showDirection == ShowDirection.sdPrev) {
						ViewGroup temp = contentPrev;
						contentPrev = contentCurr;
						contentCurr = contentNext;
						contentNext = temp;
						GetPrevPage(contentNext);
					}
					CurrPageFocusEnter(contentCurr);
					contentCurr.BringToFront();
				}
				showDirection = ShowDirection.sdNone;
				FragmentHelper.Unlock();
				lock (locker)
				{
					isMoving = false;
				}
			};

			animator = new ValueAnimator();
			animator.SetInterpolator(interpolator);
			animator.SetDuration(duration);
			animator.Update += AnimationUpdateHandler;
			animator.AnimationEnd += AnimationEndHandler;
			sliderSize = Resources.GetDimensionPixelOffset(Resource.Dimension.viewpagerdb_shadow_width);
			shadowDrawableRight = context.GetDrawable(Resource.Drawable.viewpagerdb_shadow_right);
			shadowDrawableLeft = context.GetDrawable(Resource.Drawable.viewpagerdb_shadow_left);
			overlayPaint = new Paint() { Color = Color.Black, AntiAlias = true };
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Releases each native wrapper only while its handle is still live, detaches the animation
		/// handlers and drops all event subscribers before the base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try {
				if (velocityTracker != null && velocityTracker.Handle != IntPtr.Zero)
				{
					velocityTracker.Dispose();
					velocityTracker = null;
					LogHelper.Log(this, "::velocityTracker", "Disposed");
				}
				else
				{
					LogHelper.Log(this, "::velocityTracker", "Is not disposed");
				}
			}
			catch (Exception e) {
				LogHelper.Log(this, "velocityTracker", e.Message);
			}
			if (animator != null && animator.Handle != IntPtr.Zero)
			{
				animator.RemoveAllListeners();
				animator.Update -= AnimationUpdateHandler;
				animator.AnimationEnd -= AnimationEndHandler;
				animator.Dispose();
				animator = null;
			}
			AnimationUpdateHandler = null;
			AnimationEndHandler = null;
			if (interpolator != null && interpolator.Handle != IntPtr.Zero)
			{
				interpolator.Dispose();
				interpolator = null;
			}
			if (contentPrev != null && contentPrev.Handle != IntPtr.Zero)
			{
				contentPrev.RemoveAllViews();
				contentPrev.Dispose();
			}
			contentPrev = null;
			if (contentCurr != null && contentCurr.Handle != IntPtr.Zero)
			{
				contentCurr.RemoveAllViews();
				contentCurr.Dispose();
			}
			contentCurr = null;
			if (contentNext != null && contentNext.Handle != IntPtr.Zero)
			{
				contentNext.RemoveAllViews();
				contentNext.Dispose();
			}
			contentNext = null;
			if (shadowDrawableRight != null && shadowDrawableRight.Handle != IntPtr.Zero) {
				shadowDrawableRight.Dispose();
			}
			shadowDrawableRight = null;
			if (shadowDrawableLeft != null && shadowDrawableLeft.Handle != IntPtr.Zero) {
				shadowDrawableLeft.Dispose();
			}
			shadowDrawableLeft = null;
			if (overlayPaint != null && overlayPaint.Handle != IntPtr.Zero) {
				overlayPaint.Dispose();
			}
			overlayPaint = null;
			OnGetNextPage = null;
			OnGetPrevPage = null;
			OnCurrPageFocusEnter = null;
			OnCurrPageFocusExit = null;
			locker = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Looked up by id only on first use; after a page turn, the field holds whichever
		/// container was rotated into this role.
		/// </summary>
		public ViewGroup ContentPrev
		{
			get {
				if (contentPrev == null) {
					contentPrev = FindViewById<ViewGroup>(CarouselFragment.prevViewID);
				}
				return contentPrev;
			}
		}

		public ViewGroup ContentCurr
		{
			get {
				if (contentCurr == null) {
					contentCurr = FindViewById<ViewGroup>(CarouselFragment.currViewID);
				}
				return contentCurr;
			}
		}

		public ViewGroup ContentNext
		{
			get {
				if (contentNext == null) {
					contentNext = FindViewById<ViewGroup>(CarouselFragment.nextViewID);
				}
				return contentNext;
			}
		}

		/// <summary>
		/// Raises the event directly, so a handler must be subscribed before any page turn.
		/// </summary>
		public void GetNextPage(ViewGroup view)
		{
			OnGetNextPage(this, view);
		}

		public void GetPrevPage(ViewGroup view)
		{
			OnGetPrevPage(this, view);
		}

		public void CurrPageFocusEnter(ViewGroup view)
		{
			OnCurrPageFocusEnter(this, view);
		}

		public void CurrPageFocusExit(ViewGroup view)
		{
			OnCurrPageFocusExit(this, view);
		}

		/// <summary>
		/// Negative offsets reveal the previous side; zero and positive offsets reveal the next
		/// side.
		/// </summary>
		private void showLeftRight(int newOffset) {
			if (newOffset < 0)
			{
				showPrev();
			}
			else
			{
				showNext();
			}
		}

		/// <summary>
		/// Acts only on a change of direction: one container is made transparent and the other
		/// opaque, so only one neighbour shows under the moving page.
		/// </summary>
		private void showNext()
		{
			if (showDirection != ShowDirection.sdNext) {
				showDirection = ShowDirection.sdNext;
				ContentNext.Alpha = 0;
				ContentPrev.Alpha = 1;
			}
		}

		private void showPrev()
		{
			if (showDirection != ShowDirection.sdPrev) {
				showDirection = ShowDirection.sdPrev;
				ContentPrev.Alpha = 0;
				ContentNext.Alpha = 1;
			}
		}

		/// <summary>
		/// Animates a page turn from code; it does nothing while FragmentHelper is locked.
		/// </summary>
		public void OpenNext()
		{
			if (!FragmentHelper.Locked) {
				showNext();
				SetOpened(true);
			}
		}

		public void OpenPrev()
		{
			if (!FragmentHelper.Locked) {
				showPrev();
				SetOpened(true);
			}
		}

		/// <summary>
		/// animated and sliding effect
		/// </summary>
		public void SetOpened(bool opened, bool animated = true)
		{
			// Stores the target state first; the target offset is +maxOffset for sdNext and
			// -maxOffset otherwise, and closing always aims at 0.
			this.opened = opened;
			int moveTo;
			if (showDirection == ShowDirection.sdNext)
				moveTo = maxOffset;
			else
				moveTo = -maxOffset;
			if (!animated) {
				SetNewOffset(opened ? moveTo : 0);
				return;
			}
			// Cancelling a running animator raises AnimationEnd, so the end handler runs with the
			// opened value just stored above.
			animator.Cancel();
			// Starts from the present offset, so a snap back after a partial drag covers only the
			// remaining distance; for example, offset 300 with opened false animates from 300 to
			// 0.
			animator.SetIntValues(contentOffsetX, opened ? moveTo : 0);
			// The animation starts only when FragmentHelper.Lock() returns false; AnimationEnd
			// later calls Unlock.
			if (!FragmentHelper.Lock()) {
				lock (locker)
				{
					isMoving = true;
				}
				animator.Start();
			}
		}

		/// <summary>
		/// Positive values are clamped to 0..maxOffset, while negative ones are used as given.
		/// OffsetLeftAndRight is relative, so the page is shifted by the difference from the old
		/// offset. Reaching 0 while opened clears opened and returns before parallax and redraw;
		/// reaching the bound on the chosen side sets opened.
		/// </summary>
		private void SetNewOffset(int newOffset)
		{
			int oldOffsetX = contentOffsetX;
			int viewBoundTo = 0;
			if (newOffset >= 0)
			{
				contentOffsetX = Math.Min(Math.Max(0, newOffset), maxOffset);
				viewBoundTo = maxOffset;
			}
			else
			{
				contentOffsetX = newOffset;
				viewBoundTo = -maxOffset;
			}
			ContentCurr.OffsetLeftAndRight(contentOffsetX - oldOffsetX);
			if (opened && contentOffsetX == 0)
			{
				opened = false;
				return;
			} else if (!opened && contentOffsetX == viewBoundTo) {
				opened = true;
			}
			UpdateParallax();
			Invalidate();
		}

		/// <summary>
		/// offsetRatio is the still-covered fraction. With maxOffset 1000 and offset 400 it is 0.6,
		/// so on the next side the previous container is placed at left -150 (0.6 × 0.25 × 1000)
		/// and slides toward 0 as the page leaves; on the previous side the next container sits at
		/// +150. Subtracting the current Left turns each absolute target into a relative move.
		/// </summary>
		private void UpdateParallax()
		{
			float offsetRatio = (float)(maxOffset - Math.Abs(contentOffsetX)) / maxOffset;
			if (showDirection == ShowDirection.sdNext) {
				ContentPrev.OffsetLeftAndRight((int)(-offsetRatio * ParallaxSpeedRatio * maxOffset) - ContentPrev.Left);
			}
			if (showDirection == ShowDirection.sdPrev)
			{
				int localMaxOffset = (int)(offsetRatio * ParallaxSpeedRatio * maxOffset);
				if (ContentNext.Left != 0) {
					localMaxOffset -= ContentNext.Left;
				}
				ContentNext.OffsetLeftAndRight(localMaxOffset);
			}
		}

		/// <summary>
		/// At least one of this test and the left test is true whenever the vertical drift is under
		/// touchSlop, so together they act as a horizontal-gesture check; both are true only when X
		/// equals startX.
		/// </summary>
		private bool MoveDirectionToRightTest(MotionEvent e) {
			return e.GetX() >= startX && Math.Abs(e.GetY() - startY) < touchSlop;
		}

		private bool MoveDirectionToLeftTest(MotionEvent e) {
			return e.GetX() <= startX && Math.Abs(e.GetY() - startY) < touchSlop;
		}

		/// <summary>
		/// Returns true when a horizontal drag should be tracked. Down records the anchor and
		/// resets velocity, but never claims the event. Up or Cancel ends the gesture. A Move that
		/// drifts vertically by touchSlop or more abandons it until the next Down, and a Move still
		/// within pagingTouchSlop of the anchor keeps waiting. Once both checks pass, the anchor
		/// moves to the current point and tracking begins.
		/// </summary>
		private bool CaptureMovementCheck(MotionEvent ev)
		{
			if (ev.Action == MotionEventActions.Down) {
				startX = (int)ev.GetX();
				startY = (int)ev.GetY();
				velocityTracker.Clear();
				velocityTracker.AddMovement(ev);
				preTracking = true;
				stateBeforeTracking = opened;
				return false;
			} 
			if (ev.Action == MotionEventActions.Up || ev.Action == MotionEventActions.Cancel)
			{
				preTracking = isTracking = false;
			}
			if (!preTracking)
			{
				return false;
			}
			velocityTracker.AddMovement(ev);
			if (ev.Action == MotionEventActions.Move)
			{
				if (!MoveDirectionToRightTest(ev) && !MoveDirectionToLeftTest(ev))
				{
					preTracking = false;
					return false;
				}
				if (Math.Sqrt(Math.Pow(ev.GetX() - startX, 2) + Math.Pow(ev.GetY() - startY, 2)) < pagingTouchSlop)
				{
					return false;
				}
			}
			startX = (int)ev.GetX();
			startY = (int)ev.GetY();
			isTracking = true;
			return true;
		}

		/// <summary>
		/// Takes the gesture from the children once a horizontal drag starts; during an animation
		/// it intercepts every event, and multi-touch is left to the children.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (FragmentHelper.Locked) {
				return false;
			}
			lock (locker)
			{
				if (isMoving) {
					return true;
				}
			}
			if (ev.PointerCount != 1)
			{
				return false;
			}
			return CaptureMovementCheck(ev);
		}

		/// <summary>
		/// Claims Down and later events, so subsequent moves reach CaptureMovementCheck here even
		/// when no child consumes them.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent ev)
		{
			if (FragmentHelper.Locked) {
				return false;
			}
			lock (locker)
			{
				if (isMoving) {
					return false;
				}
			}
			if (ev.Action == MotionEventActions.Down) {
				CaptureMovementCheck(ev);
				return true;
			}
			if (!isTracking && !CaptureMovementCheck(ev))
			{
				return true;
			}
			// Moves that drift vertically are kept out of the velocity samples.
			if (ev.Action != MotionEventActions.Move || (MoveDirectionToRightTest(ev) || MoveDirectionToLeftTest(ev))) {
				velocityTracker.AddMovement(ev);
			}
			if (ev.Action == MotionEventActions.Move)
			{
				// Uses the oldest batched sample when one is present; the sign of the offset picks
				// the side shown.
				int newOffset = (int)Math.Round((ev.HistorySize > 0 ? ev.GetHistoricalX(0) : ev.GetX()) - startX);
				showLeftRight(newOffset);
				SetNewOffset(newOffset);
			} else if ((ev.Action == MotionEventActions.Up || ev.Action == MotionEventActions.Cancel) && stateBeforeTracking == opened) {
				// Velocity in pixels per second, capped at the platform maximum.
				velocityTracker.ComputeCurrentVelocity(1000, maxFlingVelocity);
				float xVel = velocityTracker.XVelocity;
				bool isMoveToRight = MoveDirectionToRightTest(ev);
				bool isMoveToLeft = MoveDirectionToLeftTest(ev);
				// Within the vertical slop, the direction comes from the X comparison; after
				// drifting out of it, the direction falls back to the sign of the velocity.
				bool movingRight = (isMoveToRight || isMoveToLeft) ? isMoveToRight && !isMoveToLeft : xVel >= 0;
				bool direction = contentOffsetX >= 0;
				if (showDirection == ShowDirection.sdNone) {
					if (direction && movingRight) {
						showNext();
					} else {
						showPrev();
					}
				}
				// A fling turns the page only when its speed exceeds the minimum in the same
				// direction as the page's side. For example, offset 300 and xVel 2000 opens toward
				// maxOffset, while the same offset with a slow or leftward release animates back
				// to 0.
				if (direction && movingRight && xVel > minFlingVelocity || !direction && !movingRight && -xVel > minFlingVelocity)
				{
					SetOpened(!opened);
				}
				else
				{
					SetOpened(opened);
					isTracking = preTracking = false;
				}
			}
			return true;
		}

		/// <summary>
		/// Draws after the children so the shadow and dim overlay sit above them. The shadow keeps
		/// full width until less than 2.5% of the page stays covered, then shrinks linearly; at
		/// ratio 0.0125 it is half of sliderSize. Overlay alpha is 170 times the ratio, so a ratio
		/// of 0.6 gives 102.
		/// </summary>
		protected override void DispatchDraw(Canvas canvas)
		{
			base.DispatchDraw(canvas);
			if (opened || isTracking || isMoving)
			{
				float offsetRatio = (float)(maxOffset - Math.Abs(contentOffsetX)) / maxOffset;
				int offset = offsetRatio > 0.025f ? sliderSize : (int)(sliderSize * offsetRatio * 40);
				if (showDirection == ShowDirection.sdNext) {
					canvas.Save();
					shadowDrawableRight.SetBounds(0, 0, offset, Height);
					// Places the shadow just left of the moving page's left edge, over the
					// revealed page.
					canvas.Translate(ContentCurr.Left - shadowDrawableRight.Bounds.Width(), 0);
					shadowDrawableRight.Draw(canvas);
					canvas.Restore();
					if (contentOffsetX != 0)
					{
						overlayPaint.Alpha = Math.Max(0, (int)(MaxOverlayAlpha * offsetRatio));
						if (overlayPaint.Alpha > 0)
						{
							canvas.DrawRect(0, 0, ContentCurr.Left, Height, overlayPaint);
						}
					}
				}
				if (showDirection == ShowDirection.sdPrev)
				{
					canvas.Save();
					shadowDrawableLeft.SetBounds(0, 0, offset, Height);
					// On the previous side, the shadow starts at the moving page's right edge and
					// the overlay fills from there to the display width.
					canvas.Translate(ContentCurr.Left + ContentCurr.Width, 0);
					shadowDrawableLeft.Draw(canvas);
					canvas.Restore();
					if (contentOffsetX != maxOffset)
					{
						overlayPaint.Alpha = Math.Max(0, (int)(MaxOverlayAlpha * offsetRatio));
						if (overlayPaint.Alpha > 0)
						{
							canvas.DrawRect(ContentCurr.Left + ContentCurr.Width, 0, maxOffset, Height, overlayPaint);
						}
					}
				}
			}
		}

		#endregion Methods
	}
}
