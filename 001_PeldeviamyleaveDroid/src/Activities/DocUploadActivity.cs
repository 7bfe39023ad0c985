/*
 * Lets the user build a set of documents for upload, either by picking any openable file or by
 * taking a photo with the camera app. Each result comes back through OnActivityResult, which reads
 * the bytes and re-encodes images as JPEG at quality 50 using the EXIF rotation. It then rejects
 * the file if it breaks the per-file or total size limit, otherwise appending it to TmpGridData.
 * TmpGridData is also GridData and the adapter's list, and ViewModel.ListOfFile is rebuilt from
 * it, so the grid and the view model hold the same files in the same order. The camera path passes
 * its target file between the click handler and the result through the static App fields _dir,
 * _file, FileName, FilePath and ImagePath.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Provider;
using System.Collections.Generic;
using Java.IO;
using Android.Webkit;
using Peldevia.myleave.Droid.Adapters;
using Android.Runtime;
using MvvmCross.Droid.Support.V7.RecyclerView;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using FFImageLoading;
using Peldevia.myleave.SharedLib.ViewModels;
using Peldevia.myleave.SharedLib.Models;
using Android.Database;
using Plugin.FileUploader;
using Plugin.FileUploader.Abstractions;
using System.Threading.Tasks;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Snackbar;
using AndroidX.Core.App;
using Android;
using MvvmCross.Binding.BindingContext;
using Android.Media;
using Peldevia.myleave.Droid.Helpers;
using System.IO;

namespace Peldevia.myleave.Droid.Activities
{
    [Activity(Label =   "Document Upload", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Icon = "@drawable/ic_launcher")]
    public class DocUploadActivity : BaseActivity<DocUploadViewModel>
    {
        private GridView FilesGridView = null;
        private Button BtnUploadDoc;
        private Button BtnTakePicture;
        private Button BtnUploadNow;
        private Button BtnDelete;
        private Button BtnCapturedDoc;

        /// <summary>
        /// Request code for the document picker; OnActivityResult does not compare against it and
        /// instead treats any non-camera result with data as a picked file.
        /// </summary>
        private const int PickActionRequestCode = 1234;
        /// <summary>
        /// Request code for the camera capture that OnActivityResult checks first.
        /// </summary>
        private const int CameraRequestCode = 0;

        GridViewAdapter gridViewAdapter;
        /// <summary>
        /// Index of the selected grid item, or -1 when nothing is selected; it decides whether
        /// Delete or Upload is shown.
        /// </summary>
        int SelectedIndex = -1;

        string _docPath = "";
        /// <summary>
        /// Display name of the last picked document, set by GetDocName in OnActivityResult.
        /// </summary>
        string _docName = "";
        private IList<FilePreview> _gridData;
        /// <summary>
        /// The list every accepted file is appended to; assigning it to GridData makes both names
        /// share one list, so removing from GridData also shrinks it.
        /// </summary>
        public IList<FilePreview> TmpGridData; 
        public IList<bool> SelectedDocs;
        /// <summary>
        /// Setting a non-null list hands it to the adapter through SetDataGrid; null is stored
        /// without touching the grid.
        /// </summary>
        public IList<FilePreview> GridData
        {
            get => _gridData;
            set
            {
                _gridData = value;
                if (value != null)
                    SetDataGrid(value);
            }
        }

        /// <summary>
        /// Uses the per-user FileInfo.MaxFileSize when set, multiplied by 1000; otherwise it uses
        /// the parsed setting. It divides by 1000 and then 1024, and the result is compared with
        /// ViewModel.GetFileSize and shown as MB. For example, MaxFileSize 5120 gives 5,120,000,
        /// then 5120, then a limit of 5.
        /// </summary>
        private double MAX_FILE_UPLOAD_SIZE
        {
            get
            {
                double result = 5.0;
                double.TryParse(Peldevia.myleave.SharedLib.Settings.staticSettings.MAX_FILE_UPLOAD_SIZE, out result);
                result = Peldevia.myleave.SharedLib.Settings.FileInfo.MaxFileSize != null ? (double)Peldevia.myleave.SharedLib.Settings.FileInfo.MaxFileSize * 1000.0 : result; //update by max file size per login user.
                return result / 1000 / 1024;
            }
        }

        /// <summary>
        /// Same scaling as the per-file limit but without a per-user override. For example, a
        /// setting of "10240000" gives 10240000 / 1000 / 1024 = 10.
        /// </summary>
        private double MAX_FILE_UPLOAD_TOTAL_SIZE
        {
            get 
            {
                double result = 10.0; 
                double.TryParse(Peldevia.myleave.SharedLib.Settings.staticSettings.MAX_FILE_UPLOAD_TOTAL_SIZE, out result); 
                return result / 1000 / 1024;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            setupToolBar();
            TmpGridData = new List<FilePreview>();
            
            BtnUploadDoc = FindViewById<Button>(Resource.Id.button1);
            BtnUploadDoc.Click += BtnUploadDoc_Click;
            
            BtnCapturedDoc = FindViewById<Button>(Resource.Id.button5);
            BtnCapturedDoc.Click += BtnTakePicture_Click;
            
            BtnUploadNow = FindViewById<Button>(Resource.Id.button2);

            BtnDelete = FindViewById<Button>(Resource.Id.button4);
            BtnDelete.Click += BtnDelete_Click;

            FilesGridView = FindViewById<GridView>(Resource.Id.gridview);
            AndroidX.RecyclerView.Widget.GridLayoutManager gridLayoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(this, 2);
            // GridData is still null here, so the adapter starts on TmpGridData, the list that
            // GridData becomes when the first file is added.
            gridViewAdapter = new GridViewAdapter(this, TmpGridData);
            // Receives one false entry for each file added in OnActivityResult.
            gridViewAdapter.SelectedDoc = new List<bool>();
            FilesGridView.Adapter = gridViewAdapter;
            FilesGridView.ItemClick += FilesGridView_ItemClick;
            // Bound by property name, so the view model's Isloading flag drives this activity's
            // "Loading" property.
            this.CreateBinding(this).For("Loading").To((DocUploadViewModel vm) => vm.Isloading).Apply();

            // If the platform says a rationale is due, the storage, camera and read requests wait
            // until the user taps OK on an indefinite snackbar. Otherwise they are requested at
            // once; both paths use request code 1.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.WriteExternalStorage))
            {

                string[] requiredPermissions = { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage, Manifest.Permission.Camera };

                Snackbar.Make(FilesGridView, Resource.String.permission_STORAGE_rationale, Snackbar.LengthIndefinite).SetAction(Resource.String.ok, (obj) =>
                 {
                     ActivityCompat.RequestPermissions(this, requiredPermissions, 1);
                 }).Show();
            }
            else
            {
                ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage, Manifest.Permission.Camera }, 1);
            }
        }

        /// <summary>
        /// Returns the ID for this activity's UI layout resource.
        /// </summary>
        protected override int LayoutResource { get => Resource.Layout.activity_doc_upload; }

        private void setupToolBar()
        {
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.icon_arrow_back_red);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's home/up button closes the screen.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Toggles the selection. Tapping the item already selected clears it, restores the Upload
        /// button and returns false. Any other tap marks only that item and returns true, so the
        /// caller records it. For example, with item 2 selected, tapping 2 clears it, while tapping
        /// 3 selects 3 and unmarks 2.
        /// </summary>
        private bool ResetGridSelection(IList<FilePreview> ListOfItem, int NoReset)
        {
            if (SelectedIndex == NoReset)
            {
                ListOfItem[SelectedIndex].IsSelected = false;
                SelectedIndex = -1;
                BtnDelete.Visibility = ViewStates.Gone;
                BtnUploadDoc.Visibility = ViewStates.Visible;
                return false;
            }
            else
            {
                for (int i = 0; i < ListOfItem.Count; i++)
                    ListOfItem[i].IsSelected = i == NoReset;
                return true;
            }
        }

        /// <summary>
        /// GridData is only non-null once a file has been added, which is also the only time the
        /// grid has items to click.
        /// </summary>
        private void FilesGridView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (ResetGridSelection(GridData, e.Position))
            {
                SelectedIndex = e.Position;
                BtnDelete.Visibility = ViewStates.Visible;
                BtnUploadDoc.Visibility = ViewStates.Gone;
            }
            // Refreshes the grid either way so the IsSelected marks are redrawn.
            gridViewAdapter.NotifyDataSetChanged();

        }


        private void BtnDelete_Click(object sender, EventArgs e)
        {
            if (SelectedIndex > -1)
            {             
                    // The same index is removed from both lists, which relies on ListOfFile
                    // mirroring GridData order as OnActivityResult builds it.
                    ViewModel.ListOfFile.RemoveAt(SelectedIndex);
                    GridData.RemoveAt(SelectedIndex);
                    BtnDelete.Visibility = ViewStates.Gone;
                    BtnUploadDoc.Visibility = ViewStates.Visible;
                    SelectedIndex = -1;
                    gridViewAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Handles both the camera result and the picker result. Each new file is checked against
        /// the per-file limit, then against the total of files already held plus its own size; if
        /// either fails, an error toast appears and the method returns without adding it. Those
        /// early returns also skip the final GC.Collect.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ImageViewHelper imageViewHelper = new ImageViewHelper(this);
            if (requestCode == CameraRequestCode) 
            {
                if (resultCode == Result.Ok)
                {
                    FilePreview filePreview = new FilePreview();
                    filePreview.FilePath = App.FilePath;
                    filePreview.FileName = App.FileName;
                    Stream imgStream;

                    // Reads the photo the camera wrote to the FileProvider URI that
                    // BtnTakePicture_Click put in ExtraOutput.
                    imgStream = this.ContentResolver.OpenInputStream(App.ImagePath);
                    ExifInterface exif = new ExifInterface(imgStream);
                    // These raw bytes are replaced below by the re-encoded JPEG, so only the EXIF
                    // rotation from this first read is kept.
                    byte[] imgArray = FileHelper.GetByteArray(imgStream);
                    imgStream.Dispose();
                    filePreview.FileBinary = imgArray;
                    filePreview.FileTypeExtension = MimeTypeMap.GetFileExtensionFromUrl(App.FileName);
                    filePreview.FileMineType = MapMimeTypeExtend(filePreview.FileTypeExtension);
                    filePreview.orientation = GetRotation(exif);

                    // A second stream is opened because the first was consumed and disposed; the
                    // helper decodes it using the EXIF rotation, and the call blocks the UI thread
                    // until decoding finishes.
                    imgStream = this.ContentResolver.OpenInputStream(App.ImagePath);
                    Bitmap bitMap = imageViewHelper.GetBitmap(imgStream, filePreview.orientation).GetAwaiter().GetResult();
                    imgStream.Dispose();
                    MemoryStream memoryStream = new MemoryStream();
                    // The size checks below measure this quality-50 JPEG, not the original photo.
                    bitMap.Compress(Bitmap.CompressFormat.Jpeg, 50, memoryStream);
                    filePreview.FileBinary = memoryStream.ToArray();

                    if (ViewModel.GetFileSize(filePreview) > MAX_FILE_UPLOAD_SIZE)
                    {
                        MvxAndroidToastService mvxAndroidToastService = new MvxAndroidToastService(this);

                        mvxAndroidToastService.DisplayErrors(new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("DocUploadError", $"The selected file exceeds {MAX_FILE_UPLOAD_SIZE} MB.\n Please select a smaller file.")
                        });

                        return;
                    }

                    if (ViewModel.GetFilesSize(ViewModel.ListOfFile) + ViewModel.GetFileSize(filePreview) > MAX_FILE_UPLOAD_TOTAL_SIZE)
                    {
                        MvxAndroidToastService mvxAndroidToastService = new MvxAndroidToastService(this);

                        mvxAndroidToastService.DisplayErrors(new List<KeyValuePair<string, string>>()
                            {
                                new KeyValuePair<string, string>("DocUploadError", $"The selected files exceed {MAX_FILE_UPLOAD_TOTAL_SIZE} MB.\nPlease remove one or more files for this upload session.")
                            });

                        return;
                    }

                    TmpGridData.Add(filePreview);
                    // GridData is reassigned to the same list so its setter pushes it to the
                    // adapter and refreshes the grid.
                    GridData = TmpGridData;
                    gridViewAdapter.SelectedDoc.Add(false);
                    // ListOfFile is replaced by a new collection rebuilt from TmpGridData, not
                    // appended to, which keeps the two index-for-index.
                    ViewModel.ListOfFile = new System.Collections.ObjectModel.ObservableCollection<FilePreview>();

                    foreach (var file in TmpGridData)
                        ViewModel.ListOfFile.Add(file);
                }

                // Clearing data stops the camera result from also running through the picker
                // branch below.
                data = null;
            }

            if (data != null)
            {
                FilePreview filePreview = new FilePreview();
                Android.Net.Uri uri = data.Data;
                // The name comes from the content provider's display name, and the extension and
                // MIME type are derived from it, not from the URI.
                _docName = GetDocName(uri);
                filePreview.FilePath = data.Data.ToString();
                filePreview.FileName = _docName;
                filePreview.FileTypeExtension = MimeTypeMap.GetFileExtensionFromUrl(_docName);
                filePreview.FileMineType = MapMimeTypeExtend(filePreview.FileTypeExtension);

                // The match is case-sensitive, so an upper-case extension such as "JPG" takes the
                // raw-bytes branch and is not re-encoded.
                if (new string[] { "bmp", "gif", "png", "jpeg", "jpg", "tif", "tiff" }.Contains(filePreview.FileTypeExtension))
                {
                    Stream imgStream;
                    
                    // This stream is used only for the EXIF orientation; the bitmap is decoded
                    // separately from the URI.
                    imgStream = this.ContentResolver.OpenInputStream(Android.Net.Uri.Parse(filePreview.FilePath));
                    ExifInterface exif = new ExifInterface(imgStream);
                    imgStream.Dispose();
                    filePreview.orientation = GetRotation(exif);
                    
                    Bitmap bitMap = imageViewHelper.GetBitmap(Android.Net.Uri.Parse(filePreview.FilePath), filePreview.orientation).GetAwaiter().GetResult();
                    MemoryStream memoryStream = new MemoryStream();
                    // An image the platform cannot decode (a TIFF, say) keeps its original bytes.
                    if (bitMap == null)
                        using (Stream original = this.ContentResolver.OpenInputStream(Android.Net.Uri.Parse(filePreview.FilePath)))
                            original.CopyTo(memoryStream);
                    else
                        bitMap.Compress(Bitmap.CompressFormat.Jpeg, 50, memoryStream);
                    filePreview.FileBinary = memoryStream.ToArray();
                }
                else
                {
                    // Non-image files are stored byte for byte.
                    Stream imgStream;
                    imgStream = this.ContentResolver.OpenInputStream(Android.Net.Uri.Parse(filePreview.FilePath));
                    byte[] docArray = FileHelper.GetByteArray(imgStream);
                    imgStream.Dispose();
                    filePreview.FileBinary = docArray;
                }

                if (ViewModel.GetFileSize( filePreview) > MAX_FILE_UPLOAD_SIZE)
                {
                    MvxAndroidToastService mvxAndroidToastService = new MvxAndroidToastService(this);

                    mvxAndroidToastService.DisplayErrors(new List<KeyValuePair<string, string>>()
                            {
                                new KeyValuePair<string, string>("DocUploadError", $"The selected file exceeds {MAX_FILE_UPLOAD_SIZE} MB.\n Please select a smaller file.")
                            });

                    return;
                }

                if (ViewModel.GetFilesSize(ViewModel.ListOfFile) + ViewModel.GetFileSize(filePreview) > MAX_FILE_UPLOAD_TOTAL_SIZE)
                {
                    MvxAndroidToastService mvxAndroidToastService = new MvxAndroidToastService(this);

                    mvxAndroidToastService.DisplayErrors(new List<KeyValuePair<string, string>>()
                            {
                                new KeyValuePair<string, string>("DocUploadError", $"The selected files exceed {MAX_FILE_UPLOAD_TOTAL_SIZE} MB.\nPlease remove one or more files for this upload session.")
                            });

                    return;
                }

                TmpGridData.Add(filePreview);
                GridData = TmpGridData;
                gridViewAdapter.SelectedDoc.Add(false);
                ViewModel.ListOfFile = new System.Collections.ObjectModel.ObservableCollection<FilePreview>();

                foreach (var file in TmpGridData)
                    ViewModel.ListOfFile.Add(file);
            }
            // Forces a collection after the bitmap and byte-array work of this result.
            GC.Collect();
        }

        private void BtnTakePicture_Click(object sender, EventArgs e)
        {         

            Intent intent = new Intent(MediaStore.ActionImageCapture);

            // Runs only when some app can handle image capture; otherwise the click does nothing.
            if (intent.ResolveActivity(PackageManager) != null)
            {
                Java.IO.File photoFile = null;
                try
                {
                    // Each capture gets a new file. The content URI built from it must use the
                    // FileProvider authority declared for the app.
                    CreateDirectoryForPictures();
                    if (App._file != null)
                    {
                        App.ImagePath = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context
                            , "com.Peldevia.MyLeave.fileprovider", App._file);

                        // Replaces the absolute path set in CreateDirectoryForPictures with the
                        // content URI string, which becomes the preview's FilePath.
                        App.FilePath = App.ImagePath.ToString();
                        // ExtraOutput makes the camera app write the full image to this URI, which
                        // OnActivityResult reads back through App.ImagePath.
                        intent.PutExtra(MediaStore.ExtraOutput, App.ImagePath);
                         
                    }
                }
                catch (Exception ex)
                {
                }
  
                // Any exception above is swallowed and the camera is still started.
                StartActivityForResult(intent, CameraRequestCode);
            }
        }

        private void CreateDirectoryForPictures()
        {
            try
            {
                // Uses the app's own external Pictures folder and creates it if it does not exist
                // yet.
                App._dir = new Java.IO.File(
                    BaseContext.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures), "");

                if (!App._dir.Exists())
                {
                    App._dir.Mkdirs();
                }


                // A GUID in the name gives each capture a new file, so earlier photos are not
                // overwritten.
                var guid = System.Guid.NewGuid().ToString();
                App._file = new Java.IO.File(App._dir, $"doc_{guid}.jpg");
                App.FileName = $"doc_{guid}.jpg";
                App.FilePath = App._file.AbsolutePath;

            }
            catch (System.IO.IOException ex)
            {

            }
        }

        private void BtnUploadDoc_Click(object sender, EventArgs e)
        {
            // Opens a picker for any openable content of any MIME type; the choice comes back
            // through OnActivityResult.
            Intent intent = new Intent(Intent.ActionGetContent);
            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");
            this.StartActivityForResult(intent, PickActionRequestCode);

            // With no usable _docPath, the method stops after launching the picker.
            if (string.IsNullOrEmpty(_docPath) || _docPath.Equals("Document path"))
                return;

            try
            {
                Intent openIntent = new Intent(Intent.ActionView);
                // When _docPath names a file, it is also offered to a viewer through a
                // FileProvider URI under the package name's authority.
                Android.Net.Uri apkURI = AndroidX.Core.Content.FileProvider.GetUriForFile(this, PackageName + ".fileprovider", new Java.IO.File(_docPath));

                string mimeType = MapMimeTypeExtend(MimeTypeMap.GetFileExtensionFromUrl(_docPath));

                openIntent.SetDataAndType(apkURI, mimeType);
                var resolvedActivities = PackageManager.QueryIntentActivities(openIntent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);

                if (!resolvedActivities.Any())
                {
                    Toast.MakeText(this, "Unable to open the file, no suitable app found", ToastLength.Long).Show();
                    return;
                }

                //this is necessary the targeted app gets the
                // permission to access the file.
                foreach (var resolvedIntentInfo in resolvedActivities)
                {
                    GrantUriPermission(resolvedIntentInfo.ActivityInfo.PackageName,
                                       apkURI,
                                       ActivityFlags.GrantWriteUriPermission |
                                       ActivityFlags.GrantReadUriPermission);
                }

                StartActivity(openIntent);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Unable to open the file " + ex.Message, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Returns the provider's display name for the URI, or an empty string when the query
        /// returns no cursor or no rows. The cursor is closed in every case.
        /// </summary>
        private string GetDocName(Android.Net.Uri uri)
        {
            ICursor cursor = ContentResolver.Query(uri, null, null, null, null);
            try
            {
                if (cursor == null || !cursor.MoveToFirst()) { return string.Empty; }
                return cursor.GetString(cursor.GetColumnIndex(OpenableColumns.DisplayName));
            }
            finally
            {
                cursor?.Close();
            }
        }

        /// <summary>
        /// Decodes the URI's content with BitmapFactory and returns null on any exception; with no
        /// await it runs synchronously.
        /// </summary>
        private async Task<Bitmap> GetBitmap(Android.Net.Uri uri)
        {
            try
            {
                string outPath = System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal)
                    , _docName);

                using (System.IO.Stream inStream = base.ContentResolver.OpenInputStream(uri))
                {
                    return BitmapFactory.DecodeStream(inStream);
                }
            }
            catch
            {
                return null;
            }
        }

        public void SetDataGrid(IList<FilePreview> Data)
        {
            // The null check on FilesGridView covers calls made before OnCreate has found the
            // grid.
            if (Data != null && FilesGridView != null)
            {
                // The adapter gets the list itself, so later changes to that list show up after
                // NotifyDataSetChanged.
                gridViewAdapter.filePreviewList = Data;
                gridViewAdapter.NotifyDataSetChanged();
            }
        }

        public async Task UploadFileServer_Test(List<FilePreview> docs, string url, string name)
        {
            // Pairs each preview's name and path into a FilePathItem, in list order, for the
            // uploader plugin.
            FilePathItem[] AllFile = new FilePathItem[docs.Count];
            int i = 0;
            foreach (FilePreview file in docs)
            {
                FilePathItem fileNew = new FilePathItem(file.FileName, file.FilePath);
                AllFile[i] = fileNew;
                i++;
            }
            try
            {
                CrossFileUploader.Current.FileUploadCompleted += (sender, response) =>
                {

                };

                await CrossFileUploader.Current.UploadFileAsync(url, AllFile, "Upload Tag 1"
                    , null, null, null);

            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Takes the text after the last colon in the first column of the URI's first row and uses
        /// it as the _id in the external images table, returning that row's data column. For
        /// example, "image:42" gives "42"; text with no colon is used whole, because LastIndexOf
        /// returns -1. It returns null when the second query gives no cursor or throws.
        /// </summary>
        private string GetPathToImage(Android.Net.Uri uri)
        {
            string doc_id = "";
            using (ICursor idCursor = ContentResolver.Query(uri, null, null, null, null))
            {
                idCursor.MoveToFirst();
                String document_id = idCursor.GetString(0);
                doc_id = document_id.Substring(document_id.LastIndexOf(":") + 1);
            }
            string path = null;
            try
            {
                string selection = "_id =? ";
                using (ICursor cursor = base.ManagedQuery(Android.Provider.MediaStore.Images.Media.ExternalContentUri, null, selection, new string[] { doc_id }, null))
                {
                    if (cursor == null) return path;
                    int colimgIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                    cursor.MoveToFirst();
                    path = cursor.GetString(colimgIndex);
                }
            }
            catch (Exception e)
            {
            }

            return path;
        }

        /// <summary>
        /// Maps the EXIF orientation tag to degrees. A missing tag reads as Normal, and it returns
        /// 0 for Normal, for any other tag value not listed and on any exception.
        /// </summary>
        public int GetRotation(ExifInterface exif)
        {
            try
            {
                Android.Media.Orientation orientation = (Android.Media.Orientation)exif.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);
                switch (orientation)
                {
                    case Android.Media.Orientation.Rotate90:
                        return 90;        
                    case Android.Media.Orientation.Rotate180:
                        return 180;      
                    case Android.Media.Orientation.Rotate270:
                        return 270;    
                    default:
                        return 0;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Loads the URI as a bitmap and rotates it by the given degrees; with 0 the matrix stays
        /// the identity. The result is re-encoded as a quality-50 JPEG, and any exception is
        /// swallowed.
        /// </summary>
        public async Task HandleBitmap(Android.Net.Uri uri, int orientation)
        {
            try
            {
                var mBitmap = Android.Provider.MediaStore.Images.Media.GetBitmap(
                    this.ContentResolver, uri);

                Bitmap myBitmap = null;
                if (mBitmap != null)
                {
                    Matrix matrix = new Matrix();
                    if (orientation != 0)
                    {
                        matrix.PreRotate(orientation);
                    }

                    myBitmap = Bitmap.CreateBitmap(mBitmap, 0, 0, mBitmap.Width, mBitmap.Height, matrix, true);

                    MemoryStream stream = new MemoryStream();
                    myBitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, stream);
                    byte[] bitmapData = stream.ToArray();

                }
            }
            catch (Exception ex)
            {

            }
        }




        /// <summary>
        /// Matches the extension case-insensitively for "heic" and "heif"; any other extension is
        /// looked up in the platform MIME table as passed.
        /// </summary>
        private string MapMimeTypeExtend(string extension)
        {
            string retVal = string.Empty;
            switch (extension.ToLower())
            {
                case "heic":
                    retVal = "image/heic";
                    break;
                case "heif":
                    retVal = "image/heif";
                    break;
                default:
                    retVal = MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
                    break;
            }
            return retVal;
        }

    }
}
