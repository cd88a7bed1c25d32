/*
 * Loads a help document in XPS format for the current UI language when the view model is built,
 * exposes it for display, and releases it when the dialog closes. The constructor picks the path
 * by the current culture's two-letter language code and opens the file read-only. Any failure is
 * logged and reported through IsXpsNotFound instead of being thrown; this includes a language with
 * no entry. Both OK and Cancel end in OnExitCommand, which clears Document and disposes the
 * package. Only OK sets Confirmed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using RselAxesSetting.Common;

namespace RselAxesSetting.ViewModels
{
    /// <summary>
    /// Actuatorグループ解説用のViewModel。
    /// </summary>
    public class ActuatorGroupExplanationViewModel : BaseViewModel, IConfirmation
    {
        // 解説用のXPSファイルパス(多言語対応)。
        private static readonly ReadOnlyDictionary<string, string> helpXpsPath =
            new ReadOnlyDictionary<string, string>(new Dictionary<string, string>()
            {
                { "ja", AppDomain.CurrentDomain.BaseDirectory + @"Document\RselAxesSetting\HelpData\Japanese\WhatsAxesGroup.xps" },
                { "en", AppDomain.CurrentDomain.BaseDirectory + @"Document\RselAxesSetting\HelpData\English\WhatsAxesGroup.xps" },
                { "zh", AppDomain.CurrentDomain.BaseDirectory + @"Document\RselAxesSetting\HelpData\Chinese\WhatsAxesGroup.xps" },
                { "de", AppDomain.CurrentDomain.BaseDirectory + @"Document\RselAxesSetting\HelpData\Deustch\WhatsAxesGroup.xps" },
        }) ;
        #region プロパティ

        private System.Windows.Documents.IDocumentPaginatorSource _document;

        // Viewのタイトル。
        public string Title { get; set; }

        // ボタンClick時に使用する汎用オブジェクト。
        public object Content { get; set; }

        // ボタンがClickされたかどうか。
        public bool Confirmed { get; set; }

        /// <summary>
        /// Set only by the constructor, when the path lookup, the file open or the sequence read
        /// throws. Document then stays null.
        /// </summary>
        public bool IsXpsNotFound { get; set; }

        public XpsDocument XpsDocument { get; }

        public System.Windows.Documents.IDocumentPaginatorSource Document
        {
            get { return this._document; }
            private set
            {
                this.SetProperty(ref this._document, value);
            }
        }

        #endregion // プロパティ

        #region コマンド

        public ICommand OKCommand
        {
            // Each read of the property builds a new command object, and that command can always
            // execute. CancelCommand works the same way.
            get { return new DelegateCommand(this.OKCmd, () => true); }
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(this.CacelCmd, () => true); }
        }

        #endregion // コマンド

        public ActuatorGroupExplanationViewModel() : base()
        {
            try
            {
                // The indexer throws KeyNotFoundException for any language other than ja, en, zh
                // or de. The catch below turns that into the not-found flag.
                string xpsPath = helpXpsPath[CultureInfo.CurrentCulture.TwoLetterISOLanguageName];
                this.XpsDocument = new XpsDocument(xpsPath, FileAccess.Read);
                // The package is kept in XpsDocument so that OnExitCommand can dispose it after
                // the view stops using the sequence.
                this.Document = this.XpsDocument.GetFixedDocumentSequence();
            }
            catch(Exception ex)
            {
                this.IsXpsNotFound = true;
                this._log.Error($"Xps file not found or read failed. {ex.Message}");
            }
        }

        protected virtual void OKCmd()
        {
            this.Confirmed = true;
            this.OnExitCommand();
        }

        protected virtual void CacelCmd()
        {
            this.OnExitCommand();
        }

        protected override void OnExitCommand()
        {
            // Document is cleared before the package is disposed, so the bound view drops the
            // sequence first. If construction failed before the package opened, XpsDocument is
            // null and the conditional call skips the dispose.
            this.Document = null;
            (this.XpsDocument as IDisposable)?.Dispose();
            base.OnExitCommand();
        }
    }
}
