// Stand-in for Xamarin.Essentials (1.8.1 throws on plain .NET): Preferences and SecureStorage kept in memory
// for the life of the process, Connectivity following this machine's switchable network, DeviceInfo (an
// Android phone), AppInfo (set by the device), Browser recording every address it is asked to open.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Cheesebaron.MvxPlugins.Connectivity;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly ConcurrentDictionary<string, object> Values = new ConcurrentDictionary<string, object>();

        private static T Read<T>(string key, T defaultValue) => Values.TryGetValue(key, out var value) && value is T t ? t : defaultValue;

        public static int Get(string key, int defaultValue) => Read(key, defaultValue);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue);
        public static string Get(string key, string defaultValue) => Read(key, defaultValue);
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue);

        public static void Set(string key, int value) => Values[key] = value;
        public static void Set(string key, bool value) => Values[key] = value;
        public static void Set(string key, DateTime value) => Values[key] = value;

        public static void Set(string key, string value)
        {
            if (value == null)
                Remove(key);
            else
                Values[key] = value;
        }

        public static void Remove(string key) => Values.TryRemove(key, out _);
        public static void Clear() => Values.Clear();
    }

    public static class SecureStorage
    {
        private static readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        public static Task<string> GetAsync(string key) => Task.FromResult(Values.TryGetValue(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            Values[key] = value;
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Values.TryRemove(key, out _);
        public static void RemoveAll() => Values.Clear();
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None comes back here, while Xamarin.Essentials also reports Unknown,
        /// Local and ConstrainedInternet from the device's real network.
        /// </summary>
        public static NetworkAccess NetworkAccess => MachineConnectivity.Connected ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public sealed class DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public override string ToString() => _name;
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class AppInfo
    {
        /// <summary>
        /// Xamarin.Essentials reads these from the app package and has no setters; here they start
        /// at fixed values and any code may change them.
        /// </summary>
        public static string VersionString { get; set; } = "1.0";
        public static string BuildString { get; set; } = "1";
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        // Every address opened, in order; the device shows them.
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred) => OpenAsync(new Uri(uri), launchMode);

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            lock (Opened)
            {
                Opened.Add(uri);
            }
            return Task.CompletedTask;
        }
    }
}
