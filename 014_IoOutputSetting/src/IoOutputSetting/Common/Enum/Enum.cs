namespace IoOutputSetting.Common.Enum
{
    /// <summary>
    /// 監視データ／出力機能／入力機能／詳細設定機能列挙型
    /// </summary>
    public enum FunctionIndex
    {
        /// <summary>
        /// 監視データ機能番号
        /// </summary>
        MonitorData = 0,
        /// <summary>
        /// 出力機能機能番号
        /// </summary>
        OutputFunction,
        /// <summary>
        /// 入力機能機能番号
        /// </summary>
        InputFunction,
        /// <summary>
        /// 詳細設定機能機能番号
        /// </summary>
        AdvancedSetting,
        /// <summary>
        /// 監視データ／出力機能／入力機能／詳細設定機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 監視データ機能列挙型
    /// </summary>
    public enum MonitorFunction
    {
        // 位置／速度

        /// <summary>
        /// 現在位置(mm) 2ワード固定
        /// </summary>
        CurrentPosition_1mm2w = 0,
        /// <summary>
        /// 現在位置(mm) 2ワード固定
        /// </summary>
        CurrentPosition_001mm2w,
        /// <summary>
        /// 現在位置(mm) 2ワード固定
        /// </summary>
        CurrentPosition_0001mm2w,
        /// <summary>
        /// 現在位置(mm) 1ワード固定
        /// </summary>
        CurrentPosition_1mm1w,
        /// <summary>
        /// 現在位置(mm) 1ワード固定
        /// </summary>
        CurrentPosition_001mm1w,
        /// <summary>
        /// 速度(mm/s) 1ワード固定
        /// </summary>
        CurrentSpeed_1mm1w,
        /// <summary>
        /// 速度(mm/s) 1ワード固定
        /// </summary>
        CurrentSpeed_01mm1w,

        /// <summary>
        /// アラームコード 1ワード固定
        /// </summary>
        AlarmCode_1w,
        /// <summary>
        /// 軸動作状態 1ワード固定
        /// </summary>
        AxisMoveStatus_1w,
        /// <summary>
        /// モータ電流指令値(%) 1ワード固定
        /// </summary>
        MotorCurrenCommand_1per1w,
        /// <summary>
        /// モータ電流指令値(%) 1ワード固定
        /// </summary>
        MotorCurrenCommand_01per1w,
        /// <summary>
        /// モータ電流指令値(mA) 2ワード固定
        /// </summary>
        MotorCurrenCommand_1ma2w,
        /// <summary>
        /// モータ電流指令値(mA) 1ワード固定
        /// </summary>
        MotorCurrenCommand_1ma1w,
        /// <summary>
        /// 位置偏差(Pulse) 2ワード固定
        /// </summary>
        PositionDeviation_Pulse2w,
        /// <summary>
        /// 位置偏差(Pulse) 1ワード固定
        /// </summary>
        PositionDeviation_Pulse1w,
        /// <summary>
        /// 過負荷レベル(%) 1ワード固定
        /// </summary>
        OverloadLevel_01per1w,
        /// <summary>
        /// モータ電流フィードバック値(%) 1ワード固定
        /// </summary>
        MotorFeedbackCurrent_1per1w,
        /// <summary>
        /// モータ電流フィードバック値(%) 1ワード固定
        /// </summary>
        MotorFeedbackCurrent_01per1w,
        /// <summary>
        /// モータ電流フィードバック値(mA) 2ワード固定
        /// </summary>
        MotorFeedbackCurrent_1ma2w,
        /// <summary>
        /// モータ電流フィードバック値(mA) 1ワード固定
        /// </summary>
        MotorFeedbackCurrent_1ma1w,

        // 電源部監視データ      
        /// <summary>
        /// メイン主回路の直流電圧(V) 1ワード固定
        /// </summary>
        OutputVoltage_1v1w,
        /// <summary>
        /// 補助巻線の直流電圧(V) 1ワード固定
        /// </summary>
        AuxiliaryWindingVoltage_1v1w,
        /// <summary>
        /// 出力電流(A) 1ワード固定
        /// </summary>
        OutputCurrent_01a1w,
        /// <summary>
        /// 出力最大電流(A) 1ワード固定
        /// </summary>
        PeakHoldCurrent_01a1w,
        /// <summary>
        /// 負荷率(%) 1ワード固定
        /// </summary>
        LoadFactor_1per1w,
        /// <summary>
        /// 冷却ファンの回転数(rpm) 1ワード固定
        /// </summary>
        FanRotationalSpeed_100rpm1w,
        /// <summary>
        /// アンプ基板上の温度(℃) 1ワード固定
        /// </summary>
        PcbTemperature_1tmp1w,
        
        /// <summary>
        /// 監視データ総数
        /// </summary>
        Total,

        // 同じ番号の別版の名前(モニタ子画面 SubWindowListClass が使う)
        FeedbackPosition = CurrentPosition_1mm2w,
        CommandPosition,
        /// <summary>
        /// The aliases continue counting from FeedbackPosition, so each one shares its value with
        /// the primary member in the same position. CommandPosition is 1 (CurrentPosition_001mm2w),
        /// PositionError is 2 and so on, which makes Enum.GetName ambiguous for every value from 0
        /// to 26.
        /// </summary>
        PositionError,
        PositonDifference,
        MachinePosition,
        PositionErrorAmplitude,
        FeedbackPosition2,
        FollowUpLatentError,
        ExternalFeedbackPositionerror,
        ForwardForce,
        FrictionTorque,
        MotorSpeed,
        FeedbackSpeed,
        SpeedCommand,
        WideTrackingContorlSpeed,
        SpeedError,
        SpeedErrorAmplitude,
        FilterForwardForceCommand,
        ReverseforceCommand,
        CurrentCommand,
        /// <summary>
        /// PowerSupplyUnitAll is 20, the value of OutputVoltage_1v1w. From here on the aliases fall
        /// in the range that PipeCommunication.SetMonitorDataSetting treats as power-supply data
        /// and writes without axis group or axis number.
        /// </summary>
        PowerSupplyUnitAll,
        PowerSupplyUnit1,
        PowerSupplyUnit2,
        PowerSupplyUnit3,
        PowerSupplyUnit4,
        PowerSupplyUnit5,
        /// <summary>
        /// PowerSupplyUnit6 is 26, the last value below Total (27). Total counts only the primary
        /// members, so another alias added after this one would take Total's value.
        /// </summary>
        PowerSupplyUnit6,
    }

    /// <summary>
    /// 出力機能機能列挙型（第1領域）
    /// </summary>
    public enum OutputFunction
    {        
        /// <summary>
        /// Number300 to Number315 are 0 to 15 and must stay equal to their array index.
        /// GetOutputFunctionSetting matches FunctionNumber against the raw index, and
        /// SetOutputFunctionSetting treats indexes 0 to 15 as the first area. An unset port reads
        /// back as 300 plus the value, so Number305 gets port 305.
        /// </summary>
        Number300 = 0,
        Number301,
        Number302,
        Number303,
        Number304,
        Number305,
        Number306,
        Number307,
        Number308,
        Number309,
        Number310,
        Number311,
        Number312,
        Number313,
        Number314,
        Number315,
        /// <summary>
        /// The second area starts at 16. GetOutputFunctionArea2Setting looks for Number300_Area2
        /// plus the raw index, and SetOutputFunctionSetting treats indexes 16 to 31 as this area.
        /// Inserting members before this point shifts every parameter index written for it.
        /// </summary>
        Number300_Area2,
        Number301_Area2,
        Number302_Area2,
        Number303_Area2,
        Number304_Area2,
        Number305_Area2,
        Number306_Area2,
        Number307_Area2,
        Number308_Area2,
        Number309_Area2,
        Number310_Area2,
        Number311_Area2,
        Number312_Area2,
        Number313_Area2,
        Number314_Area2,
        Number315_Area2,
        /// <summary>
        /// Total is 32, which matches the index limit of 0 to 31 checked in
        /// SetOutputFunctionSetting.
        /// </summary>
        Total,     
    }

    /// <summary>
    /// 出力機能機能列挙型（300）
    /// </summary>
    public enum OutputFunctionNumber300
    {
        /// <summary>
        /// 汎用出力ビット（所定の出力端子ポートに対して自由にランプ点灯ON/OFF）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// PIO指定データ2ビット目を表示（ポジションアドレス3兼用）
        /// </summary>
        Function1,
        /// <summary>
        /// PIO指定データ4ビット目を表示（ポジションアドレス4兼用）
        /// </summary>
        Function2,
        /// <summary>
        /// PIO指定データ8ビット目を表示（ポジションアドレス5兼用）
        /// </summary>
        Function3,
        /// <summary>
        /// PIO指定データ16ビット目を表示（ポジションアドレス6兼用）
        /// </summary>
        Function4,
        /// <summary>
        /// PIO指定データ32ビット目を表示（ポジションアドレス7兼用）
        /// </summary>
        Function5,
        /// <summary>
        /// PIO指定データ64ビット目を表示（ポジションアドレス8兼用）
        /// </summary>
        Function6,
        /// <summary>
        /// 原点位置に復帰要指令信号（出力端子ポートで未復帰位置未完は「0」）
        /// </summary>
        Function7,
        /// <summary>
        /// 全自動運転モード信号（出力端子ポートで全自動モードは「1」）
        /// </summary>
        Function8,

        /// <summary>
        /// 出力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 出力機能機能列挙型（300_Area2）
    /// </summary>
    public enum OutputFunctionNumber300_Area2
    {
        /// <summary>
        /// Values 0 to 8 line up one-to-one with OutputFunctionNumber300, so a select code means
        /// the same position in either area. In PipeCommunication, select codes read back are
        /// range-checked by port index, 0 to 20 for the first three ports and 0 to 5 otherwise, not
        /// against this Total.
        /// </summary>
        NoFunction = 0,
        Function1,
        Function2,
        Function3,
        Function4,
        Function5,
        Function6,
        Function7,
        Function8,

        /// <summary>
        /// 出力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 出力機能機能列挙型（301）
    /// </summary>
    public enum OutputFunctionNumber301
    {
        /// <summary>
        /// 汎用出力ビット（所定の出力端子ポートに対して自由にランプ点灯ON/OFF）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// PIO指定データ2ビット目を表示（ポジションアドレス3兼用）
        /// </summary>
        Function1,
        /// <summary>
        /// PIO指定データ4ビット目を表示（ポジションアドレス4兼用）
        /// </summary>
        Function2,
        /// <summary>
        /// 原点復帰完了信号（出力端子ポート）
        /// </summary>
        Function3,

        /// <summary>
        /// 出力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 出力機能機能列挙型（301_Area2）
    /// </summary>
    public enum OutputFunctionNumber301_Area2
    {
        /// <summary>
        /// Values 0 to 3 line up with OutputFunctionNumber301, with Total 4 in both.
        /// </summary>
        NoFunction = 0,
        Function1,
        Function2,
        Function3,

        /// <summary>
        /// 出力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 出力機能機能列挙型（302）
    /// </summary>
    public enum OutputFunctionNumber302
    {
        /// <summary>
        /// 汎用出力ビット（所定の出力端子ポートに対して自由にランプ点灯ON/OFF）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// PIO指定データ2ビット目を表示（ポジションアドレス3兼用）
        /// </summary>
        Function1,
        /// <summary>
        /// PIO指定データ4ビット目を表示（ポジションアドレス4兼用）
        /// </summary>
        Function2,

        /// <summary>
        /// 出力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能列挙型
    /// </summary>
    public enum InputFunction
    {
        /// <summary>
        /// Number000 to Number015 are 0 to 15 and must equal their array index.
        /// GetInputFunctionSetting matches on it, and SetInputFunctionSetting accepts only indexes
        /// 0 to 15. An input port left at the raw default of -1 reads back as the index itself, so
        /// Number003 gets port 3.
        /// </summary>
        Number000 = 0,
        Number001,
        Number002,
        Number003,
        Number004,
        Number005,
        Number006,
        Number007,
        Number008,
        Number009,
        Number010,
        Number011,
        Number012,
        Number013,
        Number014,
        Number015,
        /// <summary>
        /// Total is 16, the count of input slots. Select codes read back are accepted in the range
        /// 0 to 5 whatever the per-port enum below allows.
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（000）
    /// </summary>
    public enum InputFunctionNumber000
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// モータ力率改善機能設定・解除（LALSET-ON／KARIF-ON）
        /// </summary>
        Function1,
        /// <summary>
        /// モータ力率改善機能設定・解除（LALSET-OFF／KARIF-OFF）
        /// </summary>
        Function2,
        /// <summary>
        /// 急停止時保持機能による待機サーボOFF命令
        /// </summary>
        Function3,
        /// <summary>
        /// 急停止時保持機能の解除（急停止信号、急停止時保持機能初期化信号ともに「1」に成る必要あり）
        /// </summary>
        Function4,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（001）
    /// </summary>
    public enum InputFunctionNumber001
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// PIO指定データ2ビット目入力（ポジションアドレス3（ビット2）兼用）によるポジション番号指定と、非常停止解除信号入力により、ポジション実行
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（002）
    /// </summary>
    public enum InputFunctionNumber002
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// 非常停止解除信号入力により軸が作動停止しているとき「非常停止」信号がOFFし、サーボオフする。
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（003）
    /// </summary>
    public enum InputFunctionNumber003
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// プログラム選択信号入力（プログラム入力（ビット2）０時：プログラム番号570-577（標準）、１時：プログラム番号578-585）
        /// </summary>
        Function1,
        /// <summary>
        /// （上記LALSET-ON／KARIF-ON）+（上記LALSET-OFF／KARIF-OFF）+（上記プログラム選択信号入力）の全ての機能を搭載したモードに切り替えます。
        /// </summary>
        Function2,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（004）
    /// </summary>
    public enum InputFunctionNumber004
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// 停止信号（PSTOP）あり（OFFで停止）と同じ（何も入力しなくても動作継続）
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（005）
    /// </summary>
    public enum InputFunctionNumber005
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// リセット信号（RESET）あり（OFF→ONで動作停止）と同じ（何も入力しなくても動作継続）
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（006）
    /// </summary>
    public enum InputFunctionNumber006
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// リセット信号（OFF→ON）で格納された動作指令が実行される。
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（007）
    /// </summary>
    public enum InputFunctionNumber007
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// 原点位置にない場合次の動作指令実行不可。
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（008-012）
    /// </summary>
    public enum InputFunctionNumber008_012
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// 未定［IA-AUX2、IA-AUX3、IA-AUX4、IA-AUX5、IA-AUX6］
        /// </summary>
        Function1,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（013）
    /// </summary>
    public enum InputFunctionNumber013
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// ブレーキ開放信号（ブレーキやアラーム表示タワーランプ制御、センサ入力にも利用可能）
        /// </summary>
        Function1,
        /// <summary>
        /// クランプ（アライメント）スイッチ切替入力（クランプ要求（クランプ・リリース）信号やマニュアル操作速度監視切替信号にも利用可能）
        /// </summary>
        Function2,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（014）
    /// </summary>
    public enum InputFunctionNumber014
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// 特性切替信号 （特性切替信号兼用のブレーキ開放信号として動作）
        /// </summary>
        Function1,
        /// <summary>
        /// パリティエラー確認による原点復帰要求（PGワイヤ断線、反射型エンコーダ異物混入等の復帰方法）
        /// </summary>
        Function2,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }

    /// <summary>
    /// 入力機能入力機能列挙型（015）
    /// </summary>
    public enum InputFunctionNumber015
    {
        /// <summary>
        /// 汎用入力ビット（所定の外部入力端子「1」を各動作実現）（標準設定値）
        /// </summary>
        General = 0,
        /// <summary>
        /// ストローク端認識機能解除（ストローク端付近に設定する当て逃げ用テーブルにのせます）
        /// </summary>
        Function1,
        /// <summary>
        /// マニュアル操作限定運転モード（外部入力端子ポート「015」とPOINT機能により非モードを限定可能）
        /// </summary>
        Function2,

        /// <summary>
        /// 出入力機能総数
        /// </summary>
        Total,
    }
}
