/*
 * Contract for a biometric prompt that reports hardware state and biometry kind through the enums
 * below. The prompt answers with a bool and takes an optional fallback button title.
 */
using System.Threading;
using System.Threading.Tasks;

namespace QuasaDex.Security.Core.Fingerprint
{
    public interface INMFingerprintService
    {
        NMFingerprintHardwareState FingerprintHardwareState { get; }

        NMBiometryType BiometryType { get; }

        Task<bool> RequestFingerprintAuthorization(string hintText, CancellationToken cancellationToken, string fallbackButtonTitle = null);
    }

    public enum NMFingerprintHardwareState
    {
        Unavailable,
        AvailableButNotUsable,
        AvailableAndUsable
    }

    public enum NMBiometryType
    {
        Unavailable,
        Fingerprint,
        FaceRecognition
    }
}
