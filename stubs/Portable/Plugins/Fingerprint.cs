// Stand-in for Plugin.Fingerprint: the phone's sensor. Its availability and each touch come from the device
// (Touch answers the prompt shown, else the next one); AuthenticateAsync waits for a touch or for the caller to cancel.
using System;
using System.Collections.Generic;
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
        private readonly Queue<FingerprintAuthenticationResultStatus> _touches = new Queue<FingerprintAuthenticationResultStatus>();
        private TaskCompletionSource<FingerprintAuthenticationResultStatus> _shown;

        public bool Available { get; set; } = true;

        // The request being shown while AuthenticateAsync waits, else null.
        public AuthenticationRequestConfiguration Prompt { get; private set; }

        // A touch answers the prompt being shown; with none shown, it waits for the next prompt.
        public void Touch(FingerprintAuthenticationResultStatus result)
        {
            lock (_touches)
            {
                if (_shown == null || !_shown.TrySetResult(result))
                    _touches.Enqueue(result);
                _shown = null;
            }
        }

        /// <summary>
        /// This stub ignores allowAlternativeAuthentication and returns only the Available flag. In
        /// Plugin.Fingerprint, allowing alternative authentication also lets a device PIN, pattern
        /// or passcode count toward availability.
        /// </summary>
        public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(Available);

        // As on Android, one prompt shows at a time: a new one cancels the one before it.
        public async Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (!Available)
                return new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable, ErrorMessage = "No fingerprint sensor" };
            var shown = new TaskCompletionSource<FingerprintAuthenticationResultStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (_touches)
            {
                _shown?.TrySetResult(FingerprintAuthenticationResultStatus.Canceled);
                if (_touches.Count > 0)
                    return new FingerprintAuthenticationResult { Status = _touches.Dequeue() };
                _shown = shown;
                Prompt = authRequestConfig;
            }
            using (cancellationToken.Register(() => shown.TrySetResult(FingerprintAuthenticationResultStatus.Canceled)))
            {
                var status = await shown.Task;
                lock (_touches)
                {
                    if (_shown == shown)
                        _shown = null;
                    if (_shown == null)
                        Prompt = null;
                }
                return new FingerprintAuthenticationResult { Status = status };
            }
        }
    }

    public static class CrossFingerprint
    {
        public static DeviceFingerprint Sensor { get; } = new DeviceFingerprint();
        public static IFingerprint Current => Sensor;

        // The activity the prompt shows over.
        public static Func<object> CurrentActivityResolver { get; private set; }

        /// <summary>
        /// This stub stores the resolver and never reads it. In Plugin.Fingerprint on Android, the
        /// resolver supplies the current activity that the authentication dialog is shown from.
        /// </summary>
        public static void SetCurrentActivityResolver(Func<object> resolver) => CurrentActivityResolver = resolver;
    }
}
