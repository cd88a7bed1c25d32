/*
 * Fixed values shared by the editor: layout sizes and canvas limits, byte limits for comments (20)
 * and user-definition names (40), and the four-letter item codes with their start and end pairs.
 * It also holds lists that mark items for special handling, the property names read from SLCT
 * items, and the special next-step numbers. The const members are copied into calling code at
 * compile time, while the static readonly members are read at run time. The lists spell out codes
 * as literals instead of referring to the named constants, so changing a code means editing both
 * places.
 */
namespace EditArea.Constants
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// DropTargetConverter divides connector lengths by the grid height of 106, and
    /// CommentTextBehavior compares byte counts against CommentMaxBytes. Each start code pairs with
    /// one end code, such as IFXX with EDIF and DWXX with EDDO. Selective branches range from 3 to
    /// 8, and the default of 3 equals the minimum. SPECIALNEXTSTEP uses 0 for ordinary steps and -1
    /// and -2 for the automatic moves. The ReadOnlyCollection wrapper blocks changes made through
    /// DisableBreakPointItemName.
    /// </summary>
    public static class StaticConstants
    {
        /// <summary>選択分岐ブロックの最大分岐数</summary>
        public const int maxSelectiveBranch = 8;

        /// <summary>選択分岐ブロックの最小分岐数</summary>
        public const int minSelectiveBranch = 3;

        /// <summary>アイテムボックス及び制御線の高さ</summary>
        public const int gridUnitHeight = 106;

        /// <summary>アイテムボックスの幅</summary>
        public const int gridUnitWidth = 232;

        /// <summary>Canvasの移動限界位置(Y)</summary>
        public const int canvasLimitTop = -40;

        /// <summary>Canvasの移動限界位置(X)</summary>
        public const int canvasLimitLeft = -56;

        /// <summary>コメントの最大バイト数</summary>
        internal static readonly int CommentMaxBytes = 20;

        /// <summary>ユーザ定義名称の最大バイト数</summary>
        public static readonly int UserDefinitionNameMaxBytes = 40;

        /// <summary>プログラムスタートアイテム名</summary>
        public const string ProgramStartItemName = "BGPD";

        /// <summary>プログラムエンドアイテム名</summary>
        public const string ProgramDefinitionEndName = "EDPD";

        /// <summary>選択分岐スタートアイテム名</summary>
        public const string SelectStartItemName = "SLCT";

        /// <summary>選択分岐エンドアイテム名</summary>
        public const string SelectEndItemName = "EDSL";

        /// <summary>繰返しスタートアイテム名</summary>
        public const string LoopStartItemName = "DWXX";

        /// <summary>繰返しエンドアイテム名</summary>
        public const string LoopEndItemName = "EDDO";

        /// <summary>条件分岐スタートアイテム名</summary>
        public const string IfStartItemName = "IFXX";

        /// <summary>条件分岐エンドアイテム名</summary>
        public const string IfEndItemName = "EDIF";

        /// <summary>LEAVEジャンプアイテム名</summary>
        public const string LeavJumpItemName = "LEAV";

        /// <summary>ITERジャンプアイテム名</summary>
        public const string IterJumpItemName = "ITER";

        /// <summary>EXITジャンプアイテム名</summary>
        public const string ExitItemName = "EXIT";

        /// <summary>分割呼出しスタートアイテム名</summary>
        public const string SubroutineStartItemName = "BGSR";

        /// <summary>分割呼出しエンドアイテム名</summary>
        public const string SubroutineEndItemName = "EDSR";

        /// <summary>ユーザ定義アイテムスタートアイテム名</summary>
        public const string UserDefinedItemStartItemName = "BGUI";

        /// <summary>ユーザ定義アイテムエンドアイテム名</summary>
        public const string UserDefinedItemEndItemName = "EDUI";

        /// <summary>ユーザ定義アイテム名</summary>
        public const string UserDefinedItemName = "UDEF";

        /// <summary>分割呼出し名</summary>
        public const string SubroutineCallItemName = "EXSR";

        /// <summary>ブレークポイント設定不可アイテム名</summary>
        public static IReadOnlyCollection<string> DisableBreakPointItemName
            = new ReadOnlyCollection<string>(new List<string>{"EDIF", "EDSL", "EDDO"});

        /// <summary>IAIを持たないアイテム</summary>
        public static readonly string[] NoFENROREXInstanceItem = new string[] { "BGPD", "EDPD", "UDEF", "BGUI", "EDUI" };

        /// <summary>常に完了状態とするアイテム</summary>
        public static readonly string[] AlwaysCompletedItem = new string[] { "BGPD", "EDPD", "EXIT", "BGSR", "EDSR", "BGUI", "EDUI" };

        /// <summary>選択分岐のデフォルト分岐数</summary>
        public static readonly int SelectDefaultBranchNumber = 3;

        /// <summary>SLCTアイテムの分岐数可変変数のプロパティ名</summary>
        public static readonly string SLCTItemBranchNumberVariablePropertyName = "QuantityBranchesVariable";

        /// <summary>SLCTアイテムの分岐数可変変数のIN/OUTポートのプロパティ名</summary>
        public static readonly string SLCTItemBranchNumberPortPropertyName = "QuantityBranchesInOutFlag";

        /// <summary>SLCTアイテムの処理種別のプロパティ名</summary>
        public static readonly string SLCTItemTypePropertyName = "TypeData";

        /// <summary>自動遷移を実現するために必要な特殊な遷移番号</summary>
        public enum SPECIALNEXTSTEP : int
        {
            /// <summary>通常</summary>
            NORMAL = 0,

            /// <summary>プログラムスタートから次のアイテムに自動で遷移するための番号</summary>
            ATSTART = -1,

            /// <summary>プログラム定義終了から次のアイテムに自動で遷移するための番号</summary>
            ATDEFINITIONEND = -2
        }
    }
}
