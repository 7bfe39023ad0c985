using Android.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Peldevia.myleave.Droid.Helpers;

namespace Peldevia.myleave.Droid.Activities
{
    /// <summary>
    /// Run after its delay: sizes the dots to the given dp and puts the given button layout beside
    /// the dot row in place of the one shown before, playing the animation on it.
    /// </summary>
    public class UpdateManager : Java.Lang.Object, Java.Lang.IRunnable
    {
        static View shown;
        readonly int layoutId, animId;
        readonly Activity activity;
        readonly LinearLayout dots;
        readonly float size;

        public UpdateManager(int layoutId, int animId, Activity activity, LinearLayout dots, float size)
        {
            this.layoutId = layoutId;
            this.animId = animId;
            this.activity = activity;
            this.dots = dots;
            this.size = size;
        }

        public void Run()
        {
            int px = (int)ToolBox.pxFromDp(activity, size);
            for (int i = 0; i < dots.ChildCount; i++)
            {
                var @params = new LinearLayout.LayoutParams(px, px);
                @params.SetMargins(8, 0, 8, 0);
                dots.GetChildAt(i).LayoutParameters = @params;
            }
            var bar = (ViewGroup)dots.Parent;
            if (shown != null)
                ((ViewGroup)shown.Parent)?.RemoveView(shown);
            shown = LayoutInflater.From(activity).Inflate(layoutId, bar, false);
            bar.AddView(shown);
            shown.StartAnimation(AnimationUtils.LoadAnimation(activity, animId));
        }
    }
}
