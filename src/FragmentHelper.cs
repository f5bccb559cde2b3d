/*
 * Swaps CustomFragment screens between two full-size containers inside a content layer, so the
 * outgoing and the incoming fragment can animate at the same time. Each transition rolls the
 * current container to the other one, puts the new fragment there and removes the old fragment in
 * the same transaction. A static lock shared by every instance and by CustomFragment lets only one
 * transition start; it stays taken until the incoming fragment reports itself loaded. Restore
 * re-applies a CustomFragment the manager already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Org.Fenvivel.JwPlanner
{
    public class FragmentHelper : IDisposable
    {
        /// <summary>
        /// 0 means free and 1 means taken; a single value shared by the whole process.
        /// </summary>
        private static int locker = 0;

        /// <summary>
        /// Returns true when the lock was already taken, so callers go ahead only on false, which
        /// means they have just taken it.
        /// </summary>
        public static bool Lock()
        {            
            return Interlocked.Exchange(ref locker, 1) != 0;
        }

        /// <summary>
        /// CustomFragment calls this once an entering fragment has loaded; Dispose calls it too.
        /// </summary>
        public static void Unlock()
        {                        
            Interlocked.Exchange(ref locker, 0);
        }

        public static bool Locked
        {
            get
            {
                return locker != 0;
            }
        }

        private readonly FragmentManager fragmentManager;
        private readonly ViewGroup contentLayer;
        ViewGroup ctx1;
        ViewGroup ctx2;
        ViewGroup ctx;
        private CustomFragment fragment;
        /// <summary>
        /// On first access both containers are added to the content layer and ctx1 becomes current,
        /// in front.
        /// </summary>
        ViewGroup Ctx
        {
            get
            {
                if (ctx == null)
                {
                    contentLayer.AddView(ctx1);
                    contentLayer.AddView(ctx2);

                    ctx = ctx1;
                    ctx.BringToFront();
                }
                return ctx;
            }
        }
        public CustomFragment LastFragment { get { return fragment; } }

        public FragmentHelper(FragmentManager fragmentManager, ViewGroup contentLayer)
        {
            this.fragmentManager = fragmentManager;
            this.contentLayer = contentLayer;

            using (ViewGroup.LayoutParams lp = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent))
            {
                ctx1 = new LinearLayout(Android.App.Application.Context);
                (ctx1 as LinearLayout).Orientation = Orientation.Vertical;
                ctx1.LayoutParameters = lp;
                ctx1.Id = 1001;
                ctx2 = new LinearLayout(Android.App.Application.Context);
                (ctx2 as LinearLayout).Orientation = Orientation.Vertical;
                ctx2.LayoutParameters = lp;
                ctx2.Id = 1002;
            }
            ctx = null;
        }

        /// <summary>
        /// Also releases the lock, so an unfinished transition cannot block a later one; then frees
        /// both containers and the last fragment.
        /// </summary>
        public void Dispose()
        {
            if (FragmentHelper.Locked)
            {
                FragmentHelper.Unlock();
            }
            if (ctx1 != null)
            {
                ctx1.RemoveAllViews();
                ctx1.Dispose();
                ctx1 = null;
            }
            if (ctx2 != null)
            {
                ctx2.RemoveAllViews();
                ctx2.Dispose();
                ctx2 = null;
            }
            if (fragment != null)
            {
                fragment.Dispose();
                fragment = null;
            }
            ctx = null;
        }

        /// <summary>
        /// Toggles the current container between ctx1 and ctx2 by id and returns the new one, e.g.
        /// current 1001 becomes 1002.
        /// </summary>
        ViewGroup Roll()
        {
            if (Ctx.Id == ctx1.Id)
            {
                ctx = ctx2;
                return Ctx;
            }
            else if (Ctx.Id == ctx2.Id)
            {
                ctx = ctx1;
                return Ctx;
            }

            return null;
        }        
        /// <summary>
        /// The container that is not current.
        /// </summary>
        ViewGroup BackView
        {
            get
            {
                if (Ctx.Id == ctx1.Id)
                {
                    return ctx2;
                }
                else if (Ctx.Id == ctx2.Id)
                {
                    return ctx1;
                }
                return null;
            }
        }
        /// <summary>
        /// Takes a CustomFragment subclass held by the manager, preferring the one whose Id equals
        /// lastFragmentId and otherwise the first; removes it while allowing state loss and applies
        /// a clone that keeps its saved bundle. Does nothing if none match; plain CustomFragment
        /// instances fail IsSubclassOf.
        /// </summary>
        public void Restore(int lastFragmentId = 0)
        {
            if(fragmentManager.Fragments != null && fragmentManager.Fragments.Count > 0)
            {
                IEnumerable<Fragment> customFragments = fragmentManager.Fragments.Where(x => x != null && x.GetType().IsSubclassOf(typeof(CustomFragment)));
                CustomFragment customFragment = customFragments.FirstOrDefault(x => x.Id == lastFragmentId) as CustomFragment;
                if(customFragment == null)
                {
                    customFragment = customFragments.FirstOrDefault() as CustomFragment;
                }
                if (customFragment == null)
                    return;

                CustomFragment fragmentClone = customFragment.CloneClass();

                using (FragmentTransaction transaction = fragmentManager.BeginTransaction())
                {
                    transaction.Remove(customFragment);
                    transaction.CommitAllowingStateLoss();
                }
                Apply(fragmentClone);                
            }
        }

        /// <summary>
        /// Forward transition; skipped entirely while another transition holds the lock.
        /// </summary>
        public void Apply(CustomFragment newFragment)
        {
            if (!FragmentHelper.Lock())
            {
                using (FragmentTransaction transaction = fragmentManager.BeginTransaction())
                {
                    if (fragment == null)
                    {
                        fragment = newFragment;
                        // If the fragment already carries a container id other than the current
                        // container's, roll so the fragment goes into the other one.
                        if (fragment.Id != 0 && Ctx.Id != fragment.Id)
                        {
                            Roll().BringToFront();
                        }

                        // After commit, the first fragment's enter motion starts through a direct
                        // call to OnCreateAnimation.
                        transaction.Replace(Ctx.Id, fragment).RunOnCommit(new Java.Lang.Runnable(() =>
                        {
                            fragment.OnCreateAnimation(0, true, 0);
                        }));
                    }
                    else
                    {
                        // The new fragment goes into the other container, now in front, while the
                        // old one is hidden and removed in the same transaction.
                        Roll().BringToFront();
                                                
                        CustomFragment oldFragment = fragment;
                        fragment = newFragment;                        

                        transaction.Replace(Ctx.Id, fragment)
                            .Hide(oldFragment).Remove(oldFragment);
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Backward transition, guarded by the same lock.
        /// </summary>
        public void Back(CustomFragment newFragment)
        {
            if (!FragmentHelper.Lock())
            {
                using (FragmentTransaction transaction = fragmentManager.BeginTransaction())
                {
                    if (fragment == null)
                    {
                        fragment = newFragment;
                        transaction.Replace(Ctx.Id, fragment);
                    }
                    else
                    {

                        // After rolling, the old container is brought back in front, so the
                        // outgoing fragment slides out above the incoming one; both get the
                        // backwards animation flags.
                        Roll().BringToFront();
                        BackView.BringToFront();
                        newFragment.ShowBackEnterAnimation = true;
                        fragment.ShowBackExitAnimation = true;

                        CustomFragment oldFragment = fragment;
                        fragment = newFragment;                        

                        transaction.Replace(Ctx.Id, fragment)
                            .Hide(oldFragment).Remove(oldFragment);
                    }

                    transaction.Commit();
                }

            }


        }
    }
}
