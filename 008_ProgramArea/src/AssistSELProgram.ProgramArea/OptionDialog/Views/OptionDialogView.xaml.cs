using System;
using System.Windows;
using Common;
using SelCommon.Models;

namespace ProgramArea.OptionDialog.Views
{
    /// <summary>
    /// OptionDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class OptionDialogView : Window
    {
        public OptionDialogView()
        {
            InitializeComponent();
            // Every RunStateOptionStatus value is listed, so a new enum member becomes a new
            // choice.
            comboTestRunTabOption.ItemsSource = Enum.GetValues(typeof(OptionModel.RunStateOptionStatus));
            // the view model closes the window through CloseViewRequest (OK applies, Cancel discards)
            DataContextChanged += (s, e) =>
            {
                // Only a BaseViewModel data context can close this window through its request.
                if (e.NewValue is BaseViewModel vm)
                    vm.CloseViewRequest.Raised += (o, args) => Close();
            };
        }
    }
}
