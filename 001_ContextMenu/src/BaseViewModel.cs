/*
 * Base for view models that gives each instance a logger, an exit command, a closing command and a
 * dispose guard. ExitCommand raises CloseViewRequest for the view to act on, and subclasses
 * override the protected hooks to change what closing and disposing do.
 */
using System;
using log4net;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Common
{
    /// <summary>
    /// ViewModel の基底クラス（ログ、破棄、画面を閉じる要求）
    /// </summary>
    public abstract class BaseViewModel : BindableBase, IDisposable
    {
        protected ILog _log = Logger.GetLogger();

        private bool _disposed;

        protected BaseViewModel()
        {
            ExitCommand = new DelegateCommand(OnExitCommand);
            // Both commands are built once here, and the hooks are virtual, so the delegates end
            // up calling the subclass overrides.
            ClosingCommand = new DelegateCommand(OnClosingCmd, OnCanClosingCmd);
        }

        /// <summary>画面を閉じる要求（View が受けて閉じる）</summary>
        public InteractionRequest<Notification> CloseViewRequest { get; } = new InteractionRequest<Notification>();

        /// <summary>閉じるボタンのコマンド</summary>
        public DelegateCommand ExitCommand { get; }

        /// <summary>画面が閉じられる時のコマンド（CanExecute が false なら閉じない）</summary>
        public DelegateCommand ClosingCommand { get; }

        protected virtual void OnExitCommand()
        {
            CloseViewRequest.Raise(new Notification());
        }

        protected virtual bool OnCanClosingCmd()
        {
            return true;
        }

        protected virtual void OnClosingCmd()
        {
        }

        protected virtual void OnDispose()
        {
        }

        public void Dispose()
        {
            // A second Dispose returns here, so OnDispose runs at most once per instance.
            if (_disposed) return;
            _disposed = true;
            OnDispose();
            GC.SuppressFinalize(this);
        }
    }
}
