// Stand-in for the Android platform (Mono.Android): animations and animators. They end at once (through the main looper, in virtual time) and call their listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;

namespace Android.Animation
{
    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
        float GetInterpolation(float input);
    }

    public abstract class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();
        object token;

        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }

        public event EventHandler AnimationEnd;

        public bool IsStarted => token != null;
        public virtual long Duration { get; set; } = 300;
        public virtual long StartDelay { get; set; }

        public void RemoveAllListeners() => listeners.Clear();

        public virtual void Start()
        {
            Cancel();
            foreach (var l in listeners.ToList())
            {
                l.OnAnimationStart(this);
            }
            OnBegin();
            object t = token = new object();
            // Unlike Android, no frames run: after StartDelay plus Duration on the main looper the
            // animator jumps to its end, so update listeners see only the first and last values.
            Looper.MainLooper.Post(() =>
            {
                if (token == t)
                {
                    token = null;
                    OnFinish();
                    End(false);
                }
            }, StartDelay + Duration, t);
        }

        internal virtual void OnBegin()
        {
        }

        internal virtual void OnFinish()
        {
        }

        void End(bool cancelled)
        {
            if (cancelled)
            {
                foreach (var l in listeners.ToList())
                {
                    l.OnAnimationCancel(this);
                }
            }
            foreach (var l in listeners.ToList())
            {
                l.OnAnimationEnd(this);
            }
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            if (token != null)
            {
                Looper.MainLooper.Remove(token);
                token = null;
                End(true);
            }
        }

        public virtual void End()
        {
            if (token != null)
            {
                Looper.MainLooper.Remove(token);
                token = null;
                OnFinish();
                End(false);
            }
        }
    }

    public class ValueAnimator : Animator
    {
        object[] values = new object[0];
        /// <summary>
        /// Stored but never applied, unlike Android, where the interpolator shapes every
        /// intermediate value and the animated fraction.
        /// </summary>
        ITimeInterpolator interpolator;

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public Java.Lang.Object AnimatedValue { get; private set; }
        public float AnimatedFraction { get; private set; }

        public void SetIntValues(params int[] values) => this.values = values.Select(v => (object)v).ToArray();

        public virtual ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void SetInterpolator(ITimeInterpolator value) => interpolator = value;

        Java.Lang.Object Box(object v) => v is int i ? new Java.Lang.Integer(i) : new Java.Lang.Float((float)v);

        void Emit(object v, float fraction)
        {
            AnimatedValue = Box(v);
            AnimatedFraction = fraction;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        internal override void OnBegin()
        {
            if (values.Length > 0)
            {
                Emit(values[0], 0);
            }
        }

        internal override void OnFinish()
        {
            if (values.Length > 0)
            {
                Emit(values[values.Length - 1], 1);
            }
        }
    }
}

namespace Android.Views.Animations
{
    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public class BaseInterpolator : Java.Lang.Object, IInterpolator
    {
        public virtual float GetInterpolation(float input) => input;
    }

    public class LinearInterpolator : BaseInterpolator
    {
    }

    public class DecelerateInterpolator : BaseInterpolator
    {
        public DecelerateInterpolator()
        {
        }

        /// <summary>
        /// The factor is ignored, unlike Android, which eases out by the power 2 × factor; the
        /// curve is always that of factor 1.
        /// </summary>
        public DecelerateInterpolator(float factor)
        {
        }

        public override float GetInterpolation(float input) => 1 - (1 - input) * (1 - input);
    }

    public class AccelerateInterpolator : BaseInterpolator
    {
        public AccelerateInterpolator()
        {
        }

        /// <summary>
        /// The factor is ignored, unlike Android, which raises the input to the power 2 × factor;
        /// the curve stays the input squared.
        /// </summary>
        public AccelerateInterpolator(float factor)
        {
        }

        public override float GetInterpolation(float input) => input * input;
    }

    public class Animation : Java.Lang.Object
    {
        IAnimationListener listener;
        object token;

        public interface IAnimationListener : Android.Runtime.IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public IInterpolator Interpolator { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }

        public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;
        /// <summary>
        /// Does nothing, unlike Android, which loads the interpolator resource.
        /// </summary>
        public void SetInterpolator(Context context, int resID)
        {
        }

        internal virtual void ApplyEnd(View view)
        {
        }

        internal void Start(View view)
        {
            Cancel();
            HasStarted = true;
            HasEnded = false;
            object t = token = new object();
            Looper.MainLooper.Post(() =>
            {
                if (token != t)
                {
                    return;
                }
                listener?.OnAnimationStart(this);
                Looper.MainLooper.Post(() =>
                {
                    if (token != t)
                    {
                        return;
                    }
                    token = null;
                    HasEnded = true;
                    ApplyEnd(view);
                    listener?.OnAnimationEnd(this);
                }, StartOffset + Duration, t);
            }, 0, t);
        }

        public void Start()
        {
            HasStarted = true;
        }

        public void Cancel()
        {
            if (token != null)
            {
                Looper.MainLooper.Remove(token);
                token = null;
                HasEnded = true;
                listener?.OnAnimationEnd(this);
            }
        }
    }

    public class TranslateAnimation : Animation
    {
        /// <summary>
        /// The from deltas are dropped, unlike Android, which animates from them; only the end
        /// deltas are kept.
        /// </summary>
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
            ToX = toXDelta;
            ToY = toYDelta;
        }

        internal float ToX { get; }
        internal float ToY { get; }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// Always a zero-delta TranslateAnimation with only the XML's duration, unlike Android,
        /// which builds the animation the resource describes.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id)
        {
            System.Xml.Linq.XElement xml = Android.Content.Res.ResourceTable.Xml("anim", id);
            System.Xml.Linq.XNamespace a = "http://schemas.android.com/apk/res/android";
            Animation result = new TranslateAnimation(0, 0, 0, 0);
            if (long.TryParse((string)xml.Attribute(a + "duration"), out long d))
            {
                result.Duration = d;
            }
            return result;
        }
    }
}

namespace Android.Views
{
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly Dictionary<string, float> targets = new Dictionary<string, float>();
        Android.Animation.Animator.IAnimatorListener listener;
        Java.Lang.IRunnable endAction;
        long duration = 300;
        long delay;
        object token;
        readonly Proxy proxy = new Proxy();

        sealed class Proxy : Android.Animation.Animator
        {
        }

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        ViewPropertyAnimator Target(string name, float value)
        {
            targets[name] = value;
            Schedule();
            return this;
        }

        public ViewPropertyAnimator TranslationX(float value) => Target("tx", value);
        public ViewPropertyAnimator TranslationY(float value) => Target("ty", value);
        public ViewPropertyAnimator Alpha(float value) => Target("alpha", value);
        public ViewPropertyAnimator ScaleX(float value) => Target("sx", value);
        public ViewPropertyAnimator ScaleY(float value) => Target("sy", value);
        public ViewPropertyAnimator Rotation(float value) => Target("rot", value);
        public ViewPropertyAnimator X(float value) => Target("tx", value - view.Left);
        public ViewPropertyAnimator Y(float value) => Target("ty", value - view.Top);

        public ViewPropertyAnimator SetDuration(long duration)
        {
            this.duration = duration;
            return this;
        }

        public ViewPropertyAnimator SetStartDelay(long startDelay)
        {
            delay = startDelay;
            return this;
        }

        /// <summary>
        /// The interpolator is ignored, unlike Android.
        /// </summary>
        public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener listener)
        {
            this.listener = listener;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            endAction = runnable;
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Action action) => WithEndAction(new Java.Lang.Runnable(action));

        void Schedule()
        {
            if (token != null)
            {
                return;
            }
            object t = token = new object();
            Looper.MainLooper.Post(() =>
            {
                if (token == t)
                {
                    Run(t);
                }
            }, 0, t);
        }

        public void Start()
        {
            if (token == null)
            {
                token = new object();
            }
            Looper.MainLooper.Remove(token);
            Run(token);
        }

        void Run(object t)
        {
            var values = new Dictionary<string, float>(targets);
            targets.Clear();
            var l = listener;
            var end = endAction;
            endAction = null;
            l?.OnAnimationStart(proxy);
            // The view jumps to the targets after delay plus duration, unlike Android, which moves
            // it frame by frame.
            Looper.MainLooper.Post(() =>
            {
                if (token != t)
                {
                    return;
                }
                token = null;
                Apply(values);
                l?.OnAnimationEnd(proxy);
                end?.Run();
            }, delay + duration, t);
        }

        void Apply(Dictionary<string, float> values)
        {
            foreach (var kv in values)
            {
                switch (kv.Key)
                {
                    case "tx": view.TranslationX = kv.Value; break;
                    case "ty": view.TranslationY = kv.Value; break;
                    case "alpha": view.Alpha = kv.Value; break;
                    case "sx": view.ScaleX = kv.Value; break;
                    case "sy": view.ScaleY = kv.Value; break;
                    case "rot": view.Rotation = kv.Value; break;
                }
            }
        }

        public void Cancel()
        {
            if (token != null)
            {
                object t = token;
                token = null;
                Looper.MainLooper.Remove(t);
                targets.Clear();
                if (listener != null)
                {
                    listener.OnAnimationCancel(proxy);
                    listener.OnAnimationEnd(proxy);
                }
            }
        }
    }
}
