// Stand-in for MvvmCross's data binding: binding contexts, the fluent CreateBinding / CreateBindingSet API,
// the "Swiss" MvxBind text, source paths watched through INotifyPropertyChanged at each level, target bindings
// by property or event name (two-way for EditText.Text, CompoundButton.Checked, MvxSpinner.SelectedItem) and
// the registry of custom target bindings. Values flow at Apply and on PropertyChanged, on the UI thread.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Logging;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace MvvmCross.Binding
{
    /// <summary>
    /// This enum lacks MvvmCross's OneWayToSource member, so Mode=OneWayToSource in binding text
    /// makes Enum.Parse throw here.
    /// </summary>
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime
    }

    internal static class MvxBindingLog
    {
        public static void Warn(string message, params object[] args)
        {
            if (Mvx.IoCProvider.TryResolve(out IMvxLogProvider provider))
                provider.GetLogFor("MvxBind").Warn(message, args);
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public partial class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public partial interface IMvxTargetBinding : IDisposable
    {
        Type TargetValueType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract partial class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        protected object Target { get; }

        public abstract Type TargetValueType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public abstract void SetValue(object value);

        public virtual void SubscribeToEvents()
        {
        }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        protected void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
        }
    }

    public abstract partial class MvxTargetBinding<TTarget, TValue> : MvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) : base(target)
        {
        }

        protected new TTarget Target => (TTarget)base.Target;

        public override Type TargetValueType => typeof(TValue);

        public override void SetValue(object value) => SetValue((TValue)MvxConvert.ChangeType(value, typeof(TValue)));

        protected abstract void SetValue(TValue value);
    }

    // A public property of the view; two-way where the view reports the user's changes.
    internal sealed class MvxPropertyTargetBinding : MvxTargetBinding
    {
        private readonly PropertyInfo _property;

        public MvxPropertyTargetBinding(object target, PropertyInfo property) : base(target)
        {
            _property = property;
        }

        public override Type TargetValueType => _property.PropertyType;

        /// <summary>
        /// Only these three view and property pairs default to TwoWay here. MvvmCross registers
        /// further two-way target bindings, such as SeekBar.Progress, which stay one-way in this
        /// stub.
        /// </summary>
        public override MvxBindingMode DefaultMode =>
            (Target is EditText && _property.Name == "Text") || (Target is CompoundButton && _property.Name == "Checked") || (Target is MvxSpinner && _property.Name == "SelectedItem")
                ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        public override void SetValue(object value)
        {
            var type = _property.PropertyType;
            if (value != null && value.GetType().IsEnum && !type.IsInstanceOfType(value) && type != typeof(string))
                throw new InvalidCastException(value.GetType().Name + " value " + value + " does not fit " + type.Name);
            _property.SetValue(Target, MvxConvert.ChangeType(value, type));
        }

        public override void SubscribeToEvents()
        {
            if (DefaultMode != MvxBindingMode.TwoWay)
                return;
            if (Target is EditText text)
                text.TextChanged += OnChanged;
            else if (Target is CompoundButton button)
                button.CheckedChange += OnChanged;
            else if (Target is MvxSpinner spinner)
                spinner.ItemSelected += OnChanged;
        }

        private void OnChanged(object sender, EventArgs e) => FireValueChanged(_property.GetValue(Target));

        protected override void Dispose(bool isDisposing)
        {
            if (Target is EditText text)
                text.TextChanged -= OnChanged;
            else if (Target is CompoundButton button)
                button.CheckedChange -= OnChanged;
            else if (Target is MvxSpinner spinner)
                spinner.ItemSelected -= OnChanged;
        }
    }

    // An event of the view (Click, ...) that runs the bound command.
    internal sealed class MvxEventCommandTargetBinding : MvxTargetBinding
    {
        private readonly EventInfo _event;
        private readonly Delegate _handler;
        private ICommand _command;

        public MvxEventCommandTargetBinding(object target, EventInfo eventInfo) : base(target)
        {
            _event = eventInfo;
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(MvxEventCommandTargetBinding).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(target, _handler);
        }

        public override Type TargetValueType => typeof(ICommand);

        public override void SetValue(object value) => _command = value as ICommand;

        /// <summary>
        /// This runs the command when CanExecute allows, but it never sets the view's Enabled
        /// state. MvvmCross's click binding enables and disables the view from CanExecute and
        /// follows CanExecuteChanged.
        /// </summary>
        private void OnEvent(object sender, EventArgs e)
        {
            if (_command != null && _command.CanExecute(null))
                _command.Execute(null);
        }

        protected override void Dispose(bool isDisposing) => _event.RemoveEventHandler(Target, _handler);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public partial interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> creator) where TTarget : class;
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    public partial class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> _factories = new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        public void RegisterCustomBindingFactory<TTarget>(string targetName, Func<TTarget, IMvxTargetBinding> creator) where TTarget : class =>
            _factories[(typeof(TTarget), targetName)] = target => creator((TTarget)target);

        // The factory of the target's most derived type that has one for this name.
        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            for (var type = target.GetType(); type != null && binding == null; type = type.BaseType)
                if (_factories.TryGetValue((type, targetName), out var factory))
                    binding = factory(target);
            return binding != null;
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public partial interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { set; }
    }

    public partial interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void ClearAllBindings();
    }

    public partial interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public partial class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<IMvxUpdateableBinding> _bindings = new List<IMvxUpdateableBinding>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value))
                    return;
                _dataContext = value;
                foreach (var binding in _bindings.ToList())
                    binding.DataContext = value;
            }
        }

        /// <summary>
        /// The target argument is ignored and only the binding is kept. MvvmCross stores each
        /// binding with its target so it can be cleared per target.
        /// </summary>
        public void RegisterBinding(object target, IMvxUpdateableBinding binding) => _bindings.Add(binding);

        public virtual void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }
    }

    public partial class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public string ConverterName { get; set; }
        public object ConverterParameter { get; set; }
        public MvxBindingMode Mode { get; set; }

        // "Target Path[, Converter=Name, ConverterParameter=X, Mode=TwoWay]; Target2 Path2"
        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            foreach (var part in Split(text, ';').Where(p => p.Trim().Length > 0))
            {
                var items = Split(part, ',');
                var head = items[0].Trim();
                int space = head.IndexOfAny(new[] { ' ', '\t', '\n', '\r' });
                var d = new MvxBindingDescription { TargetName = space < 0 ? head : head.Substring(0, space), SourcePath = space < 0 ? "." : head.Substring(space).Trim() };
                foreach (var item in items.Skip(1))
                {
                    int eq = item.IndexOf('=');
                    var key = (eq < 0 ? item : item.Substring(0, eq)).Trim();
                    var value = eq < 0 ? null : Unquote(item.Substring(eq + 1).Trim());
                    // Only Converter, ConverterParameter and Mode are read. Other options of
                    // MvvmCross's Swiss syntax, such as FallbackValue, are skipped here with a
                    // warning.
                    if (key == "Converter")
                        d.ConverterName = value;
                    else if (key == "ConverterParameter")
                        d.ConverterParameter = value;
                    else if (key == "Mode")
                        d.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value, true);
                    else
                        MvxBindingLog.Warn("Unknown binding option {0} in '{1}'", key, text);
                }
                yield return d;
            }
        }

        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            char quote = '\0';
            foreach (var c in text)
            {
                if (quote != '\0')
                    quote = c == quote ? '\0' : quote;
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == separator)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString());
            return parts;
        }

        private static string Unquote(string value) =>
            value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0] ? value.Substring(1, value.Length - 2) : value;

        // "vm => vm.Item.Title" -> "Item.Title"; "vm => vm" -> ".".
        public static string PathOf(LambdaExpression expression)
        {
            var parts = new List<string>();
            var e = expression.Body;
            while (true)
            {
                while (e is UnaryExpression u)
                    e = u.Operand;
                if (!(e is MemberExpression m))
                    break;
                parts.Insert(0, m.Member.Name);
                e = m.Expression;
            }
            return parts.Count == 0 ? "." : string.Join(".", parts);
        }

        // The public property of a type by name, the most derived one where `new` hides another.
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0)
                    return p;
            }
            return null;
        }

        // Binds the target to the context's data context; a target that cannot be bound is skipped with a warning.
        public void Apply(IMvxBindingContext context, object target)
        {
            if (target == null)
            {
                MvxBindingLog.Warn("Binding to a null target skipped ({0} {1})", TargetName, SourcePath);
                return;
            }
            var targetName = TargetName ?? DefaultTargetName(target);
            IMvxTargetBinding targetBinding = null;
            PropertyInfo property;
            EventInfo eventInfo;
            if (Mvx.IoCProvider.TryResolve(out IMvxTargetBindingFactoryRegistry registry) && registry.TryCreateBinding(target, targetName, out targetBinding))
            {
            }
            else if ((property = FindProperty(target.GetType(), targetName)) != null && property.CanWrite && property.SetMethod.IsPublic)
                targetBinding = new MvxPropertyTargetBinding(target, property);
            else if ((eventInfo = target.GetType().GetEvent(targetName)) != null)
                targetBinding = new MvxEventCommandTargetBinding(target, eventInfo);
            else
            {
                MvxBindingLog.Warn("Unable to bind: target property {0} not found on {1}", targetName, target.GetType().Name);
                return;
            }
            IMvxValueConverter converter = null;
            if (ConverterName != null && !(Mvx.IoCProvider.TryResolve(out IMvxValueConverterRegistry converters) && (converter = converters.Find(ConverterName)) != null))
                MvxBindingLog.Warn("Value converter {0} not found", ConverterName);
            var binding = new MvxFullBinding(this, targetBinding, converter, target.GetType().Name + "." + targetName);
            context.RegisterBinding(target, binding);
            binding.DataContext = context.DataContext;
        }

        private static string DefaultTargetName(object target) =>
            target is CompoundButton ? "Checked" : target is Button ? "Click" : target is TextView ? "Text" :
            target is MvxSpinner ? "SelectedItem" : target is MvxRecyclerView ? "ItemsSource" : "Click";
    }

    // One binding: the source path under the data context, the target binding and the converter between them.
    internal sealed class MvxFullBinding : IMvxUpdateableBinding
    {
        private readonly MvxBindingDescription _description;
        private readonly IMvxTargetBinding _target;
        private readonly IMvxValueConverter _converter;
        private readonly string _name;
        private readonly SynchronizationContext _ui = SynchronizationContext.Current;
        private readonly MvxBindingMode _mode;
        private readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _subscriptions = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        private object _root;
        private object _leafOwner;
        private PropertyInfo _leaf;
        private bool _resolved;
        private bool _updatingTarget;
        private bool _disposed;

        public MvxFullBinding(MvxBindingDescription description, IMvxTargetBinding target, IMvxValueConverter converter, string name)
        {
            _description = description;
            _target = target;
            _converter = converter;
            _name = name;
            _mode = description.Mode == MvxBindingMode.Default ? target.DefaultMode : description.Mode;
            if (_mode == MvxBindingMode.TwoWay)
            {
                target.SubscribeToEvents();
                target.ValueChanged += OnTargetChanged;
            }
        }

        public object DataContext
        {
            set
            {
                _root = value;
                Resolve();
                UpdateTarget();
            }
        }

        /// <summary>
        /// The path is split on dots only, so an indexed step such as Items[0], which MvvmCross's
        /// path parser accepts, finds no property in this stub.
        /// </summary>
        private string[] Parts => _description.SourcePath == "." || string.IsNullOrEmpty(_description.SourcePath) ? new string[0] : _description.SourcePath.Split('.');

        // Walks the path from the data context, watching each level that notifies.
        private void Resolve()
        {
            foreach (var (source, handler) in _subscriptions)
                source.PropertyChanged -= handler;
            _subscriptions.Clear();
            _leaf = null;
            _leafOwner = _root;
            _resolved = false;
            if (_disposed || _root == null)
                return;
            var parts = Parts;
            object current = _root;
            for (int i = 0; i < parts.Length; i++)
            {
                if (current == null)
                    return;
                var name = parts[i];
                if (current is INotifyPropertyChanged notifying)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            OnUi(() =>
                            {
                                Resolve();
                                if (_mode != MvxBindingMode.OneTime)
                                    UpdateTarget();
                            });
                    };
                    notifying.PropertyChanged += handler;
                    _subscriptions.Add((notifying, handler));
                }
                var property = MvxBindingDescription.FindProperty(current.GetType(), name);
                if (property == null || !property.CanRead)
                {
                    MvxBindingLog.Warn("Unable to bind {0}: source property {1} not found on {2}", _name, name, current.GetType().Name);
                    return;
                }
                if (i == parts.Length - 1)
                {
                    _leaf = property;
                    _leafOwner = current;
                    break;
                }
                current = property.GetValue(current);
            }
            _resolved = true;
        }

        private void OnUi(Action action)
        {
            if (_ui != null && SynchronizationContext.Current != _ui)
                _ui.Post(_ => action(), null);
            else
                action();
        }

        private void UpdateTarget()
        {
            if (!_resolved || _disposed)
                return;
            try
            {
                var value = _leaf == null ? _leafOwner : _leaf.GetValue(_leafOwner);
                if (_converter != null)
                    value = _converter.Convert(value, _target.TargetValueType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _updatingTarget = true;
                _target.SetValue(value);
            }
            catch (Exception e)
            {
                MvxBindingLog.Warn("Problem seen during binding execution for {0} - problem {1}", _name, (e as TargetInvocationException)?.InnerException?.Message ?? e.Message);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (_updatingTarget || !_resolved || _leaf == null || !_leaf.CanWrite)
                return;
            try
            {
                var value = e.Value;
                if (_converter != null)
                    value = _converter.ConvertBack(value, _leaf.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
                _leaf.SetValue(_leafOwner, MvxConvert.ChangeType(value, _leaf.PropertyType));
            }
            catch (Exception x)
            {
                MvxBindingLog.Warn("Problem seen while setting {0} from the view - problem {1}", _description.SourcePath, (x as TargetInvocationException)?.InnerException?.Message ?? x.Message);
            }
        }

        public void Dispose()
        {
            _disposed = true;
            Resolve();
            _target.ValueChanged -= OnTargetChanged;
            _target.Dispose();
        }
    }

    public partial class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        private readonly IMvxBindingContext _context;
        private readonly TTarget _target;
        private readonly MvxBindingDescription _description = new MvxBindingDescription { SourcePath = "." };

        public MvxFluentBindingDescription(IMvxBindingContext context, TTarget target)
        {
            _context = context;
            _target = target;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            _description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty) => For(MvxBindingDescription.PathOf(targetProperty));

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            _description.SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty) => To(MvxBindingDescription.PathOf(sourceProperty));

        public MvxFluentBindingDescription<TTarget, TSource> To<TOtherSource>(Expression<Func<TOtherSource, object>> sourceProperty) => To(MvxBindingDescription.PathOf(sourceProperty));

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            _description.ConverterName = converterName;
            _description.ConverterParameter = converterParameter;
            return this;
        }

        public void Apply() => _description.Apply(_context, _target);
    }

    public partial class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class
    {
        private readonly IMvxBindingContext _context;
        private readonly List<Action> _bindings = new List<Action>();

        public MvxFluentBindingDescriptionSet(IMvxBindingContext context)
        {
            _context = context;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(_context, target);
            _bindings.Add(description.Apply);
            return description;
        }

        public void Apply()
        {
            foreach (var apply in _bindings)
                apply();
        }
    }
}
