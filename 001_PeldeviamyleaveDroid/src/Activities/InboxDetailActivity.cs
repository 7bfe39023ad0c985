/*
 * Shows one inbox document inside a WebView. OnCreate sets up the toolbar, the loader and the
 * WebView settings, then starts a render. A render builds the document URL from the view model's
 * CurrentDoc and the session user id, and downloads the bytes with the session's AID and SID
 * headers. OnPDFDownloadCompleted writes the bytes to a fixed local file and opens the bundled PDF
 * viewer page on that file; if anything fails, it loads the not-available page instead.
 * `_pdfFilePath` is set by the render and read by the completion handler, so a render must run
 * before its download completes.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using FFImageLoading;
using MvvmCross.ViewModels;
using Peldevia.myleave.SharedLib;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.ServiceHelpers;
using Peldevia.myleave.SharedLib.ViewModels;
using System;
using System.IO;
using System.Net;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label = "Inbox Details")]
    public class InboxDetailActivity : BaseActivity<InboxDetailViewModel<LeaveItemInbox>>
    {
        /// <summary>
        /// The app's personal folder is the base; a render turns it into
        /// `&lt;personal&gt;/PDFView/Doc.pdf`.
        /// </summary>
        private string _documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        private string _pdfPath;
        private string _pdfFilePath;
        /// <summary>
        /// The name is fixed, so every render reuses and overwrites the same single file.
        /// </summary>
        private string _pdfFileName = "Doc.pdf";
        private string _pdfURL = "";
        private WebView _webView;
        private WebClient _webClient = new WebClient();
        private ProgressBar loader;
        /// <summary>
        /// Reads true only when the loader is neither Gone nor Invisible. Setting false uses Gone,
        /// so the hidden loader takes no layout space.
        /// </summary>
        public bool IsVisible
        {
            get => this.loader.Visibility != ViewStates.Gone && this.loader.Visibility != ViewStates.Invisible;
            set
            {
                if (value)
                {
                    this.loader.Visibility = ViewStates.Visible;
                }
                else
                    this.loader.Visibility = ViewStates.Gone;
            }
        }

        private string _currentDoc;

        public string CurrentDoc
        {
            get => _currentDoc;
            set
            {
                _currentDoc = value;

                // Both an empty id and "0" count as no document and show the not-available page
                // instead of downloading.
                if (string.IsNullOrEmpty(value) || value == "0")
                {
                    RenderInboxItemNotAvailable();
                    return;
                }
            
                RenderInboxItemToScreen();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.InboxDetail);
            setupToolBar();

            loader = FindViewById<ProgressBar>(Resource.Id.progressBarLoader);
            _webView = FindViewById<WebView>(Resource.Id.webView);
         
            // The loader shows until the download's completion handler hides it.
            IsVisible = true;

            var settings = _webView.Settings;
            settings.JavaScriptEnabled = true;
            settings.AllowFileAccessFromFileURLs = true;
            settings.BuiltInZoomControls = true;
            _webView.SetWebChromeClient(new WebChromeClient());

            RenderInboxItemToScreen();
        }

        private void setupToolBar()
        {
            AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_keyboard_backspace_black_24dp);
        }

        private void RenderInboxItemNotAvailable()
        {
            IsVisible = true;
            _webView.LoadUrl(Settings.ApiAddress("https://docs-server.example/DocumentApi/api/v1/communication/NotAvailable"));
            IsVisible = false;
        }

        private void RenderInboxItemToScreen()
        {
            IsVisible = true;
            _pdfURL = Settings.ApiAddress("https://docs-server.example/DocumentApi/api/v1/communication/getDocument?CQID=" + ViewModel.CurrentDoc + "&UserId=" + Settings.oSession.Session.UsersId);

            // The folder is created on first use. Otherwise any earlier file is deleted, so the
            // File.Exists check in the completion handler only sees bytes from this download.
            _pdfPath = _documentsPath + "/PDFView";
            _pdfFilePath = System.IO.Path.Combine(_pdfPath, _pdfFileName);

            if (!Directory.Exists(_pdfPath))
            {
                Directory.CreateDirectory(_pdfPath);
            }
            else
            {
                if (File.Exists(_pdfFilePath))
                {
                    File.Delete(_pdfFilePath);
                }
            }

            // Each render downloads on a WebClient of its own, with one completion handler and one
            // set of headers; a download still running for an earlier render is dropped.
            _webClient.DownloadDataCompleted -= OnPDFDownloadCompleted;
            _webClient.CancelAsync();
            _webClient = new WebClient();
            _webClient.DownloadDataCompleted += OnPDFDownloadCompleted;
            Uri pdfUri = new Uri(_pdfURL);
            // These headers carry the current session's AID and SID with the request. They are
            // added to the new client, so they are never duplicated.
            _webClient.Headers.Add("AID", Settings.oSession.AID);
            _webClient.Headers.Add("SID", Settings.oSession.SID);

            _webClient.DownloadDataAsync(pdfUri);
        }

        private void OnPDFDownloadCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            try
            {
                // Reading Result throws if the download failed or was cancelled, which sends
                // control to the catch block and the not-available page.
                byte[] pdfData = e.Result;
                File.WriteAllBytes(_pdfFilePath, pdfData);

                if (File.Exists(_pdfFilePath))
                {
                    byte[] filebytes = File.ReadAllBytes(_pdfFilePath);

                    // The viewer page comes from the app's assets and gets the local file path as
                    // its query. Reading that file relies on the file-URL access enabled in
                    // OnCreate.
                    _webView.LoadUrl("file:///android_asset/pdfviewer/index.html?file=" + _pdfFilePath);
                }
            }
            catch (Exception)
            {
                _webView.LoadUrl(Settings.ApiAddress("https://docs-server.example/DocumentApi/api/v1/communication/NotAvailable"));
            }

            // The loader is hidden on success and failure alike, which ends the spinner started by
            // the render.
            IsVisible = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Running reload through a javascript: URL reloads whatever page the WebView currently
            // shows when the activity returns to the foreground.
            _webView.LoadUrl("javascript:window.location.reload( true )");
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Passing true also clears the WebView's disk cache, not only its memory cache.
            _webView.ClearCache(true);
        }

        protected override int LayoutResource => Resource.Layout.InboxDetail;

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Home is the up arrow set up in setupToolBar; it closes this activity.
                case Android.Resource.Id.Home:
                    this.Finish();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
