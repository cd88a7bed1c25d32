/*
 * Shows one axis group as a title and ActuatorNum drop-target axis views, each bound to the
 * matching slot of the group's ActuatorsSource. Whenever the data context changes, the group
 * number is pushed into every axis view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RselAxesSetting.Definition;
using RselAxesSetting.ViewModels;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// 軸グループ1つの表示(軸1～8のドロップ先)
    /// </summary>
    public partial class ActuatorGroupView : UserControl
    {
        public ActuatorGroupView()
        {
            InitializeComponent();
            for (int i = 0; i < StaticConstants.ActuatorNum; i++)
            {
                var axis = new ActuatorView { IsLogicalActuator = true, ActuatorNo = i, AllowDrop = true };
                // An empty slot gives that axis view a null DataContext, so it can't be selected
                // or dragged.
                axis.SetBinding(DataContextProperty, new Binding($"ActuatorsSource[{i}]"));
                this.Axes.Children.Add(axis);
            }
            this.DataContextChanged += (sender, e) => this.OnGroupChanged();
            this.OnGroupChanged();
        }

        private void OnGroupChanged()
        {
            var group = this.DataContext as ActuatorGroupViewModel;
            this.Visibility = group == null ? Visibility.Collapsed : Visibility.Visible;
            if (group == null) return;
            // No is 0-based, so group 0 is titled with 1.
            this.Title.Text = $"{Properties.Resources.ActuatorGroup} {group.No + 1}";
            foreach (ActuatorView axis in this.Axes.Children)
            {
                axis.ActuatorGroupNo = group.No;
            }
        }
    }
}
