// Stand-in for MvvmCross's setup base, headless: the main thread it runs on, a fresh IoC container with
// navigation, value converters and logging, then the application. The Android setup derives from it and adds
// the presenter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MvvmCross.Core
{
    public abstract class MvxSetup
    {
        public virtual void Initialize()
        {
            var ioc = new MvxIoCContainer();
            Mvx.IoCProvider = ioc;
            MvxNotifyPropertyChanged.MainThread = System.Threading.SynchronizationContext.Current;
            ioc.RegisterSingleton<IMvxLogProvider>(new MvxLogProvider());
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            var registry = new MvxValueConverterRegistry();
            ioc.RegisterSingleton<IMvxValueConverterRegistry>(registry);
            InitializeFirstChance();
            FillValueConverters(registry);
            var app = CreateApp();
            app.Initialize();
            ioc.RegisterSingleton(app);
            InitializeLastChance();
        }

        protected virtual void InitializeFirstChance()
        {
        }

        protected virtual void InitializeLastChance()
        {
        }

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { GetType().Assembly };

        // Every converter class of the app's and the setup's assemblies, under its class name.
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (var type in ValueConverterAssemblies.Distinct().SelectMany(a => a.CreatableTypes()))
            {
                if (typeof(IMvxValueConverter).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    registry.AddOrOverwrite(type.Name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        protected abstract IMvxApplication CreateApp();
    }

    public class MvxSetup<TApplication> : MvxSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IEnumerable<Assembly> ValueConverterAssemblies => base.ValueConverterAssemblies.Concat(new[] { typeof(TApplication).Assembly });

        protected override IMvxApplication CreateApp() => new TApplication();
    }
}
