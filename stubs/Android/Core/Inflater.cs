// Stand-in for Android's LayoutInflater and AttributeSet: reads a layout XML from Resources/layout/, makes each
// element's view class (a plain tag is an Android.Widget / Android.Views / Android.Webkit class, a dotted tag
// the C# class its Java name maps to) through its (Context, IAttributeSet) constructor, else (Context), and
// builds the tree (<include> and <merge> as Android does). Each view keeps its raw attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Util
{
    public partial interface IAttributeSet
    {
        // [stand-in shape] The raw attributes as written, keys with their prefix ("android:id", "local:MvxBind").
        IReadOnlyDictionary<string, string> Attributes { get; }

        string GetAttributeValue(string namespaceUri, string name);
    }

    // [stand-in] The attributes of the XML element being inflated.
    public sealed partial class AttributeSet : IAttributeSet
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        public const string AppNs = "http://schemas.android.com/apk/res-auto";
        private readonly XElement element;

        public AttributeSet(XElement element)
        {
            this.element = element;
            Attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToDictionary(
                a => a.Name.Namespace == XNamespace.None ? a.Name.LocalName : element.GetPrefixOfNamespace(a.Name.Namespace) + ":" + a.Name.LocalName,
                a => a.Value);
        }

        public IReadOnlyDictionary<string, string> Attributes { get; }

        public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XName.Get(name, namespaceUri ?? ""));
    }
}

namespace Android.Views
{
    public partial class InflateException : Exception
    {
        public InflateException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public partial class LayoutInflater : Java.Lang.Object
    {
        private static readonly object Gate = new object();
        /// <summary>
        /// Lookup here ignores case, whereas Android matches view class names exactly.
        /// </summary>
        private static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static int assemblyCount;

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>
        /// Each call makes a new inflater in this stub, while Android's From returns the context's
        /// layout inflater service.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var top = XDocument.Load(Resources.FileOf(resource, "layout")).Root;
            if (top.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(top, root);
                return root;
            }
            var view = Create(top);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            // When a root is given but the view is not attached to it, Android still uses the root
            // to build the view's layout params, while this stub ignores the root in that case.
            return view;
        }

        private View Create(XElement e)
        {
            var type = ViewType(e.Name.LocalName) ?? throw new InflateException("Binary XML file: Error inflating class " + e.Name.LocalName);
            var attrs = new AttributeSet(e);
            View view;
            try
            {
                var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (ctor != null)
                    view = (View)ctor.Invoke(new object[] { Context, attrs });
                else
                {
                    view = (View)Activator.CreateInstance(type, Context);
                    view.ApplyAttributes(attrs);
                }
            }
            catch (TargetInvocationException x)
            {
                ExceptionDispatchInfo.Capture(x.InnerException).Throw();
                throw;
            }
            if (view is ViewGroup group)
                AddChildren(e, group);
            return view;
        }

        private void AddChildren(XElement parent, ViewGroup group)
        {
            foreach (var e in parent.Elements())
            {
                if (e.Name.LocalName != "include")
                {
                    group.AddView(Create(e));
                    continue;
                }
                int layout = Resources.Reference((string)e.Attribute("layout"));
                if (XDocument.Load(Resources.FileOf(layout, "layout")).Root.Name.LocalName == "merge")
                {
                    Inflate(layout, group, true);
                    continue;
                }
                var view = Inflate(layout, group, false);
                var attrs = new AttributeSet(e);
                // Android's include tag also lets layout_ attributes written on it override those
                // of the included root, while this stub copies only id and visibility.
                var id = attrs.GetAttributeValue(AttributeSet.AndroidNs, "id");
                if (id != null)
                    view.Id = Resources.Reference(id);
                var visibility = attrs.GetAttributeValue(AttributeSet.AndroidNs, "visibility");
                if (visibility != null)
                    view.Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                group.AddView(view);
            }
        }

        // A plain tag is Android.Widget.X, Android.Views.X or Android.Webkit.X; a dotted tag is the class whose
        // full name matches the Java name with its package prefix mapped, else its longest matching tail.
        private static Type ViewType(string tag)
        {
            // Android resolves a dotted tag only by its exact class name and a plain tag only
            // under fixed platform packages, so the fallback to a matching tail of the name is
            // this stub's own.
            var names = new List<string>();
            if (tag.IndexOf('.') < 0)
                names.AddRange(new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(n => n + tag));
            else
            {
                var mapped = tag;
                foreach (var (java, cs) in new[] { ("androidx.", "AndroidX."), ("com.google.android.material.", "Google.Android.Material."), ("mvvmcross.", "MvvmCross.") })
                    if (tag.StartsWith(java, StringComparison.OrdinalIgnoreCase))
                        mapped = cs + tag.Substring(java.Length);
                var parts = mapped.Split('.');
                for (int i = 0; i < parts.Length - 1; i++)
                    names.Add(string.Join(".", parts.Skip(i)));
            }
            lock (Gate)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length != assemblyCount)
                {
                    assemblyCount = assemblies.Length;
                    ViewTypes.Clear();
                    foreach (var a in assemblies.Where(a => !a.IsDynamic))
                    {
                        Type[] types;
                        try
                        {
                            types = a.GetTypes();
                        }
                        catch (ReflectionTypeLoadException x)
                        {
                            types = x.Types.Where(t => t != null).ToArray();
                        }
                        foreach (var t in types.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
                            ViewTypes[t.FullName.Replace('+', '.')] = t;
                    }
                }
                foreach (var name in names)
                    if (ViewTypes.TryGetValue(name, out var type))
                        return type;
            }
            return null;
        }
    }
}
