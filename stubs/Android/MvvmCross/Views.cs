// Stand-in for MvvmCross's Android views: the AppCompat activity and the fragment bound to a view model (taken
// from the presenter's request named in the Intent, else built through IoC: construct, Prepare, Initialize;
// Start once the view is created, ViewDestroy when it goes), the splash screen that runs the app start, and
// the fragment presentation attribute.
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public static partial class MvxAndroidViewModels
    {
        internal const string RequestKey = "MvxViewModelRequest";
        private static readonly Dictionary<string, IMvxViewModel> Pending = new Dictionary<string, IMvxViewModel>();

        // Keeps the view model for the view the Intent starts; returns the key the Intent carries.
        internal static string Keep(IMvxViewModel viewModel)
        {
            var key = Guid.NewGuid().ToString("N");
            lock (Pending)
                Pending[key] = viewModel;
            return key;
        }

        // The view model the presenter kept for this Intent, else a new one through IoC.
        internal static IMvxViewModel For(global::Android.Content.Intent intent, Type viewModelType)
        {
            var key = intent?.GetStringExtra(RequestKey);
            lock (Pending)
            {
                if (key != null && Pending.TryGetValue(key, out var kept))
                {
                    Pending.Remove(key);
                    return kept;
                }
            }
            return viewModelType == null ? null : Load(viewModelType);
        }

        internal static IMvxViewModel Load(Type viewModelType)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
            viewModel.Prepare();
            viewModel.Initialize().ContinueWith(t => Mvx.IoCProvider.Resolve<IMvxLogProvider>().GetLogFor(viewModelType.Name).Error(t.Exception, "Initialize failed"),
                System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            return viewModel;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public partial class MvxAppCompatActivity : AppCompatActivity, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        private IMvxViewModel _viewModel;

        public MvxAppCompatActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                DataContext = value;
            }
        }

        protected virtual Type ViewModelType => null;

        LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => LayoutInflater;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (ViewModel == null)
                ViewModel = MvxAndroidViewModels.For(Intent, ViewModelType);
            ViewModel?.ViewCreated();
            ViewModel?.Start();
        }

        /// <summary>
        /// In this stub the activity's view model gets only ViewCreated, Start, ViewAppeared and
        /// ViewDestroy. MvvmCross's activity also raises ViewAppearing on start, and
        /// ViewDisappearing and ViewDisappeared on pause and stop.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            MvxAppCompatViewPresenter.HostStarted(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsFinishing);
            BindingContext.ClearAllBindings();
        }

        public override void SetContentView(int layoutResID) => SetContentView(this.BindingInflate(layoutResID, null));
    }

    public partial class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override Type ViewModelType => typeof(TViewModel);

        public MvxFluentBindingDescription<TTarget, TViewModel> CreateBinding<TTarget>(TTarget target) where TTarget : class =>
            new MvxFluentBindingDescription<TTarget, TViewModel>(BindingContext, target);

        public MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>() where TOwner : class =>
            new MvxFluentBindingDescriptionSet<TOwner, TSource>(BindingContext);
    }

    // Launching it runs the app start once; it leaves when the first view model's view covers it.
    public partial class MvxSplashScreenAppCompatActivity : MvxAppCompatActivity
    {
        private readonly int _resourceId;
        private bool _started;

        public MvxSplashScreenAppCompatActivity(int resourceId = 0)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (_resourceId != 0)
                SetContentView(_resourceId);
        }

        protected override async void OnResume()
        {
            base.OnResume();
            if (_started)
                return;
            _started = true;
            try
            {
                await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLogProvider>().GetLogFor("MvxSplashScreen").Error(e, "App start failed");
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_started && !IsFinishing)
                Finish();
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    public partial class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        private IMvxBindingContext _bindingContext;
        private IMvxViewModel _viewModel;

        public IMvxBindingContext BindingContext
        {
            get => _bindingContext ?? (_bindingContext = new MvxAndroidBindingContext(Activity, this, _viewModel));
            set => _bindingContext = value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                DataContext = value;
            }
        }

        protected virtual Type ViewModelType => null;

        LayoutInflater IMvxLayoutInflaterHolder.LayoutInflater => global::Android.Views.LayoutInflater.From(Activity);

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ViewModel == null && ViewModelType != null)
                ViewModel = MvxAndroidViewModels.Load(ViewModelType);
            ViewModel?.ViewCreated();
            ViewModel?.Start();
        }

        /// <summary>
        /// In this stub the fragment's view model gets only ViewCreated and Start, and clearing the
        /// bindings is all that happens when its view goes. MvvmCross's fragment follows its
        /// lifecycle with the appearing, disappearing and ViewDestroy calls.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            BindingContext.ClearAllBindings();
        }
    }

    public partial class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override Type ViewModelType => typeof(TViewModel);

        public MvxFluentBindingDescription<TTarget, TViewModel> CreateBinding<TTarget>(TTarget target) where TTarget : class =>
            new MvxFluentBindingDescription<TTarget, TViewModel>(BindingContext, target);

        public MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>() where TOwner : class =>
            new MvxFluentBindingDescriptionSet<TOwner, TSource>(BindingContext);
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public partial class MvxFragmentPresentationAttribute : Attribute
    {
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = 0)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
        }

        public Type ActivityHostViewModelType { get; set; }

        public int FragmentContentId { get; set; }

        public bool IsCacheableFragment { get; set; }

        public bool AddToBackStack { get; set; }
    }
}
