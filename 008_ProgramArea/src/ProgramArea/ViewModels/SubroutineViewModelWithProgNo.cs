/*
 * Pairs a program number, kept as a string, with the collection of subroutine view models that
 * belong to it; both are fixed at construction.
 */
using EditArea.ViewModels;
using System.Collections.ObjectModel;

namespace ProgramArea.ViewModels
{
    /// <summary>
    /// サブルーチンのViewModelをプログラム番号ごとまとめる入れ物クラス
    /// </summary>
    internal class SubroutineViewModelWithProgNo
    {
        /// <summary>
        /// プログラム番号を取ります。
        /// </summary>
        internal string ProgramNo { get; private set; }

        /// <summary>
        /// サブルーチンのViewModelコレクションを取ります
        /// </summary>
        internal Collection<SubroutineEditAreaViewModel> SubroutineCollection { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal SubroutineViewModelWithProgNo(string progNo, Collection<SubroutineEditAreaViewModel> subroutineCollection)
        {
            // The collection reference is stored as given, so later changes to the caller's
            // collection show through SubroutineCollection.
            ProgramNo = progNo;
            SubroutineCollection = subroutineCollection;
        }
    }
}
