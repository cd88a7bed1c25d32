/*
 * Adapts two replaceable delegates to ICommand so buttons and menus can call back into a view
 * model. CanExecute defers to CanExecuteHandler and Execute to ExecuteHandler. The event is raised
 * only when the owner calls RaiseCanExecuteChanged after the handler's answer may have changed.
 */
using System;
using System.Windows.Input;

namespace IoOutputSetting.ViewModels
{
  /// <summary>ボタンやメニュー編でコールバック処理を行なうクラス</summary>
  public class DelegateCommand : ICommand
  {
    /// <summary>実行するメソッド</summary>
    public Action<object> ExecuteHandler { get; set; }
    /// <summary>実行可能かどうか評価するメソッド</summary>
    public Func<object, bool> CanExecuteHandler { get; set; }

    /// <summary>
    /// 実行可能かどうか評価するメソッド
    /// </summary>
    /// <param name="parameter">パラメータ</param>
    /// <returns></returns>
    public bool CanExecute(object parameter)
    {
      // With no predicate assigned, the command stays enabled.
      if (this.CanExecuteHandler == null)
        return true;

      return this.CanExecuteHandler(parameter);
    }

    /// <summary>
    /// 実際に実行される処理
    /// </summary>
    /// <param name="parameter">パラメータ</param>
    public void Execute(object parameter)
    {
      // With no action assigned, invoking the command does nothing.
      if (this.ExecuteHandler == null)
        return;

      this.ExecuteHandler(parameter);
    }

    /// <summary>CanExecuteの実行状態に変更があったときに発生します</summary>
    public event EventHandler CanExecuteChanged;
    /// <summary>
    /// CanExecuteの実行状態に変更があったときに発生します
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
      // Skipped when nobody has subscribed; subscribers receive null event args.
      if (this.CanExecuteChanged == null)
        return;

      this.CanExecuteChanged(this, null);
    }
  }
}
