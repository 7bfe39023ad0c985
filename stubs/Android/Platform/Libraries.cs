// Stand-ins for the small outside libraries: AndroidX Core (FileProvider handing out content:// addresses for
// the app's files, ActivityCompat permissions — all granted on this phone —, GravityCompat, ActionProvider),
// Material's Snackbar and BottomSheetDialogFragment, App Center (accepts its start), FFImageLoading's
// MvxCachedImageView, Universal Image Loader, and Clans.Fab's floating action menu and buttons.
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    /// <summary>The soft keyboard is up while a text field of the screen has focus.</summary>
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool IsAcceptingText => Phone.Current?.Top?.CurrentFocus is EditText;

        /// <summary>
        /// The flags are ignored and no keyboard state changes here: the result only says whether a
        /// window token was passed, unlike Android, which hides the soft keyboard.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace AndroidX.Core.Content
{
    public partial class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// Any file gets an address under "/root", wherever it lies, and the context is not used;
        /// Android's FileProvider throws IllegalArgumentException for a file outside the paths
        /// configured for the authority.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var uri = "content://" + authority + "/root" + file.AbsolutePath;
            ContentResolver.Files[uri] = file.AbsolutePath;
            return Android.Net.Uri.Parse(uri);
        }
    }
}

namespace AndroidX.Core.App
{
    public static partial class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        /// <summary>
        /// No dialog appears and no result is delivered to OnRequestPermissionsResult, unlike
        /// Android, which asks the user and then calls back.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
        }
    }
}

namespace AndroidX.Core.View
{
    public static partial class GravityCompat
    {
        public const int Start = 8388611;
    }

    public abstract partial class ActionProvider : Java.Lang.Object
    {
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>Shown on the device as a toast line with its text.</summary>
    public partial class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        private readonly string text;

        private Snackbar(string text) { this.text = text; }

        /// <summary>
        /// The duration is ignored, and Show displays only the text as a toast, so the listener
        /// given to SetAction is kept but offers no button to tap.
        /// </summary>
        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view.Context.GetString(resId));

        public Action<View> Action { get; private set; }

        public Snackbar SetAction(int resId, Action<View> listener)
        {
            Action = listener;
            return this;
        }

        public void Show() => Phone.Current.ShowToast(text);
    }
}

namespace Google.Android.Material.BottomSheet
{
    public partial class BottomSheetDialogFragment : Java.Lang.Object
    {
    }
}

namespace Microsoft.AppCenter
{
    public static partial class AppCenter
    {
        /// <summary>
        /// No App Center service is started and the secret is ignored.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public partial class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public partial class Crashes
    {
    }
}

namespace FFImageLoading
{
    internal static class Namespace
    {
    }
}

namespace FFImageLoading.Views
{
    internal static class Namespace
    {
    }
}

namespace FFImageLoading.Cross
{
    public partial class MvxCachedImageView : ImageView
    {
        public MvxCachedImageView(Context context) : base(context) { }
        public MvxCachedImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string ImagePath { get; set; }

        internal override string ScreenState => ImagePath == null ? null : "\"" + ImagePath + "\"";
    }
}

namespace MonoDroid.UniversalImageLoader
{
    internal static class Namespace
    {
    }
}

namespace UniversalImageLoader.Core
{
    public partial class ImageLoaderConfiguration : Java.Lang.Object
    {
        private ImageLoaderConfiguration(Context context) { }

        public static ImageLoaderConfiguration CreateDefault(Context context) => new ImageLoaderConfiguration(context);
    }

    public partial class ImageLoader : Java.Lang.Object
    {
        public static ImageLoader Instance { get; } = new ImageLoader();

        public void Init(ImageLoaderConfiguration configuration)
        {
        }
    }
}

namespace Clans.Fab
{
    public partial class FloatingActionButton : ImageView
    {
        public FloatingActionButton(Context context) : base(context) { Clickable = true; }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    /// <summary>A group of floating buttons; a tap on the menu itself opens or closes it.</summary>
    public partial class FloatingActionMenu : ViewGroup
    {
        public FloatingActionMenu(Context context) : base(context) { Click += (s, e) => IsOpened = !IsOpened; }
        public FloatingActionMenu(Context context, IAttributeSet attrs) : base(context, attrs) { Click += (s, e) => IsOpened = !IsOpened; }

        public bool IsOpened { get; private set; }

        internal override string ScreenState => IsOpened ? "open" : "closed";

        public void Close(bool animate) => IsOpened = false;

        public void RemoveMenuButton(FloatingActionButton button) => RemoveView(button);
    }
}
