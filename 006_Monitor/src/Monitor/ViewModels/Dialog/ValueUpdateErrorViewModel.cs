/*
 * Holds one monitor write error row: when it was reported, the monitor kind, program number, item
 * range and error code. The constructor also fetches user-facing information for the code.
 */
namespace Monitor.ViewModels.Dialog
{
    using System;
    using EventAggregator;
    using Common;
    using SelCommon.Models;

    public class ValueUpdateErrorViewModel : BaseViewModel
    {
        // エラー通知順序
        public int Order
        {
            get;
            // Internal set lets the error dialog renumber entries after each add.
            internal set;
        }

        // モニタ種別
        public MonitorKind Kind
        {
            get;
            private set;
        }

        // プログラム番号
        public int ProgramNo
        {
            get;
            private set;
        }

        // モニタ項目最小ー最大通番
        public string Range
        {
            get;
            private set;
        }

        // 個別エラーコード
        public int Code
        {
            get;
            private set;
        }

        public string UserErrInfo
        {
            get;
            private set;
        }

        public ValueUpdateErrorViewModel(int order, MonitorKind kind, int programNo, string range, int code)
            : base()
        {
            this.Order = order;
            this.Kind = kind;
            this.ProgramNo = programNo;
            this.Range = range;
            this.Code = code;
            // Looks up the user-facing text for the code once, when the row is built.
            this.UserErrInfo = TroubleShooting.GetUserErrInformation(code);
        }
    }
}
