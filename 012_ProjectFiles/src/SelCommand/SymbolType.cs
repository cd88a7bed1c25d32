namespace SelCommand
{
    /// <summary>
    /// シンボルタイプ
    /// </summary>
    public enum SymbolType
    {
        /// <summary>
        /// 整数変数
        /// </summary>
        SymbolTypeIntegerVariable = 0,
        /// <summary>
        /// 実数変数
        /// </summary>
        SymbolTypeRealVariable = 1,
        /// <summary>
        /// 整数定数
        /// </summary>
        SymbolTypeIntegerConstantValue = 2,
        /// <summary>
        /// 実数定数
        /// </summary>
        SymbolTypeRealVariableValue = 3,
        /// <summary>
        /// フラグ
        /// </summary>
        SymbolTypeFlag = 4,
        /// <summary>
        /// 入力ポート
        /// </summary>
        SymbolTypeInputPort = 5,
        /// <summary>
        /// 出力ポート
        /// </summary>
        SymbolTypeOutputPort = 6,
        /// <summary>
        /// プログラム
        /// </summary>
        SymbolTypeProgram = 7,
        /// <summary>
        /// タグ
        /// </summary>
        SymbolTypeTag = 8,
        /// <summary>
        /// サブルーチン
        /// </summary>
        SymbolTypeSubroutine = 9,
        /// <summary>
        /// ポジション
        /// </summary>
        SymbolTypePosition = 10,
        /// <summary>
        /// 軸
        /// </summary>
        SymbolTypeAxis = 11,
        /// <summary>
        /// I/Oポート
        /// </summary>
        SymbolTypeIOPort = 12,
        /// <summary>
        /// コントローラ
        /// </summary>
        SymbolTypeController = 13,
        /// <summary>
        /// 軸グループ
        /// </summary>
        SymbolTypeAxisGroup = 14,
        /// <summary>
        /// 軸グループ-パターン
        /// </summary>
        SymbolTypeAxisGroupPattern = 15,
        /// <summary>
        /// 呼び出し側の別名 (整数変数 / 実数変数)
        /// </summary>
        IntegerVariable = SymbolTypeIntegerVariable,
        /// <summary>
        /// IntegerVariable and RealVariable reuse the values 0 and 1, so a switch cannot list an
        /// alias and its original as separate cases, since that is a duplicate case label. Also,
        /// ToString or Enum.GetName on 0 or 1 may return either name, so nothing should depend on
        /// which name comes back.
        /// </summary>
        RealVariable = SymbolTypeRealVariable
    }
}
