/*
 * Backend contract for adding and removing a device's push identifier; the push service awaits
 * both calls.
 */
using System.Threading.Tasks;

namespace QuasaDex.Notifications.Core.PushNotifications
{
    public interface INMPushBackendService
    {
        Task RegisterPushIdentifier(string pushIdentifier);

        Task UnregisterPushIdentifier(string pushIdentifier);
    }
}
