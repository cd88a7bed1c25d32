using System;

namespace RselAxesSetting.Definition
{
    /// <summary>
    /// 定数情報
    /// </summary>
    public static class StaticConstants
    {
        #region フィールド
        // ドライブユニット数(8)
        public const int DriverUnitNum = 8;
        // ドライブユニット内のアクチュエータ数(8)
        public const int ActuatorNum = 8;
        // ドライブユニットのポート番号単位のアクチュエータ数(2)
        public const int ActuatorNumPerDriverUnit = 2;
        // アクチュエータグループ数(2)
        public const int ActuatorGroupNum = 2;
        #endregion フィールド
    }

    /// <summary>
    /// ドライブユニットタイプ
    /// </summary>
    public enum DriverUnitType
    {
        // AC
        AC,
        // PC
        PC,
        // DC
        DC,
        // SCON
        SCON,
        // PCF
        PCF,
        // SC
        SC,
    }

    /// <summary>
    /// アクチュエータ種類
    /// </summary>
    public enum ActuatorKind
    {
        // 1軸
        Single,
        // 2軸1体のユニット
        WristUnit,
        // 多軸ロボット
        Robot,
        // 同期動作時
        Synchro,
        // MSCの機能として使う時
        MultiSlider,
    }

    #region データグリッドの入れ替え処理
    /// <summary>
    /// マスター画面での入れ替え操作結果の定義
    /// </summary>
    public enum AssignSwapResult
    {
        /// <summary>
        /// OK is explicitly 0, so default(AssignSwapResult), including an unassigned field, reads
        /// as OK rather than as any refusal.
        /// </summary>
        OK = 0,                                        // 入れ替え可能
        /// <summary>
        /// From here on the values are implicit and sequential, from NoChange = 1 to
        /// DisableSwapDropTargetError = 19. Inserting or reordering members shifts every later
        /// value, so add new members only at the end if the numbers are stored or compared.
        /// </summary>
        NoChange,                                      // 変更なし＝入れ替え不可
        DisableAssignYoungActuator,                    // 入れ替え不可 : 後から割り当てられた方のアクチュエータへの割当
        DisableAssignElderActuator,                    // 入れ替え不可 : 先に割り当てられた方のアクチュエータへの割当
        DisableAssignToGroup2,                         // 入れ替え不可 : グループ2への割当
        DisableOverrideAssign,                         // 入れ替え不可 : 原点検出済みのアクチュエータへの再割当て地点
        DisableSwapDragSourceLow,                      // 入れ替え不可 : ドラッグ操作元の移動先が原点検出済み
        DisableSwapDragSourceHigh,                     // 入れ替え不可 : ドラッグ操作元の移動先が原点未検出
        DisableSwapDropTargetLow,                      // 入れ替え不可 : ドロップ操作先の移動先が原点検出済み
        DisableSwapDropTargetHigh,                     // 入れ替え不可 : ドロップ操作先の移動先が原点未検出
        DisableSwapDragSourceLow_WristUnit,            // 入れ替え不可 : ドラッグ元がCRSもしくはWU設定済み＋原点検出済み
        DisableSwapDragSourceHigh_WristUnit,           // 入れ替え不可 : ドラッグ元がCRSもしくはWU設定済み＋origin 原点未検出
        DisableSwapDropTargetLow_WristUnit,            // 入れ替え不可 : ドロップ先がCRSもしくはWU設定済み＋原点検出済み
        DisableSwapDropTargetHight_WristUnit,          // 入れ替え不可 : ドロップ先がCRSもしくはWU設定済み＋原点未検出
        DisableSwapDuringGroup,                        // 入れ替え不可えせんグ登録済みのアクチュエータであり融通不可能
        DisableSwapDragSourceLow_Synchro,              // 入れ替え不可 : ドラッグ操作元の移動先が原点検出済みで Synchro設定されている
        DisableSwapDragSourceHigh_Synchro,             // 入れ替え不可 : ドラッグ操作元の移動先が原点未検出でSynchro設定されている
        DisableSwapDropTargetLow_Synchro,              // 入れ替え不可 : ドロップ操作先の移動先が原点検出済みでSynchro設定されている
        DisableSwapDropTargetHight_Synchro,            // 入れ替え不可 : ドロップ操作先の移動先が原点未検出でSynchro設定されている
        DisableSwapDropTargetError                     // 入れ替え不可 : ドロップ操作先の移動先が原点未検出、原点非同期でSynchro設定されている
    }
    #endregion データグリッドの入れ替え処理

    /// <summary>
    /// メイン画面の各ビューを指定する定数
    /// </summary>
    public enum MainViewKind
    {
        // 未定義値
        None,
        // アルゴリズム/アクチュエータ画像更新中画面
        FirstBootView,
        // アルゴリズム/アクチュエータ確認中画面
        ArrayArrageView,
        // アクチュエータ1台か、WUToolで編集できるアクチュエータ画面
        ActuatorGroupView,
        // 曲座標枠のない画面
        OtherView,
        // 曲座標枠のない2画面ある画面
        OtherMultiActuatorGroupView,
    }
}

namespace RselAxesSetting.RselCommon.ErrorCode
{
    #region ErrorCode注釈
    /// <summary> 
    /// エラーコード(プロセス終了値) 
    /// </summary>
    #endregion
    public enum ErrorCode
    {
        /// <summary>
        /// Every value is set explicitly, so reordering these members keeps their numbers. Because
        /// the values serve as process exit codes, renumbering one changes what a calling process
        /// receives. default(ErrorCode) is APP_ARGC_ERROR, since that member is 0.
        /// </summary>
        APP_ARGC_ERROR     = 0,  // 引数エラー
        APP_MODE_ERROR     = 1,  // モード以上
        APP_UNKNOWN_ERROR  = 2,  // アプリケーション クラス　未定義
        APP_CONNECT_ERROR  = 3,  // コントローラー通信エラー
        APP_COM_ERROR      = 4,  // RSEL通信ライブラリ エラー
    }
}
