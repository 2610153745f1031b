/*
 * Writes text into an EditText while its Tag holds that text, so TextWithNullTagWatcher ignores
 * the change; a null text leaves the Tag null, so that change is reported.
 */
using Android.Text;
using Android.Widget;

namespace EvraLio.UI.Droid
{
    public static class EditTextExtensionMethods
    {
        public static void SetTextWithNullTag(this EditText etText, string text)
        {
            etText.Tag = text;
            etText.Text = text;
            etText.Tag = null;
        }
    }
}
