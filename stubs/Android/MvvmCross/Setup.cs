// Stand-in for MvvmCross's Android application and setup bases: the application runs its setup once when it
// is created; the setup adds to the core setup the Android presenter, the current top activity, the target
// binding registry and the "Visibility" converter, with hooks an app's own setup overrides.
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Visibility;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public abstract partial class MvxAppCompatSetup<TApplication> : MvxSetup<TApplication> where TApplication : class, IMvxApplication, new()
    {
        public Context ApplicationContext { get; set; }

        // The core setup first (IoC, navigation, converters, InitializeFirstChance, the app, InitializeLastChance),
        // then the Android parts; the presenter is made on first use.
        public override void Initialize()
        {
            base.Initialize();
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
            var registry = new MvxTargetBindingFactoryRegistry();
            ioc.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            FillTargetFactories(registry);
            ioc.RegisterSingleton<IMvxViewPresenter>(() => CreateViewPresenter());
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAppCompatViewPresenter();

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            base.FillValueConverters(registry);
            registry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter());
        }
    }

    public abstract partial class MvxAppCompatApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvxAppCompatSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAppCompatApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            new TMvxAndroidSetup { ApplicationContext = this }.Initialize();
        }
    }
}
