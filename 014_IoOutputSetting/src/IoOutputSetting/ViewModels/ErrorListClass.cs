/*
 * Collects the results of a settings check as entries, each holding a function, an error status
 * and a line index, and answers queries about them. Add appends entries. Clear drops all of them,
 * and ClearMonitorData drops only the MonitorData ones. The index-based getters return fixed
 * defaults instead of throwing. GetListIndex walks the entries as a wrapping cursor, and the count
 * and check methods sort entries by status into errors and warnings.
 */
namespace IoOutputSetting.ViewModels
{
    using System.Collections.Generic;
    using Common.Enum;
    using Models;

    /// <summary>
    /// エラーリスト管理
    /// </summary>
    public class ErrorListClass : BindableBase
    {
        /// <summary>
        /// 設定チェックモデル
        /// </summary>
        private MainModelClass MainModel { get; set; }

        /// <summary>
        /// リスト位置
        /// </summary>
        private int ListIndex { get; set; }

        /// <summary>
        /// エラー情報データ
        /// </summary>
        private List<ErrorListItemsClass> Data { get; } = new List<ErrorListItemsClass>();

        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">設定チェックモデル</param>
        public ErrorListClass(MainModelClass model)
        {
            this.MainModel = model;
        }

        /// <summary>
        /// 追加処理
        /// </summary>
        public void Add(FunctionIndex functionIndex, SettingErrorStatus status, int lineIndex)
        {
            // Each call appends a new entry with no duplicate check, so the same function, status
            // and line can be recorded more than once.
            var item = new ErrorListItemsClass
            {
                Function = functionIndex,
                Status = status,
                LineIndex = lineIndex
            };
            this.Data.Add(item);
        }

        /// <summary>
        /// クリア処理
        /// </summary>
        public void Clear()
        {
            this.Data.Clear();
            // The cursor is reset together with the list, so GetListIndex starts again from the
            // first entry after the list is refilled.
            this.ListIndex = 0;
        }

        /// <summary>
        /// 監視データクリア処理
        /// </summary>
        public void ClearMonitorData()
        {
            // Walks from the end so that RemoveAt only shifts entries already visited. Walking
            // forward would skip the entry that follows each removed one.
            for (int i = this.Data.Count - 1; i >= 0; i--)
            {
                if (this.Data[i].Function == FunctionIndex.MonitorData)
                {
                    this.Data.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// ファンクションインデックス取得
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>ファンクションインデックス</returns>
        public FunctionIndex GetFunctionIndex(int index)
        {
            // An empty list, a negative index or an index of Count or more returns MonitorData
            // instead of throwing. The caller cannot tell this fallback from a real MonitorData
            // entry.
            if ((this.Data.Count == 0)
                || (index < 0)
                || (index >= this.Data.Count))
            {
                return FunctionIndex.MonitorData;
            }

            return this.Data[index].Function;
        }

        /// <summary>
        /// エラーステータス取得
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>エラーステータス</returns>
        public SettingErrorStatus GetErrorStatus(int index)
        {
            if ((this.Data.Count == 0)
                || (index < 0)
                || (index >= this.Data.Count))
            {
                // Out-of-range or empty lookups report NoError, the same value as an entry with no
                // error.
                return SettingErrorStatus.NoError;
            }

            return this.Data[index].Status;
        }

        /// <summary>
        /// 行インデックス取得
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>行インデックス</returns>
        public int GetLineIndex(int index)
        {
            if ((this.Data.Count == 0)
                || (index < 0)
                || (index >= this.Data.Count))
            {
                return 0;
            }

            return this.Data[index].LineIndex;
        }

        /// <summary>
        /// リスト番号取得処理
        /// </summary>
        public int GetListIndex()
        {
            // Returns the current position and advances it, wrapping to 0 at Count. With 3
            // entries, successive calls return 0, 1, 2, 0. If removals leave the cursor at or
            // beyond the end, the call returns 0 and resets the cursor to 0. An empty list also
            // gives 0.
            int index = this.ListIndex;

            if (this.ListIndex >= this.Data.Count)
            {
                index = 0;
            }

            this.ListIndex++;

            if (this.ListIndex >= this.Data.Count)
            {
                this.ListIndex = 0;
            }

            return index;
        }

        /// <summary>
        /// エラー件数取得
        /// </summary>
        /// <returns>エラー件数</returns>
        public int GetErrorTotalCount()
        {
            // Counts every entry, warnings included. GetErrorCount counts only the entries treated
            // as errors.
            return this.Data.Count;
        }

        /// <summary>
        /// エラー件数取得
        /// </summary>
        /// <returns>エラー件数</returns>
        public int GetErrorCount()
        {
            int count = 0;

            for (int i = 0; i < this.Data.Count; i++)
            {
                // NoError, SameSetting and NonFieldBus skip the increment through continue. The
                // listed error statuses, and any status not named here, fall through break to
                // count++. For example, entries NoError, SameSetting and OutOfRange give 1.
                switch (this.Data[i].Status)
                {
                    case SettingErrorStatus.NoError:
                    case SettingErrorStatus.SameSetting:
                    case SettingErrorStatus.NonFieldBus:
                        continue;
                    case SettingErrorStatus.NotSetItems:
                    case SettingErrorStatus.DuplicateSetting:
                    case SettingErrorStatus.OutOfRange:
                    case SettingErrorStatus.DoNotUse:
                    case SettingErrorStatus.InvalidParameter:
                    case SettingErrorStatus.InvalidProgramNumberSetting:
                        break;
                    default:
                        break;
                }

                count++;
            }

            return count;
        }

        /// <summary>
        /// 機能名重複エラーのチェック
        /// </summary>
        /// <returns>機能名重複エラーがある場合はtrue、ない場合はfalseを返す</returns>
        public bool CheckSameSettingWarning()
        {
            // ループでエラーリスト全てを走査する
            for (int i = 0; i < this.Data.Count; i++)
            {
                var status = this.Data[i].Status;
                // Stops at the first SameSetting entry. The result is the same whether there is
                // one such entry or many.
                if (status == SettingErrorStatus.SameSetting)
                {
                    // 機能名重複エラーがあった場合はtrueを返す
                    return true;
                }
            }

            // 機能名重複エラーが1つもなかった場合はfalseを返す
            return false;
        }

        /// <summary>
        /// FieldBusエラーのチェック
        /// </summary>
        /// <returns>FieldBusエラーがある場合はtrue、ない場合はfalseを返す</returns>
        public bool CheckFieldBusWarning()
        {
            // ループでエラーリスト全てを走査する
            for (int i = 0; i < this.Data.Count; i++)
            {
                var status = this.Data[i].Status;
                // Same early-exit scan as CheckSameSettingWarning, but for NonFieldBus entries.
                if (status == SettingErrorStatus.NonFieldBus)
                {
                    // FieldBusエラーがあった場合はtrueを返す
                    return true;
                }
            }

            // FieldBusエラーが1つもなかった場合はfalseを返す
            return false;
        }

        #endregion
    }
}
