// Stand-in for Android.Net.Uri, Android.Content.ContentResolver, Android.Database.ICursor and Android.Provider
// (MediaStore, OpenableColumns, Settings): file:// addresses are this machine's files, content:// addresses are
// those the device's providers handed out (file picker, camera, FileProvider), each backed by a local file.
// Also the rest of Context: SharedPreferences (per name, in memory for the process), the PackageManager (which
// app answers an intent), external storage, display metrics; Android.OS.Environment and the manifest permissions.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Util;
using StandIn;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string uriString;

        private Uri(string uriString) { this.uriString = uriString; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uriString;
    }
}

namespace Android.Content
{
    public partial class ContentResolver : Java.Lang.Object
    {
        /// <summary>content:// address → the local file the providing app keeps behind it.</summary>
        internal static readonly ConcurrentDictionary<string, string> Files = new ConcurrentDictionary<string, string>();

        internal static string LocalPath(Android.Net.Uri uri)
        {
            var s = uri.ToString();
            if (s.StartsWith("file://"))
                return System.Uri.UnescapeDataString(s.Substring(7));
            return Files.TryGetValue(s, out var path) ? path : null;
        }

        public Stream OpenInputStream(Android.Net.Uri uri) =>
            System.IO.File.OpenRead(LocalPath(uri) ?? throw new FileNotFoundException("No content provider: " + uri));

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            Files.TryGetValue(uri.ToString(), out var path) ? new RowCursor(new[] { Android.Provider.OpenableColumns.DisplayName }, new[] { System.IO.Path.GetFileName(path) }) : null;
    }

    public enum FileCreationMode { Private = 0 }

    public partial interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
        bool Commit();
    }

    internal sealed partial class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        internal static readonly ConcurrentDictionary<string, SharedPreferences> Files = new ConcurrentDictionary<string, SharedPreferences>();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key, string defValue)
        {
            lock (values)
                return values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        // Changes are kept aside until Apply or Commit writes them; a null value removes the key.
        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences file;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences file) { this.file = file; }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public void Apply() => Commit();

            public bool Commit()
            {
                lock (file.values)
                    foreach (var c in changes)
                        if (c.Value == null)
                            file.values.Remove(c.Key);
                        else
                            file.values[c.Key] = c.Value;
                changes.Clear();
                return true;
            }
        }
    }

    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }

        public string PackageName { get; }
        public string ClassName { get; }
    }

    public partial class Intent
    {
        public ComponentName ResolveActivity(PackageManager pm) =>
            ActivityType != null ? new ComponentName(Phone.Current.PackageName, ActivityType.FullName) : pm.QueryIntentActivities(this, 0).Select(r => new ComponentName(r.ActivityInfo.PackageName, r.ActivityInfo.Name)).FirstOrDefault();
    }

    public partial class Context
    {
        private static readonly ContentResolver resolver = new ContentResolver();
        private static readonly PackageManager packages = new PackageManager();

        public ContentResolver ContentResolver => resolver;

        public PackageManager PackageManager => packages;

        /// <summary>
        /// The mode is ignored, and the values live only in memory for the process, shared per
        /// name. Android keeps each named file on disk across restarts.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Files.GetOrAdd(name, n => new SharedPreferences());

        /// <summary>
        /// Does nothing here, while Android records a grant that lets the named package reach the
        /// address.
        /// </summary>
        public void GrantUriPermission(string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags)
        {
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = new Java.IO.File(System.IO.Path.Combine(Phone.Storage, "Android", "data", PackageName, "files", type ?? ""));
            dir.Mkdirs();
            return dir;
        }
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public partial class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
    }

    public partial class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    /// <summary>Knows the other apps on the stand-in phone and the actions they answer.</summary>
    public partial class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Flags are ignored and only the action is matched, giving one result per other app with
        /// an activity named Main. Android matches the whole intent filter, data, type and
        /// categories included.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) =>
            Phone.OtherApps.Where(a => a.Key == intent.Action).Select(a => new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = a.Value, Name = a.Value + ".Main" } }).ToList();
    }
}

namespace Android.Content.Res
{
    public partial class Resources
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
    }
}

namespace Android.App
{
    public partial class Activity
    {
        /// <summary>
        /// Only forwards to the resolver; the cursor is not tied to the activity's lifecycle as
        /// Android's ManagedQuery does.
        /// </summary>
        public ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
    }
}

namespace Android.Database
{
    public partial interface ICursor : System.IDisposable
    {
        bool MoveToFirst();
        string GetString(int columnIndex);
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        void Close();
    }

    /// <summary>A one-row result, as a provider answers a query about one document.</summary>
    internal partial class RowCursor : Java.Lang.Object, ICursor
    {
        private readonly string[] columns, row;
        private int position = -1;

        public RowCursor(string[] columns, string[] row) { this.columns = columns; this.row = row; }

        public bool MoveToFirst() => (position = 0) == 0;
        public string GetString(int columnIndex) => position == 0 ? row[columnIndex] : throw new System.IndexOutOfRangeException("Index -1 requested");
        public int GetColumnIndex(string columnName) => System.Array.IndexOf(columns, columnName);
        public int GetColumnIndexOrThrow(string columnName) => GetColumnIndex(columnName) is int i && i >= 0 ? i : throw new System.ArgumentException($"column '{columnName}' does not exist");
        /// <summary>
        /// Close only resets the position, so the cursor can still be read after it, unlike
        /// Android.
        /// </summary>
        public void Close() => position = -1;
    }
}

namespace Android.OS
{
    public static partial class Environment
    {
        public const string DirectoryPictures = "Pictures";
    }
}

namespace Android
{
    public static partial class Manifest
    {
        public static partial class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static partial class Resource
    {
        public static partial class Attribute
        {
            public const int DatePickerStyle = 16843612;
        }
    }
}

namespace Android.Provider
{
    public static partial class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public static partial class Images
        {
            public static partial class Media
            {
                public static readonly Android.Net.Uri ExternalContentUri = Android.Net.Uri.Parse("content://media/external/images/media");

                public static Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url)
                {
                    using (var stream = cr.OpenInputStream(url))
                        return BitmapFactory.DecodeStream(stream);
                }

                public static partial class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }
    }

    public static partial class OpenableColumns
    {
        public const string DisplayName = "_display_name";
    }

    /// <summary>Only imported by `using static`; it holds nothing the app takes from it.</summary>
    public static partial class Settings
    {
    }
}
