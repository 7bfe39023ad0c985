// Stand-in for Android.Webkit: a WebView that records each address it is asked to load and finds out whether the
// page is there (http(s) pages are fetched, file:///android_asset/ pages are the app's Assets/ files, a
// `file=` query names a local document); MimeTypeMap with Android's rules for extensions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
    public partial class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool BuiltInZoomControls { get; set; }
    }

    public partial class WebChromeClient : Java.Lang.Object
    {
    }

    public partial class WebView : Android.Views.View
    {
        private static readonly HttpClient http = new HttpClient();
        private int loads;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public WebChromeClient WebChromeClient { get; private set; }
        /// <summary>Every address given to LoadUrl, in order (javascript: ones too).</summary>
        public List<string> LoadedUrls { get; } = new List<string>();
        /// <summary>The page shown; null until a page is loaded.</summary>
        public string Url { get; private set; }
        /// <summary>Whether the page shown was found; null while it is still loading.</summary>
        public bool? PageLoaded { get; private set; }

        internal override string ScreenState => Url == null ? null : "\"" + Url + "\"" + (PageLoaded == null ? " (loading)" : PageLoaded == true ? "" : " (not found)");

        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;

        public void ClearCache(bool includeDiskFiles) { }

        public void LoadUrl(string url)
        {
            LoadedUrls.Add(url);
            if (url.StartsWith("javascript:"))
                return;
            int load = ++loads;
            Url = url;
            PageLoaded = null;
            Task.Run(() => Find(url)).ContinueWith(t =>
            {
                if (load == loads)
                    PageLoaded = t.Status == TaskStatus.RanToCompletion && t.Result;
            });
        }

        private static async Task<bool> Find(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                using (var answer = await http.GetAsync(url))
                    return answer.IsSuccessStatusCode;
            }
            var uri = new Uri(url);
            string path = Uri.UnescapeDataString(uri.AbsolutePath);
            if (path.StartsWith("/android_asset/"))
                path = Path.Combine(AppContext.BaseDirectory, "Assets", path.Substring("/android_asset/".Length));
            var document = uri.Query.TrimStart('?').Split('&').Where(p => p.StartsWith("file=")).Select(p => Uri.UnescapeDataString(p.Substring(5))).FirstOrDefault();
            return File.Exists(path) && (document == null || File.Exists(document));
        }
    }

    public partial class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["tif"] = "image/tiff", ["tiff"] = "image/tiff", ["webp"] = "image/webp", ["pdf"] = "application/pdf", ["txt"] = "text/plain",
            ["htm"] = "text/html", ["html"] = "text/html", ["rtf"] = "application/rtf", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["csv"] = "text/comma-separated-values",
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => extension != null && types.TryGetValue(extension, out var type) ? type : null;

        /// <summary>Android's rule: the text after the last dot of the last path segment, when that segment
        /// holds only letters, digits and _ . - ( ) %; otherwise "".</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            url = url.Split('#')[0].Split('?')[0];
            string name = url.Substring(url.LastIndexOf('/') + 1);
            int dot = name.LastIndexOf('.');
            return name.Length > 0 && Regex.IsMatch(name, @"^[a-zA-Z_0-9\.\-\(\)\%]+$") && dot >= 0 ? name.Substring(dot + 1) : "";
        }
    }
}
