/*
 * Wraps one BasePropertyDataManagement together with a DataManagement and an item name, and
 * forwards nearly every call to the wrapped manager so callers deal with a single item.
 * DisplayDialog is the editing path: it hands the current values, the controller type and the
 * DataManagement to DisplayPropertyDialog.DisplayDialog. On OK it writes the returned values back
 * and marks the setting complete. That flag must be set, by the dialog or through
 * IsConpletedSetting, before PropertyToProgram can build steps in the WTIN manager; StepDataList
 * then returns them. The list properties pass on the copies the wrapped manager makes.
 */
namespace Fenrorex.Sel.Property
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Fenrorex.Common.SelFunctionBlock;
    using StepData = Fenrorex.Sel.SelFunctionBlock.StepData;

    /// <summary>
    /// プロパティデータを操作するためのクラスです
    /// </summary>
    public class BasePropertyItem
    {
        #region フィールド

        // プロパティデータ管理クラスのインスタンス
        protected BasePropertyDataManagement m_propertyDataManagement;

        // DataManagementのインスタンス
        protected DataManagement m_dataManagement = new DataManagement();

        // 対象の項目名
        protected string m_itemName = string.Empty;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataManagement">DataManagementのインスタンス</param>
        /// <param name="propertyDataManagement">プロパティデータ管理クラスのインスタンス</param>
        /// <param name="itemName">項目名</param>
        public BasePropertyItem(DataManagement dataManagement, BasePropertyDataManagement propertyDataManagement, string itemName)
        {
            try
            {
                // Both managers are required and throw ArgumentNullException when null; itemName
                // is stored without a check and may be null or empty.
                if (dataManagement == null)
                {
                    throw new ArgumentNullException();
                }

                if (propertyDataManagement == null)
                {
                    throw new ArgumentNullException();
                }
                
                m_propertyDataManagement = propertyDataManagement;
                // Replaces the DataManagement created by the field initializer, so the instance
                // passed in is the one the dialog receives.
                m_dataManagement = dataManagement;
                m_itemName = itemName;
            }
            catch
            {
                throw;
            }
        }

        #endregion
        
        #region プロパティデータ管理クラスへのアクセスメソッド

        /// <summary>
        /// ダイアログから設定されたプロパティからプログラムに変換します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        public bool PropertyToProgram()
        {
            // The result depends on the wrapped type: the base returns true, while the WTIN
            // version returns false until IsConpletedSetting is true.
            return m_propertyDataManagement.PropertyToProgram();
        }

        /// <summary>
        /// 変数の使用状況を設定します
        /// </summary>
        /// <returns>true: 成功、false: 失敗</returns>
        public bool GenerateStateUseOutPortVariable()
        {
            return m_propertyDataManagement.GenerateStateUseOutPortVariable();
        }
        #endregion

        #region プロパティデータ編集メソッド

        /// <summary>
        /// プロパティ設定用のダイアログを表示します
        /// </summary>
        /// <returns> true:OK押下、false:cancel押下</returns>
        public bool DisplayDialog()
        {
            bool isDialogOk = false;
            Collection<PropertyData> propertyData = new Collection<PropertyData>();

            // ダイアログを表示するごとにデータベースからデータを読み込んで設定
            propertyData = DisplayPropertyDialog.DisplayDialog(m_itemName, m_propertyDataManagement.GetPropertyData(), m_propertyDataManagement.TypeController, m_dataManagement);
            // A null result is treated as cancel: the held values and the completed flag stay as
            // they were, and false is returned.
            if (propertyData != null)
            {
                // This can throw ArgumentOutOfRangeException for a value its format rejects; the
                // flag below is then not set and the exception leaves this method.
                m_propertyDataManagement.SetPropertyData(propertyData);
                // Setting the flag here is what lets the WTIN PropertyToProgram build steps
                // afterwards.
                m_propertyDataManagement.IsConpletedSetting = true;
                isDialogOk = true;
            }

            return isDialogOk;
        }

        /// <summary>
        /// 入力チェックを行います
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        /// <returns>エラー結果</returns>
        public Dictionary<int, string> CheckError(Collection<PropertyData> propertyData)
        {
            // The WTIN override throws on null, wrongly sized or reordered input rather than
            // reporting those cases in the dictionary.
            return m_propertyDataManagement.CheckError(propertyData);
        }
        #endregion
        
        #region ユーティリティメソッド

        /// <summary>
        /// プロパティデータを取得します
        /// </summary>
        /// <returns>プロパティデータ</returns>
        public Collection<PropertyData> GetPropertyData()
        {
            // Each call returns a new snapshot collection.
            return m_propertyDataManagement.GetPropertyData();
        }

        /// <summary>
        /// プロパティデータを設定します
        /// </summary>
        /// <param name="propertyData">プロパティデータ</param>
        public void SetPropertyData(Collection<PropertyData> propertyData)
        {
            try
            {
                // Null input and rejected values throw from the wrapped SetPropertyData, and
                // entries before a rejected one may already be applied.
                m_propertyDataManagement.SetPropertyData(propertyData);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// プロパティデータフォーマットのリストを取得します
        /// </summary>
        /// <returns>プロパティデータフォーマットのリスト</returns>
        public Collection<PropertyDataFormat> GetPropertyDataList()
        {
            // Returns newly built format objects in a new collection, so adding or removing
            // entries leaves the held list unchanged.
            return m_propertyDataManagement.GetPropertyDataList();
        }

        #endregion

        #region プロパティ定義

        /// <summary>
        ///  DataManagementオブジェクト   
        /// </summary>
        public DataManagement DataManagementObject
        {
            get { return m_dataManagement; }
            // Replacing this object changes which DataManagement later DisplayDialog calls pass
            // on; the wrapped property manager is not affected.
            set { m_dataManagement = value; }
        }

        /// <summary>
        /// ステップデータのリストを設定   
        /// </summary>
        public Collection<StepData> StepDataList
        {
            // Each read produces a new copy; read it after PropertyToProgram to see the generated
            // steps.
            get { return m_propertyDataManagement.StepDataList; }            
        }

        /// <summary>
        /// 使用していない出力ポート変数のリストを設定   
        /// </summary>
        public Collection<int> NoUseOutPort
        {
            get { return m_propertyDataManagement.NoUseOutPort; }
        }

        /// <summary>
        /// 使用していない変数のリストを設定   
        /// </summary>
        public Collection<int> NoUseVariable
        {
            get { return m_propertyDataManagement.NoUseVariable; }
        }

        /// <summary>
        /// 使用していない変数に対しての変数コメントのリストを設定   
        /// </summary>
        public IDictionary<int, string> NoUseVariableComment
        {
            get { return m_propertyDataManagement.NoUseVariableComment; }
        }

        /// <summary>
        /// コントローラ種別   
        /// </summary>
        public byte TypeController
        {
            get { return m_propertyDataManagement.TypeController; }
        }

        /// <summary>
        /// 入力完了しているか？  
        /// </summary>
        public bool IsConpletedSetting
        {
            get { return m_propertyDataManagement.IsConpletedSetting; }
            // Setting this to true lets the WTIN conversion run on the held values without showing
            // the dialog.
            set { m_propertyDataManagement.IsConpletedSetting = value; }
        }

        /// <summary>
        /// ブレークポイントが設定できるか  
        /// </summary>
        public bool IsEnabledBreakPoint
        {
            get { return m_propertyDataManagement.IsEnabledBreakPoint; }            
        }

        /// <summary>
        /// コメント取得
        /// </summary>
        public string Comment
        {
            // Reads and writes the wrapped manager's m_comment property directly.
            get { return m_propertyDataManagement.m_comment; }
            set { m_propertyDataManagement.m_comment = value; }
        }

        #endregion
    }
}
