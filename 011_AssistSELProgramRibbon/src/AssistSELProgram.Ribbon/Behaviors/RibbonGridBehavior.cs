/*
 * Stops left clicks from reaching a Grid on the Ribbon while the property grid is being edited and
 * has an error. It does this by marking the tunnelling preview event as handled before the Grid or
 * its children see it. The handler is hooked on attach and unhooked on detach, and only when the
 * element is a Grid.
 */
using PropertyWindow.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Ribbon.Behaviors
{
    /// <summary>
    /// This is a class that Behavior when Grid was clicked on the Ribbon.
    /// 放置用途：プロパティウィンドウでエラーがある場合にリボンを操作できないように制御します。Gridをクリックしたときに呼び出されます。
    /// </summary>
    public class RibbonGridBehavior : Behavior<UIElement> // Interactivity
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (AssociatedObject is Grid)
            {
                this.AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_PreviewMouseLeftButtonDown;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (AssociatedObject is Grid)
            {
                this.AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_PreviewMouseLeftButtonDown;
            }
        }

        private void AssociatedObject_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both flags must be true; an error outside editing, or editing with no error, lets
            // the click through.
            if (PropertyGridService.IsEditing && PropertyGridService.HasError)
            {
                e.Handled = true;
            }
        }
    }
}
