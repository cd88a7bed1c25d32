// Stand-in for Infragistics WPF DragDropManager / DropTarget (Infragistics.DragDrop): an element's drop target
// setting; switching IsDropTarget switches whether the element accepts drops (AllowDrop).
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.DragDrop")]

namespace Infragistics.DragDrop
{
    public class DropTarget : DependencyObject
    {
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.Register(
            "IsDropTarget", typeof(bool), typeof(DropTarget), new PropertyMetadata(true, (d, e) => ((DropTarget)d).Apply()));

        public bool IsDropTarget { get { return (bool)GetValue(IsDropTargetProperty); } set { SetValue(IsDropTargetProperty, value); } }

        internal UIElement Element { get; set; }

        internal void Apply()
        {
            if (Element != null) Element.AllowDrop = IsDropTarget;
        }
    }

    public static class DragDropManager
    {
        public static readonly DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached(
            "DropTarget", typeof(DropTarget), typeof(DragDropManager), new PropertyMetadata(null, OnDropTargetChanged));

        public static DropTarget GetDropTarget(DependencyObject obj) => (DropTarget)obj.GetValue(DropTargetProperty);

        public static void SetDropTarget(DependencyObject obj, DropTarget value) => obj.SetValue(DropTargetProperty, value);

        private static void OnDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is DropTarget target)
            {
                target.Element = d as UIElement;
                target.Apply();
            }
        }
    }
}
