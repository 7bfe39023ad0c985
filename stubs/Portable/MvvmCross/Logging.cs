// Stand-in for MvvmCross.Logging: named logs; warnings and errors go to standard error, the rest to Trace.
using System;
using System.Diagnostics;

namespace MvvmCross.Logging
{
    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor<T>();
        IMvxLog GetLogFor(string name);
    }

    public interface IMvxLog
    {
        void Trace(string message, params object[] args);
        void Debug(string message, params object[] args);
        void Info(string message, params object[] args);
        void Warn(string message);
        void Warn(string message, params object[] args);
        void Error(string message, params object[] args);
        void Error(Exception exception, string message, params object[] args);
    }

    public class MvxLogProvider : IMvxLogProvider
    {
        public IMvxLog GetLogFor<T>() => GetLogFor(typeof(T).Name);

        public IMvxLog GetLogFor(string name) => new MvxLog(name);
    }

    public class MvxLog : IMvxLog
    {
        private readonly string _name;

        public MvxLog(string name)
        {
            _name = name;
        }

        private string Line(string level, string message, object[] args) =>
            level + " " + _name + ": " + (args == null || args.Length == 0 ? message : string.Format(message, args));

        public void Trace(string message, params object[] args) => System.Diagnostics.Trace.WriteLine(Line("trace", message, args));

        public void Debug(string message, params object[] args) => System.Diagnostics.Trace.WriteLine(Line("debug", message, args));

        public void Info(string message, params object[] args) => System.Diagnostics.Trace.WriteLine(Line("info", message, args));

        public void Warn(string message) => Console.Error.WriteLine(Line("warn", message, null));

        public void Warn(string message, params object[] args) => Console.Error.WriteLine(Line("warn", message, args));

        public void Error(string message, params object[] args) => Console.Error.WriteLine(Line("error", message, args));

        public void Error(Exception exception, string message, params object[] args) =>
            Console.Error.WriteLine(Line("error", message, args) + " " + exception.Message);
    }
}
