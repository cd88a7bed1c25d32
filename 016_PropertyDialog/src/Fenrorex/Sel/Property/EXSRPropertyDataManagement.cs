/*
 * Manages the single EXSR setting, a subroutine number bounded from 1 to 16. It turns the number
 * into a title step followed by an EXSR step whose operand is that number. CheckError first
 * verifies that incoming data mirrors the defined entry list, then range-checks the number through
 * CheckNoSubRoutine. GenerateSupplementData must run before GetSupplementData, which reads the
 * list it builds. Output ports and variables are left to the base class.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Fenrorex.Sel.SelFunctionBlock;
using Fenrorex.Sel.Property.Properties;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// EXSRプロパティデータ管理クラス
    /// </summary>
    /// <remarks>
    /// EXSRプロパティデータ管理クラス。
    /// EXSR処理の設定に関する情報を管理する。
    /// </remarks>
    public sealed class EXSRPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// 補足データ
        /// </summary>
        private List<string> m_supplementData = new List<string>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// コンストラクタ。
        /// プロパティデータを生成する。
        /// </remarks>
        /// <param name="typeController">コントローラタイプ</param>
        public EXSRPropertyDataManagement(byte typeController) : base(typeController) { }

        /// <summary>
        /// プロパティダイアログからプログラムへの変換
        /// </summary>
        /// <remarks>
        /// プロパティダイアログからプログラムへの変換。
        /// プロパティダイアログでの設定をプログラムコードに埋め込む文字列に整形する。
        /// </remarks>
        /// <returns>プログラムコードに埋め込む文字列</returns>
        internal override bool PropertyToProgram()
        {
            // Stays false, and m_stepData is left untouched, while IsConpletedSetting is false.
            bool convertFlag = false;
            if (IsConpletedSetting)
            {
                int noSubRoutineIndex = m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier);

                m_stepData = new List<StepData>();
                // The title goes in first at position 0, so the EXSR step added next sits at
                // position 1.
                m_stepData.Insert(0, new StepData(Resources.EXSRTitle));

                // The subroutine number is passed as text right after the EXSR command, and a null
                // number becomes an empty string.
                m_stepData.Add(new StepData("", "", "", "EXSR", Convert.ToString(m_propertyDataFormat[noSubRoutineIndex].PropertyValue), "", "", ""));
                convertFlag = true;
            }

            return convertFlag;
        }

        /// <summary>
        /// 使用状態/インポート変数取得
        /// </summary>
        /// <remarks>
        /// 使用状態/インポート変数取得。
        /// プロパティダイアログでの設定をもとに、使用状態/インポート変数を生成する。
        /// </remarks>
        /// <returns>使用状態/インポート変数（使用不可）</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // Output port and variable generation is left entirely to the base class.
            return base.GenerateStateUseOutPortVariable();
        }

        /// <summary>
        /// 補足データの生成
        /// </summary>
        /// <remarks>
        /// 補足データの生成。
        /// パラメータ設定でのユーザ入力内容を格納する。
        /// </remarks>
        internal void GenerateSupplementData()
        {
            // Each call replaces the list, so afterwards it holds exactly one entry: the resource
            // prefix followed by the current subroutine number. A null number adds nothing after
            // the prefix.
            m_supplementData = new List<string>();
            m_supplementData.Add(Resources.SupplementData_SubRoutine + m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier)].PropertyValue);
        }

        /// <summary>
        /// 補足データ取得
        /// </summary>
        /// <remarks>
        /// 補足データ取得。
        /// 補足データ格納リストのインデックスを指定して補足データを取得する。
        /// </remarks>
        /// <param name="index">補足データのインデックス</param>
        /// <returns>リスト上での指定インデックスの補足データ</returns>
        internal string GetSupplementData(int index)
        {
            string supplementString = "";
            try
            {
                // Only index 0 is valid after GenerateSupplementData has run. Any other index, or
                // any call before it, makes the list indexer throw ArgumentOutOfRangeException,
                // which is passed on unchanged.
                supplementString = m_supplementData[index];
            }
            catch
            {
                throw;
            }
            return supplementString;
        }

        /// <summary>
        /// プロパティダイアログからデータエラーチェック
        /// </summary>
        /// <remarks>
        /// プロパティダイアログからデータエラーチェック。
        /// プロパティダイアログでの設定に関するエラーチェックを行う。
        /// </remarks>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果事象リスト</returns>
        internal override Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // Holds at most one message, keyed by the position of the subroutine entry.
            Dictionary<int, string> diagnosises = new Dictionary<int, string>();
            try
            {
                // 引数の正当性チェック
                if (propertyData == null)
                {
                    // Null is refused here even though CheckNoSubRoutine accepts it, so that
                    // fallback serves only direct callers.
                    throw new ArgumentNullException();
                }
                // Count and per-position identifiers must match the defined entries, because
                // CheckNoSubRoutine reads the number at the same position in both lists.
                if (propertyData.Count != m_propertyDataFormat.Count)
                {
                    throw new ArgumentException();
                }
                for (int propertyIndex = 0; propertyIndex < propertyData.Count; propertyIndex++)
                {
                    if (propertyData[propertyIndex].PropertyIdentifier != m_propertyDataFormat[propertyIndex].PropertyIdentifier)
                    {
                        throw new ArgumentException();
                    }
                }

                string diagnosis = string.Empty;

                // An empty result means the number is either empty or within bounds.
                diagnosis = CheckNoSubRoutine(propertyData);
                if (diagnosis.Equals(string.Empty) == false)
                {
                    diagnosises.Add(m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier), diagnosis);
                    diagnosis = string.Empty;
                }
            }
            catch
            {
                // Exceptions pass to the caller as thrown.
                throw;
            }

            return diagnosises;
        }

        /// <summary>
        /// サブルーチンチェック
        /// </summary>
        /// <remarks>
        /// サブルーチンチェック。
        /// プロパティダイアログでの設定について、サブルーチンのチェックを行う。
        /// </remarks>
        /// <param name="propertyData">プロパティデータリスト</param>
        /// <returns>エラーチェック結果事象</returns>
        internal string CheckNoSubRoutine(Collection<PropertyData> propertyData)
        {
            // 引数事前処理
            Collection<PropertyData> checkData;

            string diagnosis = string.Empty;

            // When no list is given, the stored settings are checked instead, converted entry by
            // entry through GetPropertyData.
            if (propertyData != null)
            {
                checkData = propertyData;
            }
            else
            {
                checkData = new Collection<PropertyData>();
                foreach (PropertyDataFormat dataFormat in m_propertyDataFormat)
                {
                    checkData.Add(dataFormat.GetPropertyData());
                }
            }

            int index = m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier);

            // An empty number gives no message. Otherwise it must lie within the stored bounds of
            // 1 to 16, so 17 yields the error text, a new line and 1-16. A non-numeric string
            // makes Convert.ToInt32 throw FormatException.
            if (string.IsNullOrEmpty(Convert.ToString(checkData[index].PropertyValue)).Equals(false))
            {
                if (Convert.ToInt32(checkData[index].PropertyValue) < Convert.ToInt32(m_propertyDataFormat[index].PropertyMinValue)
                    || Convert.ToInt32(checkData[index].PropertyValue) > Convert.ToInt32(m_propertyDataFormat[index].PropertyMaxValue))
                {
                    diagnosis = Resources.ErrorString001 + "\r\n" + m_propertyDataFormat[index].PropertyMinValue + "-" + m_propertyDataFormat[index].PropertyMaxValue;
                }
            }
            return diagnosis;
        }

        /// <summary>
        /// プロパティデータの生成
        /// </summary>
        /// <remarks>
        /// プロパティデータの生成。
        /// プロパティダイアログで取得する項目のプロパティデータを生成する。
        /// </remarks>
        protected override void GeneratePropertyData()
        {
            // This is the only entry, so it sits at position 0. Its value starts as null and reads
            // as empty until set.
            m_propertyDataFormat.Add(new PropertyDataFormat(
                                             Resources.NoSubRoutineIdentifier,             // プロパティ識別子
                                             null,                                         // プロパティ値
                                             Resources.NoSubRoutineName,                   // プロパティ名
                                             16,                                           // プロパティ値最大値
                                             1,                                            // プロパティ値最小値
                                             0,                                            // 偏差値
                                             null,                                         // リスト
                                             PropertyDataFormat.EditType.Num,              // 編集ボックスのタイプ
                                             true,                                         // 有効フラグ
                                             null,                                         // 追加テキスト
                                             PropertyDataFormat.LinkOpeType.Equal,         // 関係演算子
                                             null,                                         // 必要条件値
                                             true,                                         // 保存フラグ
                                             Resources.NoSubRoutineExplanation));      // プロパティ説明書き
        }

        /// <summary>
        /// :使用サブルーチン番号のプロパティアクセサ
        /// </summary>
        /// <remarks>
        /// :使用サブルーチン番号のプロパティアクセサ。
        /// :使用サブルーチン番号を取得/設定する。
        /// </remarks>
        internal string NoSubRoutine
        {
            get
            {
                // Returns the subroutine number as text, and a null value reads as an empty
                // string.
                return Convert.ToString(m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier)].PropertyValue);
            }
            set
            {
                // Stores the string without validation. CheckError checks it, and
                // PropertyToProgram writes it out as given.
                m_propertyDataFormat[m_identifierIndexer.IndexOf(Resources.NoSubRoutineIdentifier)].PropertyValue = value;
            }
        }
    }
}
