using System;
using System.Linq;
using System.Threading.Tasks;
using Cheesebaron.MvxPlugins.Connectivity;
using StandIn;
using Stubs.Server;

namespace Device
{
    // The start: the stub server on loopback (a number among the arguments is its port, else a free one), then the
    // app on the stand-in phone (offline when an argument says "offline"); each line of standard input is a device
    // command, its answer printed, until quit or the end of input.
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var server = await StubServer.StartAsync(args.Where(a => a.All(char.IsDigit)).Select(int.Parse).FirstOrDefault());
            Environment.SetEnvironmentVariable("MYLEAVE_API", server.Urls.First() + "/");
            MachineConnectivity.Connected = !args.Contains("offline");
            var phone = Phone.Start(typeof(Peldevia.myleave.Droid.MainApplication));
            phone.WaitIdle();
            Console.WriteLine("MyLeave on the device (server " + server.Urls.First() + "); type a command, 'help' lists them.");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var said = phone.Run(line);
                if (said.Length > 0)
                    Console.WriteLine(said.TrimEnd());
                phone.WaitIdle();
            }
            phone.Quit();
            await server.StopAsync();
        }
    }
}
