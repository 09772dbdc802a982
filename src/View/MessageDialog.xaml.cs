/*
 * Modal message window whose buttons set DialogResult and close it, so ShowDialog returns true for
 * OK and false for Close or Cancel. Dragging the header moves the window.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace HikkoshiServer.View
{
    public partial class MessageDialog : Window
    {
        public MessageDialog()
        {
            InitializeComponent();
        }

        private void MainWindow_TouchDown(object sender, TouchEventArgs e)
        {
            // Marking touch-down handled stops it from routing further up the element tree.
            e.Handled = true;
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        public static bool? Show()
        {
            var dialog = new MessageDialog();
            // The static helper hides the message text, so only the rest of the layout is
            // displayed.
            dialog.txtMsg.Visibility = Visibility.Collapsed;
            return dialog.ShowDialog();
        }

        private void borderHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed; the exception is
                // swallowed so a stray click has no effect.
                DragMove();
            }
            catch (Exception)
            {
            }
        }
    }
}
