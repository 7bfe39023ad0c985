// Stand-in for Cheesebaron's MvxPlugins Connectivity and DeviceInfo, for this machine: the network is on
// until the device switches it off (MachineConnectivity.IsConnected); device details come from the runtime.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Cheesebaron.MvxPlugins.Connectivity
{
    public interface IConnectivity : INotifyPropertyChanged
    {
        bool IsConnected { get; }
        bool IsCellular { get; }
        bool IsWifi { get; }
        Task<bool> GetHostReachableAsync(string host, CancellationToken token = default(CancellationToken));
    }

    public class MachineConnectivity : IConnectivity
    {
        private static bool _connected = true;
        private static event EventHandler Switched;

        public MachineConnectivity()
        {
            Switched += (s, e) =>
            {
                foreach (var name in new[] { nameof(IsConnected), nameof(IsWifi) })
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // The machine's one network state; setting it on any instance switches it for all.
        public bool IsConnected
        {
            get => Connected;
            // The plugin's IsConnected has no setter and follows the device's network; here it
            // changes only when code sets it.
            set => Connected = value;
        }

        public static bool Connected
        {
            get => _connected;
            set
            {
                if (_connected == value)
                    return;
                _connected = value;
                Switched?.Invoke(null, EventArgs.Empty);
            }
        }

        public bool IsCellular => false;
        public bool IsWifi => Connected;

        public async Task<bool> GetHostReachableAsync(string host, CancellationToken token = default(CancellationToken))
        {
            if (!Connected || string.IsNullOrWhiteSpace(host))
                return false;
            try
            {
                var lookup = Dns.GetHostAddressesAsync(host);
                var done = await Task.WhenAny(lookup, Task.Delay(Timeout.Infinite, token));
                return done == lookup && lookup.Result.Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Cheesebaron.MvxPlugins.DeviceInfo
{
    public enum Orientation
    {
        Portrait,
        Landscape
    }

    public enum DeviceType
    {
        Phone,
        Tablet
    }

    public interface IDeviceInfo
    {
        string DeviceId { get; }
        string FirmwareVersion { get; }
        string HardwareVersion { get; }
        string LanguageCode { get; }
        string Manufacturer { get; }
        string Name { get; }
        string TimeZone { get; }
        bool IsTablet { get; }
        double TimeZoneOffset { get; }
        long TotalMemory { get; }
        Orientation Orientation { get; }
        DeviceType DeviceType { get; }
    }

    // This machine, held as a phone in portrait.
    public class MachineDeviceInfo : IDeviceInfo
    {
        public string DeviceId => Environment.MachineName;
        public string FirmwareVersion => RuntimeInformation.OSDescription;
        public string HardwareVersion => RuntimeInformation.OSArchitecture.ToString();
        public string LanguageCode => CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        public string Manufacturer => Environment.OSVersion.Platform.ToString();
        public string Name => Environment.MachineName;
        public string TimeZone => TimeZoneInfo.Local.Id;
        public bool IsTablet => DeviceType == DeviceType.Tablet;
        public double TimeZoneOffset => TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
        /// <summary>
        /// GC.GetTotalMemory gives the bytes held by this process's managed heap, not the device
        /// memory the plugin reports.
        /// </summary>
        public long TotalMemory => GC.GetTotalMemory(false);
        public Orientation Orientation => Orientation.Portrait;
        public DeviceType DeviceType => DeviceType.Phone;
    }
}
