/*
 * Holds an ordered list of property formats that a derived class fills in, plus the step data and
 * variable-use lists the derived class builds from them. The constructor first stores the
 * controller type, then calls the derived GeneratePropertyData, then records each format's
 * identifier in the same order. As a result, an identifier's position in m_identifierIndexer is
 * also its position in m_propertyDataFormat and in every collection GetPropertyData returns.
 * Values move in and out as PropertyData collections: GetPropertyData takes a snapshot, and
 * SetPropertyData applies entries by identifier once each format accepts them. Derived classes
 * override PropertyToProgram, GenerateStateUseOutPortVariable and CheckError, whose defaults
 * succeed and report no errors.
 */
namespace Fenrorex.Sel.Property
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using SelFunctionBlock;

    /// <summary>
    /// プロパティデータ管理を行う抽象基底クラスです
    /// </summary>
    public abstract class BasePropertyDataManagement
    {
        #region フィールド

        // 使用しているコントローラ種別
        protected byte m_typeController;

        // 入力完了しているか？
        protected bool m_isCompletedSetting;

        // 使用していない出力ポート変数（汎用関数の戻り値を処理する場合使用）
        protected List<int> m_noUseOutPort = new List<int>();

        // 使用していない変数（汎用関数の戻り値を処理する場合使用）
        protected List<int> m_noUseVariable = new List<int>();

        // 使用していない変数に対しての変数コメント
        protected Dictionary<int, string> m_commentUseVariable = new Dictionary<int, string>();

        // プロパティデータフォーマットのリスト
        protected List<PropertyDataFormat> m_propertyDataFormat = new List<PropertyDataFormat>();

        // 識別子がプロパティデータフォーマットのリストのどの位置に格納しているか？
        protected ReadOnlyCollection<string> m_identifierIndexer;

        // ステップデータのコレクション
        protected List<StepData> m_stepData = new List<StepData>();

        // ブレークポイントを有効にできるか
        protected bool m_isEnabledBreakPoint = true;

        #endregion

        #region プロパティ

        /// <summary>
        /// Auto-property read and written through BasePropertyItem.Comment; nothing in this class
        /// assigns it, so it stays null until a caller sets it.
        /// </summary>
        public string m_comment
        {
            get;
            set;
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 規定のコンストラクタ
        /// </summary>
        private BasePropertyDataManagement()
        {
            // Runs the same two setup steps as the public constructor but leaves m_typeController
            // at its default of 0; being private, it cannot be called from a derived class's
            // constructor outside this type.
            GeneratePropertyData();
            GenrateIdentifierIndexer();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="typeController">コントローラ種別</param>
        public BasePropertyDataManagement(byte typeController)
        {
            m_typeController = typeController;
            // m_typeController is assigned before this call, so an override may read it; the
            // override runs before the derived constructor's body, so it must not depend on
            // anything that body sets.
            GeneratePropertyData();
            // Must follow GeneratePropertyData: the indexer is a one-time snapshot of the
            // identifiers present now, so a format added afterwards would not be found by
            // m_identifierIndexer.IndexOf and lookups would return -1.
            GenrateIdentifierIndexer();
        }

        #endregion

        #region プロパティデータ生成メソッド

        /// <summary>
        /// プロパティデータを生成します
        /// </summary>
        protected abstract void GeneratePropertyData();

        #endregion
        
        #region 親クラスからの派生メソッド

        /// <summary>
        /// ダイアログから設定されたプロパティからプログラムに変換します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        internal virtual bool PropertyToProgram()
        {
            // Default conversion leaves m_stepData empty and reports success.
            return true;
        }

        /// <summary>
        /// 変数の使用状況を設定します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        internal virtual bool GenerateStateUseOutPortVariable()
        {
            // Default leaves the unused-port, unused-variable and comment collections empty and
            // reports success.
            return true;
        }

        /// <summary>
        /// 入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラーメッセージ</returns>
        internal virtual Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // An empty dictionary means no errors; the WTIN override keys each error by the
            // property's position in the list.
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// 入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <param name="identifier">識別子</param>
        /// <returns>エラーメッセージ</returns>
        internal virtual string CheckError(Collection<PropertyData> propertyData, string identifier)
        {
            // An empty string is the no-error value for any identifier.
            return string.Empty;
        }

        #endregion

        #region プロパティデータ取得メソッド

        /// <summary>
        /// プロパティデータを取得します
        /// </summary>
        /// <returns>プロパティデータ</returns>
        internal Collection<PropertyData> GetPropertyData()
        {
            // A fresh collection is built on each call, one entry per format in format order, so
            // positions match m_identifierIndexer.
            Collection<PropertyData> propertyData = new Collection<PropertyData>();
            foreach (PropertyDataFormat tmpPropertyDataFormat in m_propertyDataFormat)
            {
                propertyData.Add(tmpPropertyDataFormat.GetPropertyData());
            }

            return propertyData;
        }

        /// <summary>
        /// プロパティデータを設定します
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        internal void SetPropertyData(Collection<PropertyData> propertyData)
        {
            try
            {
                // A null argument throws ArgumentNullException; an empty collection changes
                // nothing.
                if (propertyData == null)
                {
                    throw new ArgumentNullException();
                }

                // Identifiers are read from the current formats rather than m_identifierIndexer,
                // in the same order; IndexOf returns the first match, so with two equal
                // identifiers only the first format would ever be updated.
                List<string> identifierIndexer = m_propertyDataFormat.Select(x => x.PropertyIdentifier).ToList();
                foreach (PropertyData tmpPropertyData in propertyData)
                {
                    int arrayIndex = identifierIndexer.IndexOf(tmpPropertyData.PropertyIdentifier);
                    // Entries whose identifier matches no format are skipped without error.
                    if (arrayIndex >= 0)
                    {
                        // Each entry is stored as soon as it passes, so when a later entry fails,
                        // the ArgumentOutOfRangeException leaves earlier entries already applied;
                        // if an identifier appears twice, the later entry overwrites the earlier.
                        if (!m_propertyDataFormat[arrayIndex].CheckPropertyData(tmpPropertyData))
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                        m_propertyDataFormat[arrayIndex].SetPropertyData(tmpPropertyData);
                    }
                }
                
            }
            catch
            {
                // Rethrows the original exception unchanged, keeping its stack trace.
                throw;
            }
        }

        /// <summary>
        /// プロパティデータフォーマットのリストを取得します
        /// </summary>
        /// <returns>プロパティデータフォーマットのリスト</returns>
        internal Collection<PropertyDataFormat> GetPropertyDataList()
        {
            Collection<PropertyDataFormat> dataList = new Collection<PropertyDataFormat>();

            foreach (PropertyDataFormat tmpPropertyDataFormat in m_propertyDataFormat)
            {
                // Each element is a new PropertyDataFormat built from the held one, so adding or
                // removing entries in the returned collection leaves m_propertyDataFormat
                // unchanged.
                dataList.Add(new PropertyDataFormat(tmpPropertyDataFormat));
            }

            return dataList;
        }

        /// <summary>
        /// 入力チェックを行うデータ情報を準備します
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <param name="identifier">識別子</param>
        /// <param name="propertyIndex">プロパティのインデックス値</param>
        /// <returns>プロパティデータ</returns>
        protected internal Collection<PropertyData> PreparateValidationData(Collection<PropertyData> propertyData, string identifier, out int propertyIndex)
        {
            // 指定された識別子のインデックスを取得
            propertyIndex = m_identifierIndexer.IndexOf(identifier);
            // An identifier missing from the indexer throws ArgumentOutOfRangeException; otherwise
            // propertyIndex is the shared position, for example 1 for the second format added.
            if (propertyIndex < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            Collection<PropertyData> data;

            // 判定対象のプロパティデータを作成
            // プロパティデータが設定されていない場合は、保持しているデータで入力チェックを行います
            if (propertyData != null)
            {
                // A supplied collection is returned as is, not copied, so the check sees the
                // caller's values rather than the held ones.
                data = propertyData;
            }
            else
            {
                // With null input, a snapshot of the held values is built in format order, as
                // GetPropertyData does.
                data = new Collection<PropertyData>();
                foreach (PropertyDataFormat tmpPropertyDataFormat in m_propertyDataFormat)
                {
                    data.Add(tmpPropertyDataFormat.GetPropertyData());
                }               
            }
            return data;
        }

        /// <summary>
        /// 識別子のリストを生成します
        /// </summary>
        protected void GenrateIdentifierIndexer()
        {
            Collection<string> identifierIndexer = new Collection<string>();

            foreach(PropertyDataFormat tmpPropertyDataFormat in m_propertyDataFormat)
            {
                identifierIndexer.Add(tmpPropertyDataFormat.PropertyIdentifier);
            }

            // Wrapped read-only so the positions cannot be changed through the collection; they
            // change only if this method is called again.
            m_identifierIndexer = new ReadOnlyCollection<string>(identifierIndexer);
        }

        #endregion

        #region プロパティ定義

        /// <summary>
        /// ステップデータのリストを設定   
        /// </summary>
        internal Collection<StepData> StepDataList
        {
            // m_stepData is copied into a new list before being wrapped, so callers can add or
            // remove steps without touching the held list.
            get { return new Collection<StepData>((List<StepData>)(new List<StepData>(m_stepData))); }
        }

        /// <summary>
        /// 使用していない出力ポート変数のリストを設定   
        /// </summary>
        internal Collection<int> NoUseOutPort
        {
            // Same copy-then-wrap pattern as StepDataList.
            get { return new Collection<int>((List<int>)(new List<int>(m_noUseOutPort))); }
        }

        /// <summary>
        /// 使用していない変数のリストを設定   
        /// </summary>
        internal Collection<int> NoUseVariable
        {
            get { return new Collection<int>((List<int>)(new List<int>(m_noUseVariable))); }
        }

        /// <summary>
        /// 使用していない変数に対しての変数コメントのリストを設定   
        /// </summary>
        internal IDictionary<int, string> NoUseVariableComment
        {
            // A new dictionary with the same entries is returned, so edits by callers do not reach
            // m_commentUseVariable.
            get { return new Dictionary<int, string>((Dictionary<int, string>)m_commentUseVariable); }
        }
      
        /// <summary>
        /// コントローラ種別   
        /// </summary>
        internal byte TypeController
        {
            get { return m_typeController; }
        }

        /// <summary>
        /// 入力完了しているか？  
        /// </summary>
        internal bool IsConpletedSetting
        {
            get { return m_isCompletedSetting; }
            // BasePropertyItem.DisplayDialog sets this after an OK;
            // WTINPropertyDataManagement.PropertyToProgram returns false without building steps
            // until it is true.
            set { m_isCompletedSetting = value; }
        }

        /// <summary>
        ///　ブレークポイントを有効にできるか
        /// </summary>
        internal bool IsEnabledBreakPoint
        {
            // Stays true unless a derived class assigns m_isEnabledBreakPoint; the WTIN class does
            // not.
            get { return m_isEnabledBreakPoint; }
        }
        #endregion
    }
}
