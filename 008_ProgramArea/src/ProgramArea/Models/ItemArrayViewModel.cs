/*
 * Wraps one open program, given as an ItemArrayInfo, for a tab. It copies the program number,
 * holds the ProgramModel and derives from them the tab header, a numeric program number and a run
 * state. It listens to the model's PropertyChanged so that an IsModified change re-raises Header,
 * which then appends the modified marker. The subscription moves when ProgModel is replaced and is
 * removed in OnDispose, so the view model stops reacting to the model after disposal.
 */
using System;
using System.ComponentModel;
using Common;
using EditArea.Models;
using static IFRegProtocol.FENROREXProtocol;
using log4net;
using Prism.Events;
using SelCommon.Constants;

namespace ProgramArea.Models
{
    public class ItemArrayViewModel : BaseViewModel
    {
        private static ILog _log = Logger.GetLogger();

        #region privateメンバ

        /// <summary>
        /// イベントアグリゲータ
        /// </summary>
        private IEventAggregator _ea;

        /// <summary>
        /// プログラム番号
        /// </summary>
        private string _progNo;

        /// <summary>
        /// EditAreaModel
        /// </summary>
        private ProgramModel _progModel;

        #endregion privateメンバ

        #region publicプロパティ

        /// <summary>
        /// プログラム番号プロパティ
        /// </summary>
        public string ProgNo
        {
            get { return _progNo; }
            private set { SetProperty(ref _progNo, value); }
        }

        /// <summary>
        /// 変更有無が埋め込まれたヘッダ
        /// </summary>
        public string Header
        {
            get
            {
                // The marker is appended only while a model is attached and reports changes; with
                // no model the plain number is shown.
                if (ProgModel != null && ProgModel.IsModified)
                {
                    return ProgNo + StaticConstants.ModifiedSymbol;
                }
                else
                {
                    return ProgNo;
                }
            }
        }

        public int ProgNum
        {
            get
            {
                // A blank number gives -1, the same value as an unparsable one, so -1 covers both
                // failure cases.
                if (string.IsNullOrWhiteSpace(ProgNo))
                {
                    return -1;
                }

                int result;
                // The number header prefix is removed and spaces are trimmed before parsing, so
                // ProgNumberHeader followed by " 12" yields 12.
                var isParse = int.TryParse(ProgNo.Replace(StaticConstants.ProgNumberHeader, string.Empty).Trim(), out result);
                if (!isParse)
                {
                    return -1;
                }
                else
                {
                    return result;
                }
            }
        }

        /// <summary>
        /// EditAreaModelプロパティ
        /// </summary>
        public ProgramModel ProgModel
        {
            get { return _progModel; }
            set
            {
                // Detach from the old model only when a different one is set, so the old model's
                // changes stop updating this Header.
                if (_progModel != null && _progModel != value)
                {
                    ProgModel.PropertyChanged -= ProgModel_PropertyChanged;
                }

                SetProperty(ref _progModel, value);

                // Subscribing after SetProperty makes the new model's IsModified changes raise
                // Header.
                _progModel.PropertyChanged += ProgModel_PropertyChanged;
            }
        }

        /// <summary>
        /// コントローラ上の実行状態
        /// </summary>
        public enum ActualExecuteMode { Stop, Run, Pause }

        /// <summary>
        /// タスク状態から見た実行状態
        /// </summary>
        public ActualExecuteMode ExecuteMode =>
            ProgModel?.TaskStatus == TaskStatusType.Run ? ActualExecuteMode.Run
            : ProgModel?.TaskStatus == TaskStatusType.Pause ? ActualExecuteMode.Pause : ActualExecuteMode.Stop;

        /// <summary>
        /// タブの付加情報（TabTag）
        /// </summary>
        public object Tag { get; set; } = new TabTag();

        /// <summary>
        /// プログラム名・タブ名（プログラム番号）
        /// </summary>
        public string ProgramName => ProgNo;
        public string TabName => ProgNo;

        #endregion publicプロパティ

        #region コンストラクタ

        internal ItemArrayViewModel(ItemArrayInfo model, IEventAggregator ea)
        {
            // With no model the constructor logs and returns, leaving ProgNo, ProgModel and the
            // aggregator null; Header then returns null, ProgNum returns -1 and ExecuteMode
            // returns Stop.
            if (model == null)
            {
                _log.Error("EditArea ItemModel is null.");
                return;
            }
            _ea = ea;
            ProgNo = model.ProgNo;
            ProgModel = model.ProgModel;
        }

        #endregion コンストラクタ

        #region publicメソッド

        /// <summary>
        /// Model内のプロパティ変更を検知する
        /// </summary>
        /// Modelを書き換える処理もすべてここで行うしかないように
        /// したいがModelの内容が参照沼の奥深くにあるせいで難しい。
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ProgModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 変更有無が変わったところはHeaderも変更
            if (e.PropertyName == "IsModified")
            {
                // Header has no backing field of its own, so its change must be raised whenever
                // the model's IsModified flips.
                RaisePropertyChanged("Header");
            }
        }

        /// <summary>
        /// このViewModelが使用しているイベントアグリゲーターをほかのインスタンスに渡したいときに呼ぶ
        /// </summary>
        /// <returns></returns>
        internal IEventAggregator GetEventAggregator()
        {
            // Returns the aggregator passed to the constructor, or null when that constructor
            // returned early on a null model.
            return _ea;
        }

        #endregion publicメソッド

        #region protectedメソッド

        protected override void OnDispose()
        {
            // Undoes the subscription made in the ProgModel setter, so the model no longer calls
            // back into this disposed instance.
            if (ProgModel != null)
            {
                ProgModel.PropertyChanged -= ProgModel_PropertyChanged;
            }
            base.OnDispose();
        }

        #endregion protectedメソッド
    }
}
