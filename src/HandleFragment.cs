/*
 * Dims a touched view to 10% opacity on press and animates it back to full opacity when the touch
 * ends or is cancelled.
 */
using System;
using Android.Animation;
using Android.Graphics;
using Android.Views;

namespace Org.Fenvivel.JwPlanner
{
    public class HandleFragment : CustomFragment,View.IOnTouchListener
    {
        public virtual bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                v.Alpha = 0.1f;
                // Passing the event on lets the view still handle its click, because this listener
                // returns true and so consumes the touch.
                v.OnTouchEvent(e);
            }
            if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {
                v.Animate()
                    .SetInterpolator(Session.Instance.DecelerateInterpolator)
                    .Alpha(1f)
                    .SetDuration(Session.Instance.ConfigShortAnimTime)
                    .Start();
                v.OnTouchEvent(e);
            }
            return true;
        }
    }
}
