/*
 * Caps WPF text box contents at 128 characters and places no limit on which characters are
 * entered. Typed text, the space key and pastes each have their own handler; typed and pasted text
 * go through IsCharRejected, whose only test is the resulting length. IsTextRejected walks a paste
 * character by character against a working copy, so a paste that would overflow is cancelled as a
 * whole rather than cut short.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALVANIA.Documentation.UI.Styles.TextBoxes
{
    public partial class TextInputValidatorString : ResourceDictionary
    {
        /// <summary>
        /// A true result from IsCharRejected blocks the text; the only rule is the 128-character
        /// limit.
        /// </summary>
        private void TextBoxNumbers(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;
            e.Handled = IsCharRejected(textBox.Text, e.Text, textBox.SelectionStart, textBox.SelectionLength);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;
            // Space counts as one added character and the selection is not subtracted, so a full
            // 128-character box rejects a space even when text is selected.
            if (e.Key == Key.Space) e.Handled = textBox.Text.Length + 1 > 128;
        }

        private void TextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;
            var hasText = e.DataObject.GetDataPresent(typeof(string));
            if (hasText)
            {
                var value = (string)e.DataObject.GetData(typeof(string));
                var isRejected = IsTextRejected(textBox.Text, value, textBox.SelectionStart, textBox.SelectionLength);
                if (isRejected) e.CancelCommand();
            }
            else
            {
                // Pastes with no string form are cancelled.
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Example: 127 characters, nothing selected and input "ab" give 127 - 0 + 2 = 129, which
        /// exceeds 128 and is rejected.
        /// </summary>
        private bool IsCharRejected(string target, string input, int replaceIndex, int replaceLength)
        {
            // check length
            return !(target.Length - replaceLength + input.Length <= 128);
        }

        private bool IsTextRejected(string target, string input, int replaceIndex, int replaceLength)
        {
            // An empty paste is accepted and leaves the text unchanged.
            if (input.Length == 0) return false;
            var c = input[0];
            var symbol = c.ToString();
            if (IsCharRejected(target, symbol, replaceIndex, replaceLength)) return true;

            target = target.Remove(replaceIndex, replaceLength);
            target = target.Insert(replaceIndex, symbol);
            replaceIndex++;

            var i = 1;
            while (i < input.Length)
            {
                c = input[i];
                symbol = c.ToString();
                if (IsCharRejected(target, symbol, replaceIndex, 0)) return true;

                target = target.Insert(replaceIndex, symbol);
                replaceIndex++;

                i++;
            }

            return false;
        }
    }
}
