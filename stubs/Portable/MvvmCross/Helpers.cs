// Stand-in for small MvvmCross helpers: value conversion (MvvmCross.Base), collection and property change
// subscriptions (MvvmCross.WeakSubscription; plain subscriptions undone by Dispose), Exception.ToLongString
// (MvvmCross.Exceptions), IEnumerable helpers (MvvmCross.Binding.Extensions), MvxSetToNullAfterBinding.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace MvvmCross.Base
{
    public static class MvxConvert
    {
        // The value as the given type: kept when it fits, else converted (enums, nullables, IConvertible).
        public static object ChangeType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return value is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, value);
            if (target == typeof(string))
                return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            return System.Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }
    }
}

namespace MvvmCross.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensions
    {
        public static IDisposable WeakSubscribe(this INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> handler)
        {
            // The handler is held by a strong reference, so the subscriber stays alive until
            // Dispose is called; MvvmCross's weak subscriptions hold the handler's target only
            // weakly.
            NotifyCollectionChangedEventHandler h = (s, e) => handler(s, e);
            source.CollectionChanged += h;
            return new Subscription(() => source.CollectionChanged -= h);
        }

        public static IDisposable WeakSubscribe(this INotifyPropertyChanged source, EventHandler<PropertyChangedEventArgs> handler)
        {
            PropertyChangedEventHandler h = (s, e) => handler(s, e);
            source.PropertyChanged += h;
            return new Subscription(() => source.PropertyChanged -= h);
        }

        private class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe)
            {
                _unsubscribe = unsubscribe;
            }

            public void Dispose()
            {
                _unsubscribe?.Invoke();
                _unsubscribe = null;
            }
        }
    }
}

namespace MvvmCross.Exceptions
{
    public static class MvxExceptionExtensions
    {
        public static string ToLongString(this Exception exception)
        {
            var text = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
                text.AppendLine(e.GetType().FullName + ": " + e.Message).AppendLine(e.StackTrace);
            return text.ToString();
        }
    }
}

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        public static int Count(this IEnumerable items)
        {
            if (items is ICollection collection)
                return collection.Count;
            var count = 0;
            foreach (var item in items)
                count++;
            return count;
        }

        public static object ElementAt(this IEnumerable items, int position)
        {
            if (items is IList list)
                return list[position];
            foreach (var item in items)
            {
                if (position-- == 0)
                    return item;
            }
            throw new ArgumentOutOfRangeException(nameof(position));
        }

        public static int GetPosition(this IEnumerable items, object item)
        {
            if (items is IList list)
                return list.IndexOf(item);
            var position = 0;
            foreach (var each in items)
            {
                if (Equals(each, item))
                    return position;
                position++;
            }
            return -1;
        }
    }
}

namespace MvvmCross.Binding.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}
