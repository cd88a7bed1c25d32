using System.Text;

namespace Fenrorex.Common.SelFunctionBlock.Management.CommonDefine
{
    /// <summary>
    /// コントローラーの種類
    /// </summary>
    public enum TypeController
    {
        MselPCXPGX = 17,

        MselPCPG,

        XselRASA,

        XselRAXSAX,

        XselRAXDSAXD,

        IaMortion,

        Rsel,
    }

    /// <summary>
    /// TypeOutPortFlagの値を定義するEnum型
    /// </summary>
    public enum TypeOutPortFlag
    {
        /// <summary>
        /// Outport
        /// </summary>
        Outport,

        /// <summary>
        /// ExtendOutport
        /// </summary>
        ExtendedOutport,

        /// <summary>
        /// グローバルフラグ
        /// </summary>
        GlobalFlag,

        /// <summary>
        /// ローカルフラグ
        /// </summary>
        LocalFlag,
    }
    
    /// <summary>
    /// 入力ﾎﾟｰﾄ用 or 出力ﾎﾟｰﾄ用 を表すEnum型
    /// </summary>
    public enum TypeIo
    {
        /// <summary>
        /// 0 : 入力ﾎﾟｰﾄ用
        /// </summary>
        In,

        /// <summary>
        /// 1 : 出力ﾎﾟｰﾄ用
        /// </summary>
        Out,
    }

    /// <summary>
    /// 言語
    /// </summary>
    public enum TypeLanguage
    {
        /// <summary>
        /// 日本語
        /// </summary>
        Japanese,
        /// <summary>
        /// 英語
        /// </summary>
        English,
        /// <summary>
        /// 中国語
        /// </summary>
        Chinese,
        /// <summary>
        /// ドイツ語
        /// </summary>
        Deutsch,
    }

    /// <summary>
    /// 通信規格
    /// </summary>
    public enum TypeNetworkIf
    {
        /// <summary>
        /// 00 : 未定義
        /// </summary>
        UnDefine,

        /// <summary>
        /// 01 : CC-Link
        /// </summary>
        CcLink,

        /// <summary>
        /// 02 : DeviceNet
        /// </summary>
        DeviceNet,

        /// <summary>
        /// 03 : Profibus
        /// </summary>
        Profibus,

        /// <summary>
        /// 04 : IaNet
        /// </summary>
        IaNet,

        /// <summary>
        /// 05 : Modbus/TCP (reserved)
        /// </summary>
        Reserved1,

        /// <summary>
        /// 06 : EtherCAT
        /// </summary>
        EtherCat,

        /// <summary>
        /// 07 : EtherNet/Ip
        /// </summary>
        EtherNetIp,

        /// <summary>
        /// 08 : EtherNet (reserved)
        /// </summary>
        Reserved2,

        /// <summary>
        /// 09 : PIO
        /// </summary>
        Pio,

        /// <summary>
        /// 10 : PROFINETIO
        /// </summary>
        ProfinetIo,

        /// <summary>
        /// 11 : Mechatrolink
        /// </summary>
        Reserved3,

        /// <summary>
        /// 12 : ExtendSIO
        /// </summary>
        ExtendedSio,

        /// <summary>
        /// 13 : CCーLinkIE
        /// </summary>
        CcLinkIe,
    }

    /// <summary>
    /// IO割り当て
    /// </summary>
    public enum TypeAllocationIo
    {
        Manual, Auto,
    }

    /// <summary>
    /// 設定項目 項目設定種別 IAモーション
    /// </summary>
    public enum TypeParaIaMotion
    {
        /// <summary>
        /// 未定義
        /// </summary>
        UnDefine,

        /// <summary>
        /// 入出力割り付け情報
        /// </summary>
        IO,

        /// <summary>
        /// 全軸共通情報
        /// </summary>
        Common,

        /// <summary>
        /// 軸グループ情報
        /// </summary>
        AxisGroup,

        /// <summary>
        /// 軸情報
        /// </summary>
        Axis,

        /// <summary>
        /// アクチュエータ情報
        /// </summary>
        Actuator,

        /// <summary>
        /// スレーブユニット情報
        /// </summary>
        SlaveUnit,

        /// <summary>
        /// オプションボード情報
        /// </summary>
        OptionBoard,

        /// <summary>
        /// その他
        /// </summary>
        Other,

        /// <summary>
        /// 設計情報
        /// </summary>
        Design,
    }

    /// <summary>
    /// 設定項目 項目設定種別 XSEL,R-SEL
    /// </summary>
    public enum TypeParaXSEL
    {
        /// <summary>
        /// 未定義
        /// </summary>
        UnDefine,
        /// <summary>
        /// 入出力割り付け情報
        /// </summary>
        IO,
        /// <summary>
        /// 全体共通情報
        /// </summary>
        Common,
        /// <summary>
        /// 軸情報
        /// </summary>
        Axis,
        /// <summary>
        /// ドライバ情報
        /// </summary>
        Driver,
        /// <summary>
        /// エンコーダー情報
        /// </summary>
        Encoder,
        /// <summary>
        /// IOカード情報
        /// </summary>
        IOCard,
        /// <summary>
        /// 電源情報
        /// </summary>
        Power,
        /// <summary>
        /// その他
        /// </summary>
        Other,
        /// <summary>
        /// 設計情報
        /// </summary>
        Design,
        /// <summary>
        /// コントローラ情報
        /// </summary>
        System,
    }

    /// <summary>
    /// パラメータ型・入出力端子種類。valueは整数列の連番。
    /// </summary>
    public enum TypeVariable
    {
        /// <summary>
        /// 0:ローカルINT型
        /// </summary>
        LocalInteger,

        /// <summary>
        /// 1:グローバルINT型
        /// </summary>
        GlobalInteger,

        /// <summary>
        /// 2:ローカルReal(上下限)型
        /// </summary>
        LocalReal,

        /// <summary>
        /// 3:グローバルReal(上下限)型
        /// </summary>
        GlobalReal,
        
        /// <summary>
        /// 4:ローカルString型
        /// </summary>
        LocalString,
        
        /// <summary>
        /// 5:グローバルString型
        /// </summary>
        GlobalString,
    }
}
