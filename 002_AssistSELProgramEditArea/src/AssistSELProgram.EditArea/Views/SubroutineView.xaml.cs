using Prism.Events;
using System.Windows;
using System.Windows.Controls;

namespace EditArea.Views
{
    /// <summary>
    /// サブルーチン用ビュー
    /// </summary>
    public class SubroutineView : EditAreaView
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SubroutineView(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }
    }
}
