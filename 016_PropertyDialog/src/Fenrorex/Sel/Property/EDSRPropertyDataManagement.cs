using Fenrorex.Sel.SelFunctionBlock;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Sel.Property
{
    /// <summary>
    /// EDSRプロパティデータ管理クラス
    /// </summary>
    /// <remarks>
    /// EDSRプロパティデータ管理クラス。
    /// EDSR処理の設定に関する情報を管理する。
    /// </remarks>
    public sealed class EDSRPropertyDataManagement : BasePropertyDataManagement
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// コンストラクタ。
        /// プロパティデータを生成する。
        /// </remarks>
        public EDSRPropertyDataManagement(byte typeController) : base(typeController)
        {
            // EDSR has no properties to fill in, so the setting is marked complete as soon as the
            // object is built.
            m_isCompletedSetting = true;
        }

        /// <summary>
        /// プロパティダイアログからプログラムへの変換
        /// </summary>
        /// <remarks>
        /// プロパティダイアログからプログラムへの変換。
        /// プロパティダイアログでの設定をプログラムコードに埋め込む文字列に整形する。
        /// EDSR処理はプロパティが存在しないため、固定の文字列を使用する。
        /// </remarks>
        /// <returns>プログラムコードに埋め込む文字列</returns>
        internal override bool PropertyToProgram()
        {
            // There is no completed-setting check and no title step here. Each call replaces the
            // list with a single EDSR step whose operands are all empty, and the result is always
            // true.
            m_stepData = new List<StepData>();
            m_stepData.Add(new StepData("", "", "", "EDSR", "", "", "", ""));

            return true;
        }
        /// <summary>
        /// 使用状態/インポート変数取得
        /// </summary>
        /// <remarks>
        /// 使用状態/インポート変数取得。
        /// プロパティダイアログでの設定をもとに、使用状態/インポート変数を生成する。
        /// EDSR処理はプロパティが存在しないため、処理を行わない。
        /// </remarks>
        /// <returns>使用状態/インポート変数（使用不可）</returns>
        internal override bool GenerateStateUseOutPortVariable()
        {
            // There is nothing EDSR-specific to add, so the base result is returned unchanged.
            return base.GenerateStateUseOutPortVariable();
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
            return base.CheckError(propertyData);
        }

        /// <summary>
        /// プロパティデータの生成
        /// </summary>
        /// <remarks>
        /// プロパティデータの生成。
        /// プロパティダイアログで取得する項目のプロパティデータを生成する。
        /// EDSR処理はプロパティが存在しないため、処理を行わない。
        /// </remarks>
        protected override void GeneratePropertyData()
        {

        }
    }      
}
