// Stand-in for AndroidX fragments: FragmentActivity (its fragments follow its life cycle), Fragment (created,
// given its view in its container, started, resumed, paused, ... as its host moves), FragmentManager with
// transactions (replace, add, attach, detach, remove, back stack; commit runs on the UI thread after the
// current work, as Android's does) and FragmentPagerAdapter (pages as fragments of a child manager).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using StandIn;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this, null);
        }

        public FragmentManager SupportFragmentManager { get; }

        internal override void PerformCreate()
        {
            base.PerformCreate();
            SupportFragmentManager.Dispatch(2);
        }

        internal override void PerformStart()
        {
            base.PerformStart();
            SupportFragmentManager.Dispatch(3);
        }

        internal override void PerformResume()
        {
            base.PerformResume();
            SupportFragmentManager.Dispatch(4);
        }

        internal override void PerformPause()
        {
            SupportFragmentManager.Dispatch(3);
            base.PerformPause();
        }

        internal override void PerformStop()
        {
            SupportFragmentManager.Dispatch(2);
            base.PerformStop();
        }

        internal override void PerformDestroy()
        {
            SupportFragmentManager.Dispatch(0);
            base.PerformDestroy();
        }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStack.Count > 0)
                SupportFragmentManager.PopBackStack();
            else
                base.OnBackPressed();
        }
    }

    public partial class Fragment : Java.Lang.Object
    {
        // 0 none, 1 created, 2 view created, 3 started, 4 resumed.
        internal int State;
        internal int ContainerId;
        internal bool Detached;
        private FragmentManager child;

        public FragmentActivity Activity { get; internal set; }

        public Context Context => Activity;

        public View View { get; internal set; }

        public string Tag { get; internal set; }

        public bool HasOptionsMenu { get; set; }

        public FragmentManager ChildFragmentManager => child ?? (child = new FragmentManager(null, this));

        internal FragmentManager Children => child;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity activity;
        private readonly Fragment parent;
        private readonly List<Fragment> active = new List<Fragment>();
        internal readonly List<List<(char Op, Fragment Fragment)>> BackStack = new List<List<(char, Fragment)>>();
        private int hostState;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            this.activity = activity;
            this.parent = parent;
            hostState = activity != null ? 0 : parent.State;
        }

        private FragmentActivity Host => activity ?? parent.Activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => active.LastOrDefault(f => f.Tag == tag);

        public void PopBackStack() => Phone.Current.Ui.Post(() =>
        {
            if (BackStack.Count == 0)
                return;
            var entry = BackStack[BackStack.Count - 1];
            BackStack.RemoveAt(BackStack.Count - 1);
            foreach (var (op, fragment) in Enumerable.Reverse(entry))
                Run(op == 'a' ? 'r' : op == 'r' ? 'a' : op == 'd' ? 't' : 'd', fragment);
        });

        internal void Execute(List<(char Op, Fragment Fragment)> ops, bool addToBackStack)
        {
            var done = new List<(char, Fragment)>();
            foreach (var (op, fragment) in ops)
            {
                if (op == 'p')
                    foreach (var old in active.Where(f => f.ContainerId == fragment.ContainerId && f.State > 0 && !f.Detached).ToList())
                        done.Add(Run('r', old));
                done.Add(Run(op == 'p' ? 'a' : op, fragment));
            }
            if (addToBackStack)
                BackStack.Add(done);
        }

        // a add, r remove, d detach, t attach.
        private (char, Fragment) Run(char op, Fragment fragment)
        {
            if (op == 'a')
                active.Add(fragment);
            else if (op == 'r')
                active.Remove(fragment);
            fragment.Detached = op == 'd' || (fragment.Detached && op != 't');
            MoveTo(fragment, !active.Contains(fragment) ? 0 : fragment.Detached ? Math.Min(1, hostState) : hostState);
            return (op, fragment);
        }

        internal void Dispatch(int state)
        {
            hostState = state;
            foreach (var f in active.ToList())
                MoveTo(f, f.Detached ? Math.Min(1, state) : state);
        }

        private void MoveTo(Fragment f, int target)
        {
            while (f.State < target)
            {
                switch (f.State++)
                {
                    case 0:
                        f.Activity = Host;
                        f.OnCreate(null);
                        break;
                    case 1:
                        var container = f.ContainerId == 0 ? null : (parent != null ? parent.View?.FindViewById(f.ContainerId) : activity.FindViewById(f.ContainerId)) as ViewGroup;
                        // On Android this surfaces as Java.Lang.IllegalArgumentException, while
                        // this stub throws System.ArgumentException with a similar message.
                        if (f.ContainerId != 0 && container == null)
                            throw new ArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " for fragment " + f.GetType().Name);
                        f.View = f.OnCreateView(Host.LayoutInflater, container, null);
                        if (f.View != null)
                        {
                            container?.AddView(f.View);
                            f.OnViewCreated(f.View, null);
                        }
                        f.OnActivityCreated(null);
                        break;
                    case 2:
                        f.OnStart();
                        break;
                    case 3:
                        f.OnResume();
                        break;
                }
                f.Children?.Dispatch(f.State);
            }
            while (f.State > target)
            {
                f.Children?.Dispatch(f.State - 1);
                switch (f.State--)
                {
                    case 4:
                        f.OnPause();
                        break;
                    case 3:
                        f.OnStop();
                        break;
                    case 2:
                        f.OnDestroyView();
                        f.View?.Parent?.RemoveView(f.View);
                        f.View = null;
                        break;
                    case 1:
                        f.OnDestroy();
                        break;
                }
            }
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager manager;
        private readonly List<(char Op, Fragment Fragment)> ops = new List<(char, Fragment)>();
        private bool addToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op('p', fragment, containerViewId, tag);

        /// <summary>
        /// Add, Attach and Detach are public in AndroidX but internal in this stub.
        /// </summary>
        internal FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op('a', fragment, containerViewId, tag);

        internal FragmentTransaction Attach(Fragment fragment) => Op('t', fragment, fragment.ContainerId, fragment.Tag);

        internal FragmentTransaction Detach(Fragment fragment) => Op('d', fragment, fragment.ContainerId, fragment.Tag);

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        /// <summary>
        /// Android's commit throws if the same transaction is committed twice, and returns the
        /// back-stack entry id when the transaction was added to the back stack. This stub posts
        /// the work again on each call and always returns -1.
        /// </summary>
        public int Commit()
        {
            Phone.Current.Ui.Post(CommitNow);
            return -1;
        }

        internal void CommitNow() => manager.Execute(ops, addToBackStack);

        private FragmentTransaction Op(char op, Fragment fragment, int containerViewId, string tag)
        {
            fragment.ContainerId = containerViewId;
            fragment.Tag = tag;
            ops.Add((op, fragment));
            return this;
        }
    }

    public abstract partial class FragmentPagerAdapter : PagerAdapter
    {
        private readonly FragmentManager manager;
        private FragmentTransaction pending;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            manager = fm;
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            pending = pending ?? manager.BeginTransaction();
            var tag = "android:switcher:" + container.Id + ":" + position;
            var fragment = manager.FindFragmentByTag(tag);
            if (fragment != null)
                pending.Attach(fragment);
            else
                pending.Add(container.Id, fragment = GetItem(position), tag);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => (pending = pending ?? manager.BeginTransaction()).Detach((Fragment)@object);

        public override void FinishUpdate(ViewGroup container)
        {
            pending?.CommitNow();
            pending = null;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}
