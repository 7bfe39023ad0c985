// Stand-in for MvvmCross.Converters: value converter bases and the named registry bindings look them up in.
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Base;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert((TFrom)MvxConvert.ChangeType(value, typeof(TFrom)), targetType, parameter, culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack((TTo)MvxConvert.ChangeType(value, typeof(TTo)), targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) =>
            (TTo)MvxConvert.ChangeType(value, typeof(TTo));

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture) =>
            (TFrom)MvxConvert.ChangeType(value, typeof(TFrom));
    }

    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);
        IMvxValueConverter Find(string name);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        // A converter is also known by its class name without "ValueConverter" or "Converter".
        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_converters)
            {
                _converters[name] = converter;
                // Unlike MvvmCross's registry, which keeps only the given name, this one also
                // stores the converter under its class name with the suffix removed. For example,
                // FooValueConverter registered as "X" is found as both "X" and "Foo", and a later
                // converter class with the same stem takes over "Foo".
                var typeName = converter.GetType().Name;
                foreach (var suffix in new[] { "ValueConverter", "Converter" })
                {
                    if (typeName.EndsWith(suffix, StringComparison.Ordinal) && typeName.Length > suffix.Length)
                    {
                        _converters[typeName.Substring(0, typeName.Length - suffix.Length)] = converter;
                        break;
                    }
                }
            }
        }

        public IMvxValueConverter Find(string name)
        {
            lock (_converters)
            {
                return name != null && _converters.TryGetValue(name, out var converter) ? converter : null;
            }
        }
    }
}
