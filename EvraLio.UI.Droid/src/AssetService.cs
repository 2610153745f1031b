using System.IO;

using Android.Content;

using MvvmCross.Platform.Droid;

using QuasaDex.Resources.Core.I18n;

using EvraLio.Core;

namespace EvraLio.UI.Droid
{
	public class AssetService : IAssetService
	{
        private readonly IMvxAndroidGlobals _androidGlobals;
        private readonly INMLocaleService _localeService;

        public AssetService(IMvxAndroidGlobals androidGlobals, INMLocaleService localeService)
		{
            _androidGlobals = androidGlobals;
            _localeService = localeService;
        }

        public string GetLocalizedAssetPathForAssetAtPath(string assetPath)
        {
            var assetDirectory = Path.GetDirectoryName(assetPath);
            var assetFileNameWithoutExtension = Path.GetFileNameWithoutExtension(assetPath);
            var assetExtension = Path.GetExtension(assetPath);
            // The language code goes before the extension: "html/help.html" with code "de" becomes
            // "html/help-de.html". If that file is missing, the original path is returned.
            var localizedAssetPath = Path.Combine(assetDirectory, assetFileNameWithoutExtension + "-" + _localeService.LanguageCode + assetExtension);
            var isLocalizedAssetExisting = DoesAssetExist(localizedAssetPath);
            return isLocalizedAssetExisting ? localizedAssetPath : assetPath;
        }

        public string GetFileUrlForAssetAtPath(string relativeAssetPath)
        {
            relativeAssetPath = GetLocalizedAssetPathForAssetAtPath(relativeAssetPath);
            
            // The android_asset URL scheme lets a WebView load files straight from the app's
            // assets folder.
            return "file:///android_asset/" + relativeAssetPath;
        }

        private bool DoesAssetExist(string assetPath)
        {
            // Existence is tested by opening the asset and closing it at once; any exception
            // counts as absent.
            try
            {
                using (_androidGlobals.ApplicationContext.Assets.Open(assetPath)) {}
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
