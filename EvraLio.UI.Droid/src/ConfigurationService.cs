/*
 * Supplies the Android configuration service, whose build configuration is fixed to Release.
 */
using System.Security.Cryptography.X509Certificates;
using EvraLio.Core;

namespace EvraLio.UI.Droid
{
    public class ConfigurationService : AbstractConfigurationService
    {
        public ConfigurationService()
        {
        }

        public override AppBuildConfig BuildConfig { get { return AppBuildConfig.Release; } }
    }
}
