/*
 * Restricts WPF text boxes to whole-number input: typed text, the space key and pasted data each
 * go through a handler that sets Handled or cancels the paste. Typed and pasted text share one
 * per-character rule, IsCharRejected, which refuses separators and non-digits and caps the
 * resulting length at _integerPartNumber. IsTextRejected replays a paste one character at a time
 * on a working copy, so each step is measured against the length the box would really have at that
 * point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VALVANIA.Documentation.UI.Styles.TextBoxes
{
    public partial class TextInputValidatorInt : ResourceDictionary
    {
        /// <summary>
        /// Length cap compared against the text that would result from an edit.
        /// </summary>
        private readonly int _integerPartNumber;

        private void TextBoxNumbers(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is TextBox textBox)) return;
            // The selection length is passed so that characters being replaced do not count toward
            // the cap.
            e.Handled = IsCharRejected(textBox.Text, e.Text, textBox.SelectionStart, textBox.SelectionLength);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space) e.Handled = true;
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
                // Clipboard data with no string form is always refused.
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Example: "123" with one character selected and "4" typed gives 3 - 1 + 1 = 3, which is
        /// then compared to the cap.
        /// </summary>
        private bool IsCharRejected(string target, string input, int replaceIndex, int replaceLength)
        {
            // no separators
            if (input == "." || input == ",") return true;

            // only digits
            if (!char.IsDigit(input, input.Length - 1)) return true;

            // check length
            return !(target.Length - replaceLength + input.Length <= _integerPartNumber);
        }

        private bool IsTextRejected(string target, string input, int replaceIndex, int replaceLength)
        {
            if (input.Length == 0) return false;
            var c = input[0];
            var symbol = c.ToString();
            if (IsCharRejected(target, symbol, replaceIndex, replaceLength)) return true;

            // Only the first character replaces the selection; each later character is inserted at
            // the advancing index with nothing removed.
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
