/*
 * Collects a feedback message, checks it against its [Required] rule through the validator, and
 * sends it with the signed-in user's id and name. On a successful response it shows a toast and
 * returns to the root screen. A validation failure or unsuccessful response shows an error and
 * keeps the user on this screen with the text intact.
 */
using Cheesebaron.MvxPlugins.Connectivity;
using Cheesebaron.MvxPlugins.DeviceInfo;
using MvvmCross.Commands;
using MvvmCross.Plugin.Validation;
using Peldevia.myleave.SharedLib.Models;
using Peldevia.myleave.SharedLib.Services;
using System.Windows.Input;

namespace Peldevia.myleave.SharedLib.ViewModels
{
    public class FeedbackViewModel : BaseViewModel
    {
        readonly IService _httpService;
        private IMvxPeldeviaToastService toastService;
        private IValidator validator;

        public FeedbackViewModel(IService HttpService, IConnectivity DeviceConnectivity, IDeviceInfo deviceInfo, IMvxPeldeviaToastService ToastService, IValidator Validator)
            : base(HttpService, DeviceConnectivity, deviceInfo)
        {
            _httpService = HttpService;
            toastService = ToastService;
            PageTitle = "Provide Feedback";
            validator = Validator;
            // The message starts as an empty string, so sending before typing anything is caught
            // by the validator.
            MessageFeedback = string.Empty;

            Isloading = false;
        }

        public async void SendFeedback()
        {
            Isloading = true;


            // The validator checks the attributes on this view model's properties. On failure,
            // every error is shown and nothing is sent.
            var errors = validator.Validate(this, null); //validate fields
            if (!errors.IsValid)
            {
                toastService.DisplayErrors(errors);
                Isloading = false;
                return;
            }

            UserFeedback userFeedback = new UserFeedback();
            userFeedback.Message = MessageFeedback;
            // The user id and name are read from Settings.oSession when sending, so a session must
            // already exist.
            userFeedback.UserId = Settings.oSession.Session.UsersId;
            userFeedback.UserName = Settings.oSession.Session.UID;


            var feedbackTask = httpService.SendFeedback(userFeedback);
            ActionresponseStates response = await feedbackTask;

            if (feedbackTask.IsCompleted)
            {
                Isloading = false;

                // On an unsuccessful response the method returns without leaving the screen, so
                // the user can retry the same message.
                if (!response.IsSuccessful)
                {
                    toastService.DisplayError("Feedback Not Submitted, Retry later.");
                    return;
                }

                toastService.DisplayToast("Feedback Submitted.");
                ShowViewModel<RootViewModel>();


            }

        }


        [Required("Please enter your feedback comments")]
        public string MessageFeedback
        {
            get
            {
                return _messageFeedback;
            }
            set
            {
                _messageFeedback = value;
                RaisePropertyChanged(() => MessageFeedback);
            }
        }

        string _messageFeedback;

        MvxCommand _FeedBackSendCommnand;
        public ICommand FeedBackSendCommnand
        {
            get
            {
                // Created on first read and cached, and it calls SendFeedback on each run.
                return _FeedBackSendCommnand = _FeedBackSendCommnand ?? new MvxCommand(SendFeedback);
            }
        }
    }
}
