/*
 * Registers a non-exported FileProvider that can grant URI permissions, with its shareable paths
 * read from the pickthedoc_fileprovider_paths XML resource.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.Content;

namespace Peldevia.myleave.Droid
{
    [ContentProvider(new[] { "@PACKAGE_NAME@.fileprovider" }, Exported = false, GrantUriPermissions = true)]
    [MetaData("android.support.FILE_PROVIDER_PATHS", Resource = "@xml/pickthedoc_fileprovider_paths")]
    public class FileContentProvider : FileProvider
    {
    }
}
