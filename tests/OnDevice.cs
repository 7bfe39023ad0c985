using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Akavache;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Peldevia.myleave.Droid;
using Peldevia.myleave.SharedLib;
using StandIn;
using Stubs.Server;
using Xamarin.Essentials;

// The app keeps its state in statics (Settings, the IoC container), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Peldevia.myleave.Tests
{
    /// <summary>
    /// The app started on the stand-in phone as the start example starts it, against a fresh stub server on
    /// loopback, driven by the device's commands. Each start puts the app's process-wide state back first.
    /// </summary>
    public sealed class OnDevice : IAsyncDisposable
    {
        public const string Jane = "jane.doe@company.example", JanePassword = "Leave2024!";
        static Dictionary<FieldInfo, object> firstSettings;
        public WebApplication Server;
        public Phone Phone;

        public Store Store => Server.Services.GetRequiredService<Store>();

        [ModuleInitializer]
        internal static void KeepFirstSettings() =>
            firstSettings = typeof(Settings).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

        /// <summary>A process that starts anew: Settings, preferences, secure storage and caches as on install.</summary>
        public static async Task<WebApplication> FreshProcess()
        {
            foreach (var field in firstSettings)
                field.Key.SetValue(null, field.Value);
            Preferences.Clear();
            Cheesebaron.MvxPlugins.Connectivity.MachineConnectivity.Connected = true;
            SecureStorage.RemoveAll();
            await BlobCache.Shutdown();
            var server = await StubServer.StartAsync();
            Environment.SetEnvironmentVariable("MYLEAVE_API", server.Urls.First() + "/");
            return server;
        }

        public static async Task<OnDevice> Start(Action<Store> arrange = null)
        {
            var device = new OnDevice { Server = await FreshProcess() };
            arrange?.Invoke(device.Store);
            device.Phone = Phone.Start(typeof(MainApplication));
            device.Do("wait");
            return device;
        }

        /// <summary>Runs device commands in order, waiting for the app after each; a refused command fails the test.</summary>
        public void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                var said = Phone.Run(command);
                if (said.StartsWith("error") || said == "still busy")
                    throw new InvalidOperationException(command + ": " + said);
                if (!Phone.WaitIdle())
                    throw new TimeoutException(command + ": the app stays busy");
            }
        }

        public string Screen => Phone.Show();

        public string SignIn(string user = Jane, string password = JanePassword)
        {
            Do("type txtLoginId " + user, "type txtPassword " + password, "tap btnLogin");
            return Screen;
        }

        // The intro swiped page by page to its last, where "Get Started" shows.
        public static readonly string[] ToLastIntroPage = { "select intro_viewPager 1", "select intro_viewPager 2", "select intro_viewPager 3" };

        public void GetStarted()
        {
            Do(ToLastIntroPage);
            Do("tap intro_btn_finish");
        }

        public async ValueTask DisposeAsync()
        {
            Phone?.Quit();
            await Server.DisposeAsync();
        }
    }
}
