// Stand-in for MvvmCross's bindable list adapter and spinner (items from ItemsSource, shown by ToString or
// inflated from the item template and bound to the item, ItemsSource changes followed through
// INotifyCollectionChanged; SelectedItem two-way) and for the Visibility plugin's converter.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.WeakSubscription;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public partial class MvxJavaContainer : Java.Lang.Object
    {
        public MvxJavaContainer(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public override string ToString() => Value?.ToString();
    }

    public partial class MvxAdapter : BaseAdapter
    {
        private sealed class ItemView
        {
            public MvxAndroidBindingContext Context;
            public int TemplateId;
        }

        private readonly ConditionalWeakTable<View, ItemView> _itemViews = new ConditionalWeakTable<View, ItemView>();
        private IEnumerable _itemsSource;
        private IDisposable _subscription;

        public MvxAdapter(Context context) : this(context, MvxAndroidBindingContextHelpers.Current())
        {
        }

        public MvxAdapter(Context context, IMvxAndroidBindingContext bindingContext)
        {
            Context = context;
            BindingContext = bindingContext;
        }

        protected MvxAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected Context Context { get; }

        protected IMvxAndroidBindingContext BindingContext { get; }

        public int ItemTemplateId { get; set; }

        public int DropDownItemTemplateId { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (ReferenceEquals(_itemsSource, value))
                    return;
                _subscription?.Dispose();
                _itemsSource = value;
                _subscription = (value as INotifyCollectionChanged)?.WeakSubscribe((s, e) => NotifyDataSetChanged(e));
                NotifyDataSetChanged();
            }
        }

        public override int Count => _itemsSource?.Count() ?? 0;

        public virtual object GetRawItem(int position) => _itemsSource.ElementAt(position);

        public virtual int GetPosition(object item) => _itemsSource?.GetPosition(item) ?? -1;

        public override Java.Lang.Object GetItem(int position) => new MvxJavaContainer(GetRawItem(position));

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent) => GetBindableView(convertView, GetRawItem(position), parent, ItemTemplateId);

        public override View GetDropDownView(int position, View convertView, ViewGroup parent) =>
            GetBindableView(convertView, GetRawItem(position), parent, DropDownItemTemplateId != 0 ? DropDownItemTemplateId : ItemTemplateId);

        // The item's row: its text without a template, else the template bound to the item (a reused row rebinds).
        protected virtual View GetBindableView(View convertView, object item, ViewGroup parent, int templateId)
        {
            // Without a template this stub makes a bare TextView. MvvmCross inflates its simple
            // item layout instead, SimpleListItem1 by default, and sets that view's text from
            // ToString.
            if (templateId == 0)
            {
                var text = convertView as TextView ?? new TextView(Context ?? parent.Context);
                text.Text = item?.ToString();
                return text;
            }
            if (convertView != null && _itemViews.TryGetValue(convertView, out var reused) && reused.TemplateId == templateId)
            {
                reused.Context.DataContext = item;
                return convertView;
            }
            var context = new MvxAndroidBindingContext(Context ?? parent.Context, BindingContext?.LayoutInflaterHolder, item);
            var view = context.BindingInflate(templateId, parent, false);
            _itemViews.Add(view, new ItemView { Context = context, TemplateId = templateId });
            return view;
        }

        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) => RealNotifyDataSetChanged();

        protected virtual void RealNotifyDataSetChanged() => base.NotifyDataSetChanged();

        // "@layout/name" of a layout attribute such as local:MvxItemTemplate, as a resource id (0 when absent).
        internal static int TemplateId(IAttributeSet attrs, string name)
        {
            var value = attrs?.Attributes.FirstOrDefault(a => a.Key == name || a.Key.EndsWith(":" + name, StringComparison.Ordinal)).Value;
            return value == null ? 0 : global::Android.Content.Res.Resources.Reference(value);
        }
    }

    public partial class MvxSpinner : Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context)
        {
            ItemTemplateId = MvxAdapter.TemplateId(attrs, "MvxItemTemplate"),
            DropDownItemTemplateId = MvxAdapter.TemplateId(attrs, "MvxDropDownItemTemplate")
        })
        {
        }

        public MvxSpinner(Context context, IAttributeSet attrs, MvxAdapter adapter) : base(context, attrs)
        {
            Adapter = adapter;
        }

        public new MvxAdapter Adapter
        {
            get => base.Adapter as MvxAdapter;
            set => base.Adapter = value;
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public new object SelectedItem
        {
            get => SelectedItemPosition >= 0 && SelectedItemPosition < Adapter.Count ? Adapter.GetRawItem(SelectedItemPosition) : null;
            set
            {
                int position = Adapter.GetPosition(value);
                if (position >= 0)
                    SetSelection(position);
            }
        }
    }
}

namespace MvvmCross.Plugin.Visibility
{
    // true or a non-null value -> Visible; false or null -> Gone.
    public partial class MvxVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (value is bool b ? b : value != null) ? ViewStates.Visible : ViewStates.Gone;
    }
}
