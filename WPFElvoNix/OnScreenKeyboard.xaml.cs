/*
 * Shows a touch keyboard window whose keys add characters to the text or password field last bound
 * to it. The constructor adds one button per character of Keys to KeysPanel. InitOnScreenKeyBoard
 * binds a field and places the window, and every key, space and delete then acts on that field.
 * With no field bound, the keys do nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFElvoNix
{
    /// <summary>
    /// Interaction logic for OnScreenKeyboard.xaml. Its keys type into the field that opened it.
    /// </summary>
    public partial class OnScreenKeyboard : Window
    {
        /// <summary>
        /// Each character becomes one key, in this order.
        /// </summary>
        private const string Keys = "1234567890qwertyuiopasdfghjklzxcvbnm@._-";

        private TextBox textBox;
        private PasswordBox passwordBox;

        public OnScreenKeyboard()
        {
            InitializeComponent();
            foreach (var key in Keys)
            {
                var button = new Button { Content = key.ToString(), Width = 60, Height = 50 };
                // The handler reads the clicked button's Content back, so each button types the
                // one-character string it shows.
                button.Click += (sender, e) => Type(((Button)sender).Content.ToString());
                KeysPanel.Children.Add(button);
            }
        }

        /// <summary>
        /// Binds the keyboard to the field sender and places it below the page it lies on.
        /// </summary>
        public void InitOnScreenKeyBoard(object sender, ContentControl page)
        {
            // Both casts run on every call, so binding a new field drops the old one. A sender of
            // neither type leaves both null.
            textBox = sender as TextBox;
            passwordBox = sender as PasswordBox;
            if (page != null && page.IsVisible)
            {
                var corner = page.PointToScreen(new Point(0, page.ActualHeight));
                Left = corner.X;
                // Example: a page whose bottom-left corner maps to screen point (100, 900) gives
                // Left 100 and Top 580.
                Top = corner.Y - 320;
            }
        }

        private void Type(string text)
        {
            if (passwordBox != null)
            {
                passwordBox.Password += text;
            }
            else if (textBox != null)
            {
                textBox.Text += text;
            }
        }

        private void SpaceButton_Click(object sender, RoutedEventArgs e)
        {
            Type(" ");
        }

        private void DelButton_Click(object sender, RoutedEventArgs e)
        {
            if (passwordBox != null && passwordBox.Password.Length > 0)
            {
                passwordBox.Password = passwordBox.Password.Remove(passwordBox.Password.Length - 1);
            }
            else if (textBox != null && textBox.Text.Length > 0)
            {
                textBox.Text = textBox.Text.Remove(textBox.Text.Length - 1);
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Hiding keeps the window, so it can be bound and shown again; a closed WPF window
            // cannot be shown again.
            Hide();
        }
    }
}
