/*
 * Text watcher that reports an EditText's full text after each change, except while the EditText's
 * Tag is set, which is how SetTextWithNullTag marks its own writes. INoCopySpan tells Android not
 * to copy this watcher along with the text.
 */
using System;

using Android.Runtime;
using Android.Text;
using Android.Widget;

namespace EvraLio.UI.Droid
{
    public class TextWithNullTagWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private readonly EditText _editText;
        private readonly Action<string> _afterTextChangedAction;

        public TextWithNullTagWatcher(EditText editText, Action<string> afterTextChangedAction)
        {
            _editText = editText;
            _afterTextChangedAction = afterTextChangedAction;
        }

        public void AfterTextChanged(IEditable s)
        {
            // A null _editText also counts as untagged, so changes are then always reported.
            if (_editText?.Tag == null)
            {
                _afterTextChangedAction?.Invoke(s.ToString());
            }
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after) { }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count) { }
    }
}
