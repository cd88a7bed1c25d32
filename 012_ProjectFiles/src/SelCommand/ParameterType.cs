namespace SelCommand
{
    /// <summary>
    /// パラメータ番号_整数型
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// パラメータタイプが入出力に関するもの
        /// </summary>
        ParamTypeIO = 1,
        /// <summary>
        /// パラメータタイプがコモン関するもの
        /// </summary>
        ParamTypeCommon = 2,
        /// <summary>
        /// パラメータタイプが軸グループに関するもの
        /// </summary>
        ParamTypeAxisGroup = 3,
        /// <summary>
        /// パラメータタイプが軸に関するもの
        /// </summary>
        ParamTypeAxis = 4,
        /// <summary>
        /// パラメータタイプがアクチュエータ情報に関するもの
        /// </summary>
        ParamTypeActuator = 5,
        /// <summary>
        /// パラメータタイプがスレーブユニットに関するもの
        /// </summary>
        ParamTypeSlaveUnit = 6,
        /// <summary>
        /// パラメータタイプがオプションボードに関するもの
        /// </summary>
        ParamTypeOptionBoard = 7,
        /// <summary>
        /// パラメータタイプが内部調整に関するもの
        /// </summary>
        ParamTypeOther = 8,
        /// <summary>
        /// パラメータタイプが設計値に関するもの
        /// </summary>
        ParamTypeDesign = 9
    }

    /// <summary>
    /// パラメータタイプがタイプ１（入力その１）「IO」に関するパラメータ番号
    /// </summary>
    public enum Type1ParameterNo
    {
        /// <summary>
        /// 汎用入力ポート
        ///(「入力信号の利用区分」１設定）
        /// </summary>
        ParamNoInputSelType = 30,
        /// <summary>
        /// 汎用入力専用I/Oポート 戦略ポート
        /// (「入力信号の利用区分」２,３設定）
        /// </summary>
        ParamNoInputPortNo = 283,
        /// <summary>
        /// 汎用出力ポート
        /// (「出力信号の利用区分」１,２設定）
        /// </summary>
        ParamNoOutputSelType = 46,
        /// <summary>
        /// 汎用出力専用I/Oポート 戦略ポート
        /// （「出力信号の利用区分」３設定）
        /// </summary>
        ParamNoOutputPortNo = 299,
        /// <summary>
        /// 汎用出力ポート領域2
        /// (「出力信号の利用区分」１,２設定）
        /// </summary>
        ParamNoOutputSelTypeArea2 = 331,
        /// <summary>
        /// 汎用出力専用I/Oポート 戦略ポート領域2
        /// （「出力信号の利用区分」３設定）
        /// </summary>
        ParamNoOutputPortNoArea2 = 315,
        /// <summary>
        /// I/Oポート配分
        /// </summary>
        ParamNoAllocationType = 1,
        /// <summary>
        /// モジュールIOコード1
        /// </summary>
        ParamNoModuleIoType = 225,
        /// <summary>
        /// モジュール1 IOポート
        /// </summary>
        ParamNoModule1IoPort = 14,
        /// <summary>
        /// モジュールノードアドレス1
        /// </summary>
        ParamNoNodeAddress1 = 226,
        /// <summary>
        /// モジュール2 IOポート
        /// </summary>
        ParamNoModule2IoPort = 231,
        /// <summary>
        /// モジュールノードアドレス2
        /// </summary>
        ParamNoNodeAddress2 = 237,
        /// <summary>
        /// 拡張入出力 IOポート
        /// </summary>
        ParamNoExtIoPort = 687,
        /// <summary>
        /// 動作設定入力 IOポート
        /// </summary>
        ParamNoPioPort = 186,
        /// <summary>
        /// IO出力設定
        /// （駆動系通信エラー時の通常出力の保持、非通常出力の変化設定）（0:変化しない 1:0A1)
        /// </summary>
        ParamNoIoOutSetting = 851
    }

    /// <summary>
    /// パラメータタイプがタイプ３（軸グループ）「ポジション」に関するパラメータ番号
    /// </summary>
    public enum Type3ParameterNo
    {
        /// <summary>
        /// Values 1 to 8 follow the axis order, so subtracting 1 gives the index into the
        /// eight-element arrays of AxisGroupData; for example, ParamNo3rdAxis, 3, maps to index 2.
        /// </summary>
        ParamNo1stAxis = 1,
        ParamNo2ndAxis = 2,
        ParamNo3rdAxis = 3,
        ParamNo4thAxis = 4,
        ParamNo5thAxis = 5,
        ParamNo6thAxis = 6,
        ParamNo7thAxis = 7,
        ParamNo8thAxis = 8,
        /// <summary>
        /// ParamNoMaxAxis is one past ParamNo8thAxis and names no axis of its own. Used as an
        /// exclusive bound starting from ParamNo1stAxis, it spans eight values, matching that array
        /// length.
        /// </summary>
        ParamNoMaxAxis = 9
    }

    /// <summary>
    /// パラメータタイプがタイプ４（軸グループ）「設定」に関するパラメータ番号
    /// </summary>
    public enum Type4ParameterNo
    {
        /// <summary>
        /// 最高速度[mm/s]、最高速度[mm/s/s]
        /// </summary>
        ParamNoVlmx = 1,
        /// <summary>
        /// 最高加速度[mm/s/s]
        /// </summary>
        ParamNoAcmx = 3,
        /// <summary>
        /// 押し付けトルクリミット[%]
        /// </summary>
        ParamNoPushTorqueLimit = 15,
        /// <summary>
        /// 押し付けトルクリミット[%]
        /// </summary>
        ParamNoPushTorqueLimitRsel = 13,
        /// <summary>
        /// ゾーン境界
        /// </summary>
        ParamNoZone = 21,
        /// <summary>
        /// ゾーン信号出力専用I/Oポート 戦略ポート
        /// </summary>
        ParamNoOutAxis = 41,
        /// <summary>
        /// ゾーン信号出力専用I/Oポート 戦略ポート 出力タイミング
        /// </summary>
        ParamNoOutAxis2 = 45,
        /// <summary>
        /// オーバーロード警告時間閾値
        /// </summary>
        ParamNoOlWarning = 52,
        /// <summary>
        /// オーバーロード警告時間閾値(RSEL)
        /// </summary>
        ParamNoOlWarningRsel = 19
    }

    /// <summary>
    /// パラメータタイプがタイプ５（軸グループ）「その他」に関するパラメータ番号
    /// </summary>
    public enum Type5ParameterNo
    {
        /// <summary>
        /// These values are explicit and not consecutive, so code must not step from one member to
        /// the next by adding 1. Changing a value changes the parameter number it names.
        /// </summary>
        ParamNoSoftLimit = 2,
        ParamNoAvdMax = 9,
        ParamNoAvdInitial = 12,
        /// <summary>
        /// 15 is also the value of Type4ParameterNo.ParamNoPushTorqueLimit. A bare number selects a
        /// member only once the ParameterType is known, and casting an int to the wrong enum gives
        /// a different parameter without any error.
        /// </summary>
        ParamNoPushTorqueLimitMax = 15,
        ParamNoPbndInitial = 17,
        /// <summary>
        /// Here the RSEL number sits directly after the standard one, unlike the Rsel members of
        /// Type4ParameterNo. The two numbers therefore cannot be derived from each other by a fixed
        /// offset.
        /// </summary>
        ParamNoPbndInitialRsel = 18
    }
}
