using Android.Content;
using Android.Util;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Peldevia.myleave.Droid
{
    /// <summary>
    /// The app's drop-down: a list of strings whose SelectedItem binds both ways.
    /// </summary>
    public class PeldeviaSpinner : MvxSpinner
    {
        public PeldeviaSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
