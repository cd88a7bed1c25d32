/*
 * Holds the editor's adjustable limits, the nest depths and item counts, in one shared instance.
 * SetInstance creates it on the first call with the given values, and later calls ignore their
 * arguments and return that same object. GetInstance returns null until SetInstance has run.
 */
namespace EditArea.Constants
{
    /// <summary>SELの固定制約①から④を除く可変制約を保持するクラスです。</summary>
    public class RuntimeConstants
    {
        /// <summary>このクラスのインスタンスを保存するプロパティです。</summary>
        private static RuntimeConstants instance;

        /// <summary>抽象モデルファイルセレクタで定義できる条件分岐・繰り返しの最大ネスト数</summary>
        public readonly int IfAndLoopNest;

        /// <summary>抽象モデルファイルセレクタで定義できる選択分岐ブロックの最大ネスト数</summary>
        public readonly int SelectiveNest;

        /// <summary>抽象モデルファイルで定義できる分割呼出し数</summary>
        public readonly int SubroutineNum;

        /// <summary>抽象モデルファイルで定義できるユーザ定義アイテム数</summary>
        public readonly int UserDefinedItemNum;

        /// <summary>コンストラクタ</summary>
        /// <param name="ifAndLoopNest">IF・LOOPのネスト数</param>
        /// <param name="selectiveNest">選択分岐ネスト数</param>
        /// <param name="subroutineNum">分割呼出し数</param>
        /// <param name="userDefNum">ユーザ定義アイテム数</param>
        private RuntimeConstants(int ifAndLoopNest = 15,
                         int selectiveNest = 8,
                         int subroutineNum = 20,
                         int userDefNum = 25)
        {
            // The default argument values apply only to a call that omits them, and SetInstance
            // always passes all four.
            IfAndLoopNest = ifAndLoopNest;
            SelectiveNest = selectiveNest;
            SubroutineNum = subroutineNum;
            UserDefinedItemNum = userDefNum;
        }

        /// <summary>インスタンスをセットする</summary>
        /// <param name="ifLoopNest">Ifのネスト数</param>
        /// <param name="selectiveNest">選択分岐ネスト数</param>
        /// <param name="subroutineNum">分割呼出し数</param>
        /// <param name="userDefNum">ユーザ定義アイテム数</param>
        /// <returns>セットされたインスタンス</returns>
        public static RuntimeConstants SetInstance(int ifLoopNest, int selectiveNest, int subroutineNum, int userDefNum)
        {
            // The first call wins: after SetInstance(15, 8, 20, 25), a later SetInstance(10, 8,
            // 20, 25) still returns an instance whose IfAndLoopNest is 15.
            if (instance == null)
            {
                instance = new RuntimeConstants(ifLoopNest, selectiveNest, subroutineNum, userDefNum);
            }

            return instance;
        }

        /// <summary>インスタンスを返す</summary>
        /// <returns>インスタンス</returns>
        public static RuntimeConstants GetInstance()
        {
            // Callers that may run before SetInstance must handle a null result.
            return instance;
        }
    }
}
