namespace SelCommand
{
    /// <summary>
    /// コマンドタイプ
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// シンボル変更(コントローラ)
        /// </summary>
        SymbolChgControllerCommand = 1,
        /// <summary>
        /// シンボル変更(軸グループ名)
        /// </summary>
        SymbolChgAxisGroupCommand,
        /// <summary>
        /// シンボル変更(軸グループ-パターン)
        /// </summary>
        SymbolChgAxisGroupPatternCommand,

        /// <summary>
        /// シンボル表示(コントローラ)
        /// </summary>
        SymbolDspControllerCommand = 4,
        /// <summary>
        /// シンボル表示(軸グループ名)
        /// </summary>
        SymbolDspAxisGroupCommand,
        /// <summary>
        /// シンボル表示(軸グループ-パターン)
        /// </summary>
        SymbolDspAxisGroupPatternCommand,

        /// <summary>
        /// シンボル削除(コントローラ)
        /// </summary>
        SymbolDelControllerCommand = 7,
        /// <summary>
        /// シンボル削除(軸グループ-パターン)
        /// </summary>
        SymbolDelAxisGroupPatternCommand,
        /// <summary>
        /// シンボル削除(全件削除)
        /// </summary>
        SymbolRestCommand,

        /// <summary>
        /// パラメータ変更(軸グループ構成)
        /// </summary>
        ParaChgAxisGroupCommand = 10,
        /// <summary>
        /// パラメータ表示(軸グループ構成)
        /// </summary>
        ParaDspAxisGroupCommand,
        /// <summary>
        /// パラメータ表示(メンテナンス)
        /// </summary>
        ParaDspMaintenanceCommand,
        /// <summary>
        /// パラメータ変更(フラッシュROMからRAMに転送)
        /// </summary>
        FromWrtCommand,
        /// <summary>
        /// メモリクリア(現在位置クリア)
        /// </summary>
        MemClrPositionCommand,
        /// <summary>
        /// コントローラリセット(コールドスタート)
        /// </summary>
        ControllerRsetCommand,
        /// <summary>
        /// コントローラエラーリセット
        /// </summary>
        ControllerErstCommand,
        /// <summary>
        /// PCウィンドウオープン
        /// </summary>
        PcWindowOpenCommand,

        /// <summary>
        /// システム内部調整(ゲイン自動調整 IMSC)
        /// </summary>
        SystemImscCommand,
        /// <summary>
        /// システム内部調整(瞬停検知レベル調整 ISLC)
        /// </summary>
        SystemIslcCommand,
        /// <summary>
        /// システム内部調整(アクチュエータ補正値設定 IACT)
        /// </summary>
        SystemIactCommand,
        /// <summary>
        /// システム内部調整(バックアップ領域管理 IBCM)
        /// </summary>
        SystemIbcmCommand,

        /// <summary>
        /// 仮想コントローラコマンド
        /// </summary>
        ControllerCnctCommand = 100,
        /// <summary>
        /// プログラムダウンロード
        /// </summary>
        ProgramChgCommand,
        /// <summary>
        /// プログラム消去
        /// </summary>
        ProgramDelCommand,
        /// <summary>
        /// シンボルダウンロード(プログラム)
        /// </summary>
        SymbolChgProgramCommand,
        /// <summary>
        /// シンボル表示(プログラム)
        /// </summary>
        SymbolDspProgramCommand,
        /// <summary>
        /// シンボル削除(プログラム)
        /// </summary>
        SymbolDelProgramCommand,
        /// <summary>
        /// ＩＯパラメータ表示コマンド
        /// </summary>
        ParaDspIoCommand,
        /// <summary>
        /// 軸グループ構成パラメータ表示
        /// </summary>
        ParaDspAxisGroupParaCommand,
        /// <summary>
        /// 軸パラメータ表示
        /// </summary>
        ParaDspAxisCommand,
        /// <summary>
        /// アクチュエータ情報表示
        /// </summary>
        ParaDspActuator,
        /// <summary>
        /// プログラムの比較
        /// </summary>
        ProgramCompare,
        /// <summary>
        /// シンボル表示(変数)
        /// </summary>
        SymbolDspVariableCommand,
    }
}
