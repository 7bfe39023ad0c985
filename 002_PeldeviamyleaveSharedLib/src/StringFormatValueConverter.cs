/*
 * Two MvvmCross value converters turn bound values into display text: one applies the binding
 * parameter as a format specifier, and the other prefixes a value with Review #.
 */
using System;
using MvvmCross.Converters;
using System.Globalization;

namespace Peldevia.myleave.SharedLib
{
	public class StringFormatValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}
			if (parameter == null)
			{
				return value;
			}
			if (value is DateTime && (DateTime)value == (new DateTime()))
			{
				return ("(No Dates)");
			}
			
			// The parameter "d" yields "{0:d}", and formatting uses the current culture, not the
			// culture argument.
			return string.Format ("{0:"+ parameter.ToString() +"}", value);
		}
	}

	public class ReviewNbValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return ("");
			}

			return string.Format("Review #{0}", value);
		}
	}


}
