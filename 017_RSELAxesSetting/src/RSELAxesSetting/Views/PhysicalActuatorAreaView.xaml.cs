/*
 * A user control whose IsDragLogialActuator dependency property switches whether its Infragistics
 * drop target accepts drops. Setting the property, either directly or through a binding, fires
 * PropertyChangedCallback, which calls ChangeIsDropTarget. That method reads the DropTarget
 * attached to this control through DragDropManager and copies the flag into IsDropTarget. Bindings
 * that update their source do so on every property change, because of the PropertyChanged default
 * trigger.
 */
using System.Windows;
using System.Windows.Controls;

using Infragistics.DragDrop;

namespace RselAxesSetting.Views
{
    /// <summary>
    /// 物理アクチュエータを選択する領域のView
    /// </summary>
    public partial class PhysicalActuatorAreaView : UserControl
    {
        /// <summary>
        /// 論理アクチュエータのドラッグ中はドロップ先として処理する
        /// </summary>
        public bool IsDragLogialActuator
        {
            // The getter and setter go through GetValue and SetValue so that WPF bindings and the
            // change callback see every update.
            get { return (bool)GetValue(IsDragLogialActuatorProperty); }
            set { SetValue(IsDragLogialActuatorProperty, value); }
        }

        /// <summary>IsDragLogialActuator</summary>
        public static readonly DependencyProperty IsDragLogialActuatorProperty
            = DependencyProperty.Register(
                nameof(IsDragLogialActuator),
                typeof(bool),
                typeof(PhysicalActuatorAreaView),
                new FrameworkPropertyMetadata(PropertyChangedCallback)
                {
                   DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                });

        /// <summary>
        /// プロパティ変更時に呼ばれる
        /// </summary>
        /// <param name="d">依存プロパティを保持するオブジェクト</param>
        /// <param name="e">変更時のイベント引数</param>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // プロパティがIsDragLogialActuatorならば
            if (e.Property == IsDragLogialActuatorProperty)
            {
                // 物理アクチュエータを選択する領域のView型にキャストしてIsDropTargetを変更する
                ((PhysicalActuatorAreaView)d).ChangeIsDropTarget();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public PhysicalActuatorAreaView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// IsDropTargetを変更する処理
        /// </summary>
        /// <para>引数なし</para>
        public void ChangeIsDropTarget()
        {
            DropTarget target = DragDropManager.GetDropTarget(this);
            // If no DropTarget is attached to this control, the flag is ignored and drop handling
            // stays as it is.
            if (target != null)
            {
                // True lets the control accept drops while a logical actuator is being dragged,
                // and false turns that off.
                target.IsDropTarget = IsDragLogialActuator;
            }
        }
    }
}
