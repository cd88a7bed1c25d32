using System.Text;

namespace Fenrorex.Common.SelFunctionBlock.Management.CommonDefine
{
    /// <summary>
    /// コントローラーの種類
    /// </summary>
    public enum TypeController
    {
        /// <summary>
        /// Later members are numbered implicitly: MselPCPG 18, XselRASA 19, XselRAXSAX 20,
        /// XselRAXDSAXD 21, IaMortion 22, Rsel 23. LoadDefinedContolloerData casts a controller
        /// byte straight to this enum. Inserting or reordering a member therefore shifts every
        /// later value and sends existing bytes to a different XML file.
        /// </summary>
        MselPCXPGX = 17,

        MselPCPG,

        XselRASA,

        XselRAXSAX,

        XselRAXDSAXD,

        IaMortion,

        Rsel,

        // Names part 016 gives these controllers (aliases of the same values). GenerateItemData: the five XSEL-list names.
        XSELP = MselPCXPGX, XSELE = MselPCPG, XSELRA = XselRASA, XSELS = XselRAXSAX, XSELD = XselRAXDSAXD, IAM = IaMortion, RSEL = Rsel,
        // SAVD-family view models: first group (8 pages, speed/acc ratios: 17, 20, 21 as SAVDPropertyDataManagement), second group (5 pages)
        SAVD_C0 = MselPCXPGX, SAVD_C2 = XselRAXSAX, SAVD_C3 = XselRAXDSAXD, SAVD_C4 = MselPCPG, SAVD_C5 = XselRASA, SAVD_C6 = IaMortion, SAVD_C7 = Rsel,
        /// <summary>
        /// These lines only alias the seven base values. Since many names share one value,
        /// Enum.ToString and Enum.GetName give no fixed choice among them, so code should compare
        /// values, not names.
        /// </summary>
        IX_2030C = MselPCXPGX, IX_P030C = XselRAXSAX, IX_P070C = XselRAXDSAXD, SS7A = MselPCPG, ID_B = XselRASA, IX_2036B = IaMortion, IX_P036B = Rsel,
        AMP_FOLCLOSE = MselPCXPGX, SEL_RCX340 = XselRAXSAX, SEL_RXP = XselRAXDSAXD, AMP_SEMICLOSE = MselPCPG, AMP_SEMICLOSE_M = XselRASA, SEL_XSEL_P = IaMortion, SEL_XSEL_PX = Rsel,
        TYPE_PCON_CB = MselPCXPGX, TYPE_PCON_CY = XselRAXSAX, TYPE_PCON_CFB = XselRAXDSAXD, TYPE_ACON_CB = MselPCPG, TYPE_ACON_CY = XselRASA, TYPE_PCON_CFBE = IaMortion, TYPE_ACON_CFB = Rsel,
        SCON_CB_CFA = MselPCXPGX, SCON_CB_CTA = XselRAXSAX, SCON_CB_DVCF = XselRAXDSAXD, SCON_O_CFA = MselPCPG, SCON_O_CTA = XselRASA, SCON_CbOn_CFA = IaMortion, SCON_CbOn_CTA = Rsel,
        ASEQ_NP = MselPCXPGX, ASEQ_PNP = XselRAXSAX, ASEQ_EC = XselRAXDSAXD, SAW_NP = MselPCPG, SAW_PNP = XselRASA, SAV_NP = IaMortion, SAV_PNP = Rsel,
        SAVD = MselPCXPGX, ERCX_GD = XselRAXSAX, ERCX_GDA = XselRAXDSAXD, ERCX_PA = MselPCPG, ERCX_PPA = XselRASA, PCON_GD = IaMortion, PCON_GDA = Rsel,
        // Special cases of 016 with no controller of this version (never equal to a controller byte)
        PCON_PA = -1, PCON_PPA = -2, SSC = -3, SAC = -4, SCN = -5, PCAPGM = -6, PCAPJG = -7,
        /// <summary>
        /// Passing any of these negative values to the enum overload of LoadDefinedContolloerData
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        SELDriver_6ANxCx = -8, SELDriver_8ANxCx = -9, IA_101_X_MWAQ = -10, IA_101_X_MWAP = -11,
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

        // names part 016 uses
        TypeOutPort = Outport, Ri = ExtendedOutport,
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

        // names part 016 uses
        TypeIn = In, TypeOut = Out,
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

        // names part 016 uses
        eTypeNetworkIfUnDefine = UnDefine, eTypeNetworkIfCcLink = CcLink, eTypeNetworkIfDeviceNet = DeviceNet, eTypeNetworkIfProfibus = Profibus,
        /// <summary>
        /// The 00..13 codes in the member comments hold only because the members are numbered
        /// implicitly in declaration order, and these aliases follow the same values. CcLinkIe (13)
        /// has no e-prefixed alias.
        /// </summary>
        eTypeNetworkIfIaNet = IaNet, eTypeNetworkIfReserved1 = Reserved1, eTypeNetworkIfEtherCat = EtherCat, eTypeNetworkIfEtherNetIp = EtherNetIp,
        eTypeNetworkIfReserved2 = Reserved2, eTypeNetworkIfPio = Pio, eTypeNetworkIfProfinetIo = ProfinetIo, eTypeNetworkIfReserved3 = Reserved3,
        eTypeNetworkIfExtendedSio = ExtendedSio,
    }

    /// <summary>
    /// IO割り当て
    /// </summary>
    public enum TypeAllocationIo
    {
        /// <summary>
        /// Implicit values are Manual 0 and Auto 1.
        /// </summary>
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
