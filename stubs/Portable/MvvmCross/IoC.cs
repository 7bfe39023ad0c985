// Stand-in for MvvmCross's IoC: the static Mvx entry point, the container (constructor injection,
// singletons, lazy singletons) and the CreatableTypes().EndingWith().AsInterfaces() registration chain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        // A setup replaces it with a fresh container each time it initializes.
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCContainer();

        public static T Resolve<T>() => IoCProvider.Resolve<T>();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterType<TInterface, TType>() where TType : TInterface;
        void RegisterType(Type interfaceType, Type implementationType);
        void RegisterSingleton<TInterface>(TInterface instance);
        void RegisterSingleton<TInterface>(Func<TInterface> constructor);
        void RegisterSingleton(Type interfaceType, Func<object> constructor);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TType : TInterface;
        T Resolve<T>();
        object Resolve(Type type);
        bool CanResolve<T>();
        bool CanResolve(Type type);
        bool TryResolve<T>(out T resolved);
        T IoCConstruct<T>();
        object IoCConstruct(Type type);
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        private void Register(Type type, Func<object> factory)
        {
            lock (_factories)
            {
                _factories[type] = factory;
            }
        }

        public void RegisterType<TInterface, TType>() where TType : TInterface => RegisterType(typeof(TInterface), typeof(TType));

        public void RegisterType(Type interfaceType, Type implementationType) => Register(interfaceType, () => IoCConstruct(implementationType));

        public void RegisterSingleton<TInterface>(TInterface instance) => Register(typeof(TInterface), () => instance);

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) => RegisterSingleton(typeof(TInterface), () => constructor());

        public void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor);
            Register(interfaceType, () => lazy.Value);
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TType : TInterface =>
            RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_factories)
            {
                if (!_factories.TryGetValue(type, out factory))
                    throw new MvxIoCResolveException("Failed to resolve type " + type.FullName);
            }
            return factory();
        }

        public bool CanResolve<T>() => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_factories)
            {
                return _factories.ContainsKey(type);
            }
        }

        public bool TryResolve<T>(out T resolved)
        {
            var found = CanResolve<T>();
            resolved = found ? Resolve<T>() : default(T);
            return found;
        }

        public T IoCConstruct<T>() => (T)IoCConstruct(typeof(T));

        // Takes the public constructor with the most parameters that can all be resolved.
        public object IoCConstruct(Type type)
        {
            var ctor = type.GetConstructors()
                .Where(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (ctor == null)
                throw new MvxIoCResolveException("No constructor of " + type.FullName + " can be satisfied");
            try
            {
                return ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>
        /// This stub keeps only public, non-generic classes and never checks for a public
        /// constructor, unlike MvvmCross, whose CreatableTypes keeps any non-abstract type that
        /// declares a public instance constructor.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly) =>
            assembly.GetTypes().Where(t => t.IsClass && t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters);

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith) =>
            types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));

        public static IEnumerable<KeyValuePair<Type, Type[]>> AsInterfaces(this IEnumerable<Type> types) =>
            types.Select(t => new KeyValuePair<Type, Type[]>(t, t.GetInterfaces()));

        // One instance per implementation, made on first request and shared by all its interfaces.
        public static void RegisterAsLazySingleton(this IEnumerable<KeyValuePair<Type, Type[]>> pairs)
        {
            var ioc = Mvx.IoCProvider;
            foreach (var pair in pairs)
            {
                var implementation = pair.Key;
                var lazy = new Lazy<object>(() => ioc.IoCConstruct(implementation));
                foreach (var service in pair.Value)
                    ioc.RegisterSingleton(service, () => lazy.Value);
            }
        }
    }
}
