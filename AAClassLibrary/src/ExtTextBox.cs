using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace AAClassLibrary
{
    public class ExtTextBox : TextBox
    {
        /// <summary>
        /// Text as it was before the latest key press; OnTextChanged puts it back when an edit
        /// fails CheckValue.
        /// </summary>
        string saveText;
        bool isSigned = true;
        /// <summary>
        /// Width the value is zero-padded to, e.g. 7 with 3 digits shows "007".
        /// </summary>
        int digits = 3;

        public ExtTextBox()
            : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Text = "000";
            TextAlignment = TextAlignment.Center;
            this.FontSize = 12;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, null, CancelCommand));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, null, CancelCommand));
        }

        static ExtTextBox()
        {           
        }

        private static void CancelCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        public int Value
        {
            get
            {
                // Empty text and a lone sign, allowed while typing, read as 0.
                int result;
                int.TryParse(this.Text, out result);
                return result;
            }
            set
            {
                // default for entering too large value
                if (Math.Abs(value) >= Math.Pow(10, digits) || (!isSigned && value < 0)) value = 0;
                
                Text = value.ToString("D" + digits.ToString());
            }
        }

        public bool Signed
        {
            get { return isSigned; }
            set
            {
                isSigned = value;
                // One extra character is allowed for the sign when signed.
                MaxLength = digits + (isSigned ? 1 : 0);
            }
        }

        public int Digits
        {
            get { return digits; }
            set
            {
                // Clamped to between 1 and Int16.MaxValue; changing it resets the text to zeros.
                digits = Math.Min(Math.Max(value, 1), Int16.MaxValue);
                MaxLength = digits + (isSigned ? 1 : 0);
                Text = 0.ToString("D" + digits.ToString());
            }
        }

        private bool CheckValue(string text, out int result)
        {
            result = 0;

            if (!isSigned && text.Contains("-")) return false;

            // Empty text or a lone sign is accepted so a number can be typed after it.
            if ((text.Length == 0) || (text == "+") || (text == "-")) return true;

            if (int.TryParse(text, out result))
                return (Math.Abs(result).ToString().Length <= digits);

            return false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            int result;

            if (!CheckValue(Text, out result))           
                Text = saveText;

            base.OnTextChanged(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            int result;
            if (!CheckValue(Text, out result))
                Text = "0";

            // On a failed check result is 0, so the box ends as "000" for 3 digits.
            Text = result.ToString("D" + digits.ToString());
            base.OnLostFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {           
            // Recorded before the key changes the text.
            saveText = Text;
        }
    }
}
