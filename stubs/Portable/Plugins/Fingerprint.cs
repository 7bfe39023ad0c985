// Stand-in for Plugin.Fingerprint: the phone's sensor. Its availability and each touch come from the device
// (Touch queues the next touch's result); AuthenticateAsync waits for a touch or for the caller to cancel.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint.Abstractions
{
    public enum FingerprintAuthenticationResultStatus
    {
        Unknown,
        Succeeded,
        Failed,
        Canceled,
        NotAvailable
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated => Status == FingerprintAuthenticationResultStatus.Succeeded;
        public FingerprintAuthenticationResultStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class AuthenticationHelpTexts
    {
        public string MovedTooFast { get; set; }
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }
        public string Reason { get; }
        public string CancelTitle { get; set; }
        public string FallbackTitle { get; set; }
        public bool AllowAlternativeAuthentication { get; set; }
        public AuthenticationHelpTexts HelpTexts { get; } = new AuthenticationHelpTexts();
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default(CancellationToken));
    }
}

namespace Plugin.Fingerprint
{
    public class DeviceFingerprint : IFingerprint
    {
        private readonly ConcurrentQueue<FingerprintAuthenticationResultStatus> _touches = new ConcurrentQueue<FingerprintAuthenticationResultStatus>();
        private readonly SemaphoreSlim _touched = new SemaphoreSlim(0);

        public bool Available { get; set; } = true;

        // The request being shown while AuthenticateAsync waits, else null.
        public AuthenticationRequestConfiguration Prompt { get; private set; }

        public void Touch(FingerprintAuthenticationResultStatus result)
        {
            _touches.Enqueue(result);
            _touched.Release();
        }

        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Available);

        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!Available)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable, ErrorMessage = "No fingerprint sensor" };
            Prompt = authRequestConfig;
            try
            {
                await _touched.WaitAsync(cancellationToken);
                _touches.TryDequeue(out var status);
                return new FingerprintAuthenticationResult { Status = status };
            }
            catch (OperationCanceledException)
            {
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.Canceled };
            }
            finally
            {
                Prompt = null;
            }
        }
    }

    public static class CrossFingerprint
    {
        public static DeviceFingerprint Sensor { get; } = new DeviceFingerprint();
        public static IFingerprint Current => Sensor;

        // The activity the prompt shows over.
        public static Func<object> CurrentActivityResolver { get; private set; }

        public static void SetCurrentActivityResolver(Func<object> resolver) => CurrentActivityResolver = resolver;
    }
}
