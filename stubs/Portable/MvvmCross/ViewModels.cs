// Stand-in for MvvmCross.ViewModels: application and app start, view model bases with property change
// notification and the view lifecycle, presentation hints, bundles, view model requests, MvxViewFor.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected IEnumerable<Type> CreatableTypes() => GetType().Assembly.CreatableTypes();

        protected void RegisterCustomAppStart<TAppStart>() where TAppStart : class, IMvxAppStart =>
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TAppStart>();
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _started;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        public async Task StartAsync(object hint = null)
        {
            if (Interlocked.Exchange(ref _started, 1) == 1)
                return;
            await NavigateToFirstViewModel(hint);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }

    /// <summary>
    /// MvvmCross view models also have ViewAppearing, ViewDisappearing and ViewDisappeared
    /// callbacks; this stub's interface has only the ones below, so views here can call no others.
    /// </summary>
    public interface IMvxViewModel
    {
        void Prepare();
        Task Initialize();
        void Start();
        void ViewCreated();
        void ViewAppeared();
        void ViewDestroy(bool viewFinishing = true);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body as UnaryExpression;
            var member = (MemberExpression)(body != null ? body.Operand : property.Body);
            return RaisePropertyChanged(member.Member.Name);
        }

        // The UI thread, set by the setup: a change raised on another thread is raised there, when that thread
        // comes to it, as MvvmCross raises property changes on the main thread.
        internal static SynchronizationContext MainThread;

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            var args = new PropertyChangedEventArgs(whichProperty);
            var ui = MainThread;
            if (ui == null || SynchronizationContext.Current == ui)
                PropertyChanged?.Invoke(this, args);
            else
                ui.Post(_ => PropertyChanged?.Invoke(this, args), null);
            return Task.CompletedTask;
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize() => Task.CompletedTask;

        public virtual void Start()
        {
        }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle(IDictionary<string, string> data = null)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }

    public class MvxPresentationHint
    {
        public MvxPresentationHint() : this((MvxBundle)null)
        {
        }

        public MvxPresentationHint(MvxBundle body)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest()
        {
        }

        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; set; }
        public IDictionary<string, string> ParameterValues { get; set; }
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance) : base(viewModelInstance.GetType())
        {
            ViewModelInstance = viewModelInstance;
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxViewForAttribute : Attribute
    {
        public MvxViewForAttribute(Type viewModel)
        {
            ViewModel = viewModel;
        }

        public Type ViewModel { get; }
    }

    /// <summary>
    /// A plain ObservableCollection: unlike MvvmCross's, it does not raise CollectionChanged on the
    /// main thread and has no AddRange, RemoveRange or event suppression.
    /// </summary>
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }
    }
}
