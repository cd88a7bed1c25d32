// Stand-in for Infragistics WPF XamBusyIndicator and its busy animations (Infragistics.Controls.Interactions):
// while IsBusy, the content is disabled and a progress bar (indeterminate, or ProgressValue 0..1) lies over it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Interactions")]

namespace Infragistics.Controls.Interactions
{
    /// <summary>Animation shown by a busy indicator.</summary>
    public abstract class BusyAnimation : DependencyObject
    {
        /// <summary>Length of one animation cycle; zero shows the progress instead of a spinning ring.</summary>
        public Duration AnimationTotalDuration { get; set; } = new Duration(TimeSpan.FromSeconds(1));
    }

    /// <summary>Spinning ring animation.</summary>
    public class ProgressRingBusyAnimation : BusyAnimation { }

    /// <summary>Covers its content with a progress display while busy.</summary>
    public class XamBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(XamBusyIndicator), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsIndeterminateProperty = DependencyProperty.Register(
            "IsIndeterminate", typeof(bool), typeof(XamBusyIndicator), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(
            "ProgressValue", typeof(double), typeof(XamBusyIndicator), new FrameworkPropertyMetadata(0d));

        /// <summary>
        /// The template below never reads Animation, so a ProgressRingBusyAnimation or its
        /// AnimationTotalDuration changes nothing here and only the plain progress bar appears,
        /// whereas the Infragistics control draws the chosen animation.
        /// </summary>
        public static readonly DependencyProperty AnimationProperty = DependencyProperty.Register(
            "Animation", typeof(BusyAnimation), typeof(XamBusyIndicator), new FrameworkPropertyMetadata(null));

        public bool IsBusy { get { return (bool)GetValue(IsBusyProperty); } set { SetValue(IsBusyProperty, value); } }

        public bool IsIndeterminate { get { return (bool)GetValue(IsIndeterminateProperty); } set { SetValue(IsIndeterminateProperty, value); } }

        public double ProgressValue { get { return (double)GetValue(ProgressValueProperty); } set { SetValue(ProgressValueProperty, value); } }

        public BusyAnimation Animation { get { return (BusyAnimation)GetValue(AnimationProperty); } set { SetValue(AnimationProperty, value); } }

        static XamBusyIndicator()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(IsEnabledProperty, new Binding("IsBusy") { RelativeSource = RelativeSource.TemplatedParent, Converter = new NotConverter() });
            root.AppendChild(content);
            var bar = new FrameworkElementFactory(typeof(ProgressBar));
            bar.SetValue(WidthProperty, 200d);
            bar.SetValue(HeightProperty, 16d);
            bar.SetValue(ProgressBar.MaximumProperty, 1d);
            bar.SetBinding(VisibilityProperty, new Binding("IsBusy") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            bar.SetBinding(ProgressBar.IsIndeterminateProperty, new Binding("IsIndeterminate") { RelativeSource = RelativeSource.TemplatedParent });
            bar.SetBinding(ProgressBar.ValueProperty, new Binding("ProgressValue") { RelativeSource = RelativeSource.TemplatedParent });
            root.AppendChild(bar);
            // own style key: no theme style replaces this default template
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamBusyIndicator), new FrameworkPropertyMetadata(typeof(XamBusyIndicator)));
            TemplateProperty.OverrideMetadata(typeof(XamBusyIndicator),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(XamBusyIndicator)) { VisualTree = root }));
        }

        sealed class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => !(bool)value;
        }
    }
}
