/*
 * Base for dialog view models. Through IInteractionRequestAware, the dialog host sets Notification
 * and FinishInteraction; OnExitCommand then calls FinishInteraction to close the dialog, and does
 * nothing while it is null.
 */
using System;
using log4net;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace RselAxesSetting.Common
{
    /// <summary>
    /// ダイアログ用ViewModelの基底クラス。終了コマンドでダイアログを閉じる。
    /// </summary>
    public class BaseViewModel : BindableBase, IInteractionRequestAware
    {
        protected ILog _log = Logger.GetLogger();

        public INotification Notification { get; set; }

        public Action FinishInteraction { get; set; }

        protected virtual void OnExitCommand()
        {
            FinishInteraction?.Invoke();
        }
    }
}
