// Stand-in for Java.IO.File (a path on this machine's disk) and Java.Lang.Class / Java.Lang.Reflect (Java
// reflection mapped onto .NET reflection over the stand-in types).
using System;
using System.Linq;
using System.Reflection;

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { AbsolutePath = System.IO.Path.GetFullPath(pathname); }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }

        public string AbsolutePath { get; }

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

        public bool Mkdirs()
        {
            if (Exists())
                return false;
            System.IO.Directory.CreateDirectory(AbsolutePath);
            return true;
        }
    }
}

namespace Java.Lang
{
    public partial class NoSuchFieldException : System.Exception
    {
        public NoSuchFieldException(string name) : base(name) { }
    }

    public sealed partial class Class : Object
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal readonly Type Type;

        private Class(Type type) { Type = type; }

        public static Class FromType(Type type) => new Class(type);

        /// <summary>
        /// A missing class throws TypeLoadException here, where Java throws ClassNotFoundException;
        /// '$' in nested names becomes .NET's '+'.
        /// </summary>
        public static Class ForName(string className)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className.Replace('$', '+'))).FirstOrDefault(t => t != null);
            return type != null ? new Class(type) : throw new TypeLoadException(className);
        }

        public Reflect.Field GetDeclaredField(string name) => new Reflect.Field(Type.GetField(name, Declared) ?? throw new NoSuchFieldException(name));

        public Reflect.Field[] GetDeclaredFields() => Type.GetFields(Declared).Select(f => new Reflect.Field(f)).ToArray();

        public Reflect.Constructor GetDeclaredConstructor(params Class[] parameterTypes) =>
            new Reflect.Constructor(Type.GetConstructor(Declared, null, parameterTypes.Select(p => p.Type).ToArray(), null) ?? throw new MissingMethodException(Type.Name, "<init>"));
    }
}

namespace Java.Lang.Reflect
{
    public partial class Field : Java.Lang.Object
    {
        private readonly FieldInfo field;

        internal Field(FieldInfo field) { this.field = field; }

        /// <summary>
        /// Not read: .NET reflection here reaches private members whether or not this is set.
        /// </summary>
        public bool Accessible { get; set; }

        /// <summary>
        /// A value that is not a Java.Lang.Object, such as an int, comes back as null, where Java
        /// boxes it.
        /// </summary>
        public Java.Lang.Object Get(Java.Lang.Object obj) => field.GetValue(obj) as Java.Lang.Object;

        public void Set(Java.Lang.Object obj, Java.Lang.Object value) => field.SetValue(obj, value);
    }

    public partial class Constructor : Java.Lang.Object
    {
        private readonly ConstructorInfo constructor;

        internal Constructor(ConstructorInfo constructor) { this.constructor = constructor; }

        public bool Accessible { get; set; }

        public Java.Lang.Object NewInstance(params Java.Lang.Object[] initargs) => constructor.Invoke(initargs) as Java.Lang.Object;
    }
}
