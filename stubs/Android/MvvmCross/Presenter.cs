// Stand-in for MvvmCross's Android presenter and current-activity tracking: a view model's view is the
// activity or fragment marked [MvxViewFor] for it or whose generic argument it is; activities start through
// Intents, fragments marked [MvxFragmentPresentation] go into their host activity's container (the host is
// started first when it is not on top); Close finishes the view model's activity; hints run their handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using StandIn;

namespace MvvmCross.Platforms.Android
{
    public partial interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    // The activity on top of the device's task.
    public partial class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => Phone.Current?.Top;
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public partial interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public partial class MvxAppCompatViewPresenter : IMvxAndroidViewPresenter
    {
        private static readonly List<(Type Fragment, IMvxViewModel ViewModel, MvxFragmentPresentationAttribute Attribute)> PendingFragments =
            new List<(Type, IMvxViewModel, MvxFragmentPresentationAttribute)>();
        private readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _hintHandlers = new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();
        private readonly SynchronizationContext _ui = SynchronizationContext.Current;
        private Dictionary<Type, Type> _views;
        private int _assemblyCount;

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint =>
            _hintHandlers[typeof(THint)] = hint => action((THint)hint);

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            for (var type = hint.GetType(); type != null; type = type.BaseType)
                if (_hintHandlers.TryGetValue(type, out var handler))
                    return OnUi(() => handler(hint));
            // A hint with no registered handler gives false here, MvxClosePresentationHint
            // included. MvvmCross's presenter closes that hint's view model.
            return Task.FromResult(false);
        }

        public Task<bool> Show(MvxViewModelRequest request) => OnUi(() =>
        {
            var viewModel = (request as MvxViewModelInstanceRequest)?.ViewModelInstance ?? MvxAndroidViewModels.Load(request.ViewModelType);
            var view = ViewFor(viewModel.GetType());
            var attribute = view.GetCustomAttribute<MvxFragmentPresentationAttribute>();
            if (attribute == null || !typeof(MvxFragment).IsAssignableFrom(view))
                StartActivity(view, MvxAndroidViewModels.Keep(viewModel));
            else if (Phone.Current.Top is MvxAppCompatActivity top && attribute.ActivityHostViewModelType.IsInstanceOfType(top.ViewModel))
                ShowFragment(top, view, viewModel, attribute);
            else
            {
                lock (PendingFragments)
                    PendingFragments.Add((view, viewModel, attribute));
                StartActivity(ViewFor(attribute.ActivityHostViewModelType), null);
            }
            return Task.FromResult(true);
        });

        public Task<bool> Close(IMvxViewModel viewModel) => OnUi(() =>
        {
            // Only activities are searched, so closing a fragment's view model does nothing and
            // gives false. MvvmCross's presenter closes fragments too.
            var activity = Phone.Current.Activities.OfType<MvxAppCompatActivity>().LastOrDefault(a => a.ViewModel == viewModel);
            activity?.Finish();
            return Task.FromResult(activity != null);
        });

        private Task<bool> OnUi(Func<Task<bool>> action)
        {
            if (_ui == null || SynchronizationContext.Current == _ui)
                return action();
            var done = new TaskCompletionSource<Task<bool>>();
            _ui.Post(_ =>
            {
                try
                {
                    done.SetResult(action());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task.Unwrap();
        }

        private static void StartActivity(Type view, string requestKey)
        {
            var context = (Context)Phone.Current.Top ?? Application.Context;
            var intent = new Intent(context, view);
            if (requestKey != null)
                intent.PutExtra(MvxAndroidViewModels.RequestKey, requestKey);
            if (!(context is Activity))
                intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }

        private static void ShowFragment(MvxAppCompatActivity host, Type view, IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            var fragment = (MvxFragment)Activator.CreateInstance(view);
            fragment.ViewModel = viewModel;
            var transaction = host.SupportFragmentManager.BeginTransaction().Replace(attribute.FragmentContentId, fragment, view.Name);
            if (attribute.AddToBackStack)
                transaction.AddToBackStack(view.Name);
            transaction.Commit();
        }

        // Shows the fragments that waited for this host activity.
        internal static void HostStarted(MvxAppCompatActivity host)
        {
            List<(Type Fragment, IMvxViewModel ViewModel, MvxFragmentPresentationAttribute Attribute)> ready;
            lock (PendingFragments)
            {
                ready = PendingFragments.Where(p => p.Attribute.ActivityHostViewModelType.IsInstanceOfType(host.ViewModel)).ToList();
                PendingFragments.RemoveAll(ready.Contains);
            }
            foreach (var p in ready)
                ShowFragment(host, p.Fragment, p.ViewModel, p.Attribute);
        }

        // The view of a view model type among the activities and fragments of the loaded assemblies.
        protected virtual Type ViewFor(Type viewModelType)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
            if (_views == null || assemblies.Length != _assemblyCount)
            {
                _assemblyCount = assemblies.Length;
                _views = new Dictionary<Type, Type>();
                foreach (var type in assemblies.SelectMany(Types).Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters &&
                    (typeof(Activity).IsAssignableFrom(t) || typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(t))))
                {
                    var marked = type.GetCustomAttribute<MvxViewForAttribute>()?.ViewModel;
                    var viewModel = marked ?? GenericViewModel(type);
                    if (viewModel != null && (marked != null || !_views.ContainsKey(viewModel)))
                        _views[viewModel] = type;
                }
            }
            return _views.TryGetValue(viewModelType, out var view) ? view
                : _views.FirstOrDefault(p => p.Key.IsAssignableFrom(viewModelType)).Value ?? throw new KeyNotFoundException("Could not find view for " + viewModelType);
        }

        private static Type GenericViewModel(Type view)
        {
            for (var type = view; type != null; type = type.BaseType)
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(MvxAppCompatActivity<>) || type.GetGenericTypeDefinition() == typeof(MvxFragment<>)))
                    return type.GetGenericArguments()[0];
            return null;
        }

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
