/*
 * Contract for storing, loading and removing passwords under string keys; saving and loading take
 * a cancellation token, removal does not.
 */
using System.Threading;
using System.Threading.Tasks;

namespace QuasaDex.Security.Core.Fingerprint
{
    public interface INMFingerprintKeychainService
    {
        bool CanAccessKeychain { get; }

        Task SavePassword(string key, string password, CancellationToken cancellationToken);

        Task<string> LoadPassword(string key, CancellationToken cancellationToken);

        Task RemovePassword(string key);
    }
}
