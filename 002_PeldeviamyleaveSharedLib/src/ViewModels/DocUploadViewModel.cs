/*
 * Collects picked files in ListOfFile and uploads them in one request whose query string carries
 * ids from the current session. On success it shows a toast and returns to the root screen with a
 * feedback flag. On failure it shows an error toast and stays on this screen. Helper methods give
 * single and total file sizes in megabytes.
 */
using MvvmCross.Commands;
using System.Linq;
using System.Windows.Input;
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using Peldevia.myleave.SharedLib.Services;
using Peldevia.myleave.SharedLib.Models;
using System.Collections.ObjectModel;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class DocUploadViewModel : BaseViewModel
    {

        private readonly IService _httpService;
        private IMvxPeldeviaToastService toastService;
        public ObservableCollection<FilePreview> ListOfFile { get; set; }
        public ObservableCollection<FilePreview> TempListOfFileTemp;
        private byte[] rawImage;

        public DocUploadViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService)
            : base(HttpService, DeviceConnectivity, deviceInfo, ToastService)
        {
            _httpService = HttpService;
            ListOfFile = new ObservableCollection<FilePreview>();
            TempListOfFileTemp = new ObservableCollection<FilePreview>();

            toastService = ToastService;
            Isloading = false;
        }

        /// <summary>
        /// Isloading is cleared on every path: when the list is empty (no request is made), in the
        /// catch, and again at the end.
        /// </summary>
        public async void UploadDocument()
        {
            Isloading = true;
            try
            {
                if (ListOfFile.Count == 0)
                {
                    Isloading = false;
                    return;
                }

                // ToList copies the collection at this moment, so files added afterwards are not
                // sent. If the session or any id is missing, the exception is caught below and
                // shown as an upload failure.
                var task = _httpService.UploadFileServer(ListOfFile.ToList(), "https://api.leaveportal.example/LeaveAPI/api/v1/docs/upload?Ee_Er_xrefid=" + Settings.oSession.Session.Sub_Ee_Er_XrefId.ToString() +
                    "&clientid=" + Settings.oSession.Session.CfgClientId.ToString() + "&Erid=" + Settings.oSession.Session.Sub_ErId.ToString() + "&UserId=" + Settings.oSession.Session.UsersId.ToString(), "Documents_Upload");

                await task;

                // Awaiting a faulted task throws into the catch, so reaching this point means the
                // upload finished without an exception.
                if (task.IsCompleted)
                {
                    Isloading = false;
                    toastService.DisplayToast("Documents Uploaded");
                    // Sets IsFeedBack on the root screen's navigation data, unlike Close, which
                    // opens the root screen with no data.
                    ShowViewModel<RootViewModel>(new NavigationDataString { IsFeedBack = true });
                }


            }
            catch (System.Exception e)
            {
                Isloading = false;
                toastService.DisplayError("Documents Uploaded Failed. " + e.Message);
            }

            Isloading = false;
        }

        public byte[] RawImage
        {
            get
            {
                return rawImage;
            }

            set
            {
                rawImage = value;
            }
        }

        MvxCommand _sendUploadCommand;
        public ICommand SendUploadCommand
        {
            get
            {
                return _sendUploadCommand = _sendUploadCommand ?? new MvxCommand(UploadDocument);
            }
        }

        MvxCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand = _closeCommand ?? new MvxCommand(Close);
            }
        }


        async void Close()
        {
            ShowViewModel<RootViewModel>();
        }

        /// <summary>
        /// Converts bytes to megabytes by dividing by 1024 twice. For example, 2,097,152 bytes
        /// gives 2.0. A file whose FileBinary is null throws.
        /// </summary>
        public double GetFileSize(FilePreview aFile)
        {
            double dKiloByte = 1024;
            return aFile.FileBinary.Length / dKiloByte / dKiloByte;
        }

        /// <summary>
        /// Adds up the same per-file megabyte value. An empty collection returns 0.
        /// </summary>
        public double GetFilesSize(ObservableCollection<FilePreview> AllFiles)
        {
            double dKiloByte = 1024, dFileSize, dAllFilesSize = 0;

            foreach (var file in AllFiles)
            {
                dFileSize = file.FileBinary.Length / dKiloByte / dKiloByte;
                dAllFilesSize += dFileSize;
            }

            return dAllFilesSize;
        }



    }
}
