/*
 * Gives the hosting window an Alt+F4 binding while this control is visible; the binding is added
 * on becoming visible and removed from the remembered window on becoming hidden.
 */
using Prism.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RselAxesSetting.Views
{
    public abstract class WindowContentBase : UserControl
    {
        private Window _window;
        private KeyBinding _keyBinding;

        public WindowContentBase()
        {
            this.IsVisibleChanged += this.OnIsVisibleChanged;
            // A single KeyBinding instance is kept so Remove finds the same object that was added.
            _keyBinding = new KeyBinding(new DelegateCommand(this.ExecuteAltF4Command), Key.F4, ModifierKeys.Alt);
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true)
            {
                _window = Window.GetWindow(this);
                if (_window != null)
                {
                    _window.InputBindings.Add(_keyBinding);
                }
            }
            else if (_window != null)
            {
                _window.InputBindings.Remove(_keyBinding);
            }
        }

        private void ExecuteAltF4Command()
        {
            // Closes the hosting window first, then the application's main window.
            _window.Close();
            Application.Current.MainWindow.Close();
        }
    }
}
