// Stand-in for MvvmCross's Android binding context: BindingInflate inflates a layout with the view's inflater,
// then binds every `local:MvxBind` in the new tree against the context's data context; the context being
// inflated is the ambient one (MvxAndroidBindingContextHelpers.Current) for adapters made meanwhile.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public partial interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public partial interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public partial class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _context;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            _context = context;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var inflater = LayoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(_context);
            View view;
            using (MvxAndroidBindingContextHelpers.Push(this))
                view = inflater.Inflate(resourceId, viewGroup, false);
            // Bindings are applied here by walking the finished tree and reading only MvxBind
            // attributes, while MvvmCross binds each view from the inflater's view factory as it
            // is created.
            Bind(view);
            if (!attachToRoot || viewGroup == null)
                return view;
            viewGroup.AddView(view);
            return viewGroup;
        }

        private void Bind(View view)
        {
            foreach (var attribute in view.LayoutAttributes)
                if (attribute.Key == "MvxBind" || attribute.Key.EndsWith(":MvxBind", StringComparison.Ordinal))
                    foreach (var description in MvxBindingDescription.Parse(attribute.Value))
                        description.Apply(this, view);
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    Bind(group.GetChildAt(i));
        }
    }

    public static partial class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic]
        private static Stack<IMvxAndroidBindingContext> _inflating;

        // The context inflating now, else the top activity's.
        public static IMvxAndroidBindingContext Current()
        {
            if (_inflating != null && _inflating.Count > 0)
                return _inflating.Peek();
            return Mvx.IoCProvider.TryResolve(out IMvxAndroidCurrentTopActivity top) ? (top.Activity as IMvxBindingContextOwner)?.BindingContext as IMvxAndroidBindingContext : null;
        }

        internal static IDisposable Push(IMvxAndroidBindingContext context)
        {
            (_inflating = _inflating ?? new Stack<IMvxAndroidBindingContext>()).Push(context);
            return new Popper();
        }

        private sealed class Popper : IDisposable
        {
            public void Dispose() => _inflating.Pop();
        }
    }

    public static partial class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup) =>
            ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot) =>
            ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
    }
}
