/*
 * An on-screen numeric keypad window that types into one target field at a time. initData must run
 * before any key is pressed. It positions the window relative to the given point, records the
 * owning user control, and chooses a PasswordBox or a TextBox as the target from the sender's
 * runtime type. Digit buttons append to that target, and Delete trims its last character. Enter
 * forwards the click to the owning control when it is an EmployeePinLogin or AdminAuthentication.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for CustomKeyBoard.xaml
    /// </summary>
    public partial class CustomKeyBoard : Window
    {
        public TextBox InputBox;
        public PasswordBox passwordBox;
        /// <summary>
        /// Selects which of the two target fields the key handlers use. initData sets only the
        /// matching field, so the other one may be null or left over from an earlier call.
        /// </summary>
        bool isPasswordField;
        UserControl control;
        public CustomKeyBoard()
        {
            InitializeComponent();
        }

        private void AdjustWindowOnScreen(double X, double Y)
        {
            // Offsets the window from the given point. For example, X = 300 and Y = 200 place the
            // window at Left 310 and Top 350.
            Left = X + 10;
            Top = Y + 150;
        }

        public void initData(Object sender, UserControl control, double X, double Y)
        {
            AdjustWindowOnScreen(X,Y);
            this.control = control;
            // In WPF, PasswordBox does not derive from TextBox, so the order of these checks does
            // not matter. If the sender is neither type, the flag and both targets keep their
            // values from the previous call.
            if (sender is PasswordBox)
            {
                this.isPasswordField = true;
                this.passwordBox = sender as PasswordBox;
            }
            else if (sender is TextBox)
            {
                this.isPasswordField = false;
                this.InputBox = sender as TextBox;
            }
        }

        private void Digit1Button_Click(object sender, RoutedEventArgs e)
        {
            // Every digit handler follows this pattern. Password text is appended through the
            // Password property, which PasswordBox exposes in place of Text, and the method
            // returns early so the TextBox is not touched.
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "1";
                return;
            }
            this.InputBox.Text += "1";
        }

        private void Digit2Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "2";
                return;
            }
            this.InputBox.Text += "2";
        }

        private void Digit3Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "3";
                return;
            }
            this.InputBox.Text += "3";
        }

        private void Digit4Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "4";
                return;
            }
            this.InputBox.Text += "4";
        }

        private void Digit5Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "5";
                return;
            }
            this.InputBox.Text += "5";
        }

        private void Digit6Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "6";
                return;
            }
            this.InputBox.Text += "6";
        }

        private void Digit7Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "7";
                return;
            }
            this.InputBox.Text += "7";
        }

        private void Digit8Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "8";
                return;
            }
            this.InputBox.Text += "8";
        }

        private void Digit9Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "9";
                return;
            }
            this.InputBox.Text += "9";
        }

        private void Digit0Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.isPasswordField)
            {
                this.passwordBox.Password += "0";
                return;
            }
            this.InputBox.Text += "0";
        }

        private void EnterButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes on the keypad's own button as the sender, not the target field. Any other
            // kind of owning control makes Enter do nothing.
            if (this.control is EmployeePinLogin)
            {
                EmployeePinLogin control = this.control as EmployeePinLogin;
                control.buttonClick(sender);
            }else if (this.control is AdminAuthentication)
            {
                AdminAuthentication control = this.control as AdminAuthentication;
                control.buttonClick(sender);
            }
        }

        private void DelButton_Click(object sender, RoutedEventArgs e)
        {
            // Delete reads the current value from whichever field is active, shortens it, and
            // writes it back to that same field.
            string text = null;
            if (this.isPasswordField)
            {
                text = this.passwordBox.Password;
            }
            else
            {
                text = this.InputBox.Text;
            }
            // The length check keeps Remove from being called with index -1 on an empty value. For
            // example, "1234" becomes "123", and "" is written back unchanged.
            if (text.Length > 0)
            {
                text = text.Remove(text.Length - 1);
            }
            if (this.isPasswordField)
            {
                this.passwordBox.Password = text;
                return;
            }
            this.InputBox.Text = text;
        }

        private void Close_Click(object sender, MouseButtonEventArgs e)
        {
            // Hiding keeps this instance and its stored target and owner, so they stay set until
            // initData is called again.
            this.Hide();
        }
    }
}
