/*
 * Plain data record that pairs a FunctionIndex, a SettingErrorStatus and an integer line index,
 * with no behaviour of its own.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Windows.Xps.Packaging;

using IoOutputSetting.Common.Enum;
using IoOutputSetting.Properties;

namespace IoOutputSetting.ViewModels
{
    using Models;

    public class ErrorListItemsClass
    {
        public FunctionIndex Function { get; set; }
        public SettingErrorStatus Status { get; set; }
        public Int32 LineIndex { get; set; }
    }
}
