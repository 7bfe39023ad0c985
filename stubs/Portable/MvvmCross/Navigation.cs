// Stand-in for MvvmCross's navigation service and the view presenter interface: navigation builds the
// view model through IoC, prepares and initializes it, and hands it to the platform's presenter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
        void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint;
    }
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;
        Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null);
        Task Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        // The presenter is registered by the platform's setup; without one nothing is shown.
        protected virtual IMvxViewPresenter Presenter => Mvx.IoCProvider.TryResolve(out IMvxViewPresenter presenter) ? presenter : null;

        public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel => Show(typeof(TViewModel), false, null, null);

        public Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter> =>
            Show(typeof(TViewModel), true, param, null);

        public Task Navigate(Type viewModelType, IMvxBundle presentationBundle = null) => Show(viewModelType, false, null, presentationBundle);

        public Task Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null) =>
            Show(viewModelType, true, param, presentationBundle);

        public Task<bool> ChangePresentation(MvxPresentationHint hint) => Presenter?.ChangePresentation(hint) ?? Task.FromResult(false);

        public Task<bool> Close(IMvxViewModel viewModel) => Presenter?.Close(viewModel) ?? Task.FromResult(false);

        // Start() is left to the view, which calls it once it is created.
        protected virtual async Task Show(Type viewModelType, bool hasParameter, object param, IMvxBundle presentationBundle)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            if (hasParameter)
            {
                var prepare = viewModelType.GetInterfaces()
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModel<>)
                        && (param == null || i.GetGenericArguments()[0].IsInstanceOfType(param)));
                try
                {
                    prepare?.GetMethod(nameof(IMvxViewModel<object>.Prepare)).Invoke(viewModel, new[] { param });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            // Initialize is awaited here before the view is shown, whereas MvvmCross starts it as
            // the view model's InitializeTask and shows the view without waiting for it to finish.
            await viewModel.Initialize();
            var request = new MvxViewModelInstanceRequest(viewModel)
            {
                ParameterValues = param as Dictionary<string, string>,
                PresentationValues = presentationBundle?.Data
            };
            var presenter = Presenter;
            if (presenter != null)
                await presenter.Show(request);
        }
    }
}
