/*
 * Keeps per-variable usage counts and step-comment lists for a controller's numbered variables, in
 * global integer and global real tables plus local integer and local real tables for each program.
 * InitializeData must run first: it reads the program count, the extended-global-integer-2 switch
 * and the maximum step-comment length from the controller definition, then creates empty tables.
 * Each public call that takes a variable number sends it through CheckNoVariableRange to pick a
 * table, and the count methods then use GetOffsetValue to turn the number's block into a dense
 * zero-based index. Count lists start empty and are padded with zeros to a fixed length on first
 * access, so unset counts read as zero. Getters return copies, so callers cannot change the stored
 * tables through them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fenrorex.Common.SelFunctionBlock.Management;
using Fenrorex.Common.SelFunctionBlock.SubData;

namespace Fenrorex.Common.SelFunctionBlock.Data
{
    /// <summary>
    /// 変数使用状況に関するクラスです。
    /// </summary>
    public class StateUseVariable
    {
        /// <summary>
        /// ローカル整数変数の必要リスト長
        /// </summary>
        private const Int32 NessesaryLengthLocalIntegerVariableList = 198;

        /// <summary>
        /// ローカル実数変数の必要リスト長
        /// </summary>
        private const Int32 NessesaryLengthLocalRealVariableList = 200;

        /// <summary>
        /// グローバル整数変数の必要リスト長
        /// </summary>
        private const Int32 NessesaryLengthGlobalIntegerVariableList = 200;

        /// <summary>
        /// グローバル整数変数2の必要リスト長
        /// </summary>
        private const Int32 NessesaryLengthGlobalIntegerVariableList2 = 1000;

        /// <summary>
        /// グローバル実数変数の必要リスト長
        /// </summary>
        private const Int32 NessesaryLengthGlobalRealVariableList = 200;

        /// <summary>
        /// グローバル整数変数の番号範囲
        /// </summary>
        private enum RangeOfGlobalIntegerVariable
        {
            /// <summary>
            /// グローバル整数変数の最小番号
            /// </summary>
            NoTopGlobalIntegerVariable = 200,

            /// <summary>
            /// グローバル整数変数の最大番号
            /// </summary>
            NoLastGlobalIntegerVariable = 299,

            /// <summary>
            /// 拡張グローバル整数変数の最小番号
            /// </summary>
            NoTopExtendGlobalIntegerVariable = 1200,

            /// <summary>
            /// 拡張グローバル整数変数の最大番号
            /// </summary>
            NoLastExtendGlobalIntegerVariable = 1299,

            /// <summary>
            /// 拡張グローバル整数変数2の最小番号
            /// </summary>
            NoTopExtendGlobalIntegerVariable2 = 2000,

            /// <summary>
            /// 拡張グローバル整数変数2の最大番号
            /// </summary>
            NoLastExtendGlobalIntegerVariable2 = 2799
        }

        /// <summary>
        /// グローバル実数変数の番号範囲
        /// </summary>
        private enum RangeOfGlobalRealVariable
        {
            /// <summary>
            /// グローバル実数変数の最小番号
            /// </summary>
            NoTopGlobalRealVariable = 300,

            /// <summary>
            /// グローバル実数変数の最大番号
            /// </summary>
            NoLastGlobalRealVariable = 399,

            /// <summary>
            /// 拡張グローバル実数変数の最小番号
            /// </summary>
            NoTopExtendGlobalRealVariable = 1300,

            /// <summary>
            /// 拡張グローバル実数変数の最大番号
            /// </summary>
            NoLastExtendGlobalRealVariable = 1399
        }

        /// <summary>
        /// ローカル整数変数の番号範囲
        /// </summary>
        private enum RangeOfLocalIntegerVariable
        {
            /// <summary>
            /// ローカル整数変数の最小番号
            /// </summary>
            NoTopLocalIntegerVariable = 1,

            /// <summary>
            /// ローカル整数変数の最大番号
            /// </summary>
            NoLastLocalIntegerVariable = 99,

            /// <summary>
            /// 拡張ローカル整数変数の最小番号
            /// </summary>
            NoTopExtendLocalIntegerVariable = 1001,

            /// <summary>
            /// 拡張ローカル整数変数の最大番号
            /// </summary>
            NoLastExtendLocalIntegerVariable = 1099
        }

        /// <summary>
        /// ローカル実数変数の番号範囲
        /// </summary>
        private enum RangeOfLocalRealVariable
        {
            /// <summary>
            /// ローカル実数変数の最小番号
            /// </summary>
            NoTopLocalRealVariable = 100,

            /// <summary>
            /// ローカル実数変数の最大番号
            /// </summary>
            NoLastLocalRealVariable = 199,

            /// <summary>
            /// 拡張ローカル実数変数の最小番号
            /// </summary>
            NoTopExtendLocalRealVariable = 1100,

            /// <summary>
            /// 拡張ローカル実数変数の最大番号
            /// </summary>
            NoLastExtendLocalRealVariable = 1199
        }

        /// <summary>
        /// グローバル整数変数のリストです。
        /// </summary>
        private Collection<UInt16> m_globalIntegerVariable;

        /// <summary>
        /// グローバル実数変数のリストです。
        /// </summary>
        private Collection<UInt16> m_globalRealVariable;

        /// <summary>
        /// ローカル整数変数のリストです。
        /// </summary>
        private Collection<Collection<UInt16>> m_localIntegerVariable;

        /// <summary>
        /// ローカル実数変数のリストです。
        /// </summary>
        private Collection<Collection<UInt16>> m_localRealVariable;

        /// <summary>
        /// グローバル変数のステップ番号とコメント
        /// </summary>
        private Dictionary<Int32, Collection<String>> m_globalVariableStepComment;

        /// <summary>
        /// ローカル変数のステップ番号とコメント
        /// </summary>
        private Collection<Dictionary<Int32, Collection<String>>> m_localVariableStepComment;

        /// <summary>
        /// 拡張グローバル整数変数2が有効かどうかを表します。
        /// </summary>
        private Boolean m_enablesExtendGlabalIntegerVariable2;

        /// <summary>
        /// テーブルの初期化完了
        /// </summary>
        private Boolean m_completedInitialize;

        /// <summary>
        /// ステップコメントの最大長
        /// </summary>
        private Int32 m_stepCommentLength;

        /// <summary>
        /// テーブルの初期化が完了したかどうかを取得します。
        /// </summary>
        public Boolean IsCompletedInitializeData
        {
            // True only once InitializeData has completed; nothing in this class sets it back to
            // false, and calling InitializeData again leaves it true while replacing every table.
            get
            {
                return (this.m_completedInitialize);
            }
        }

        /// <summary>
        /// StateUseVariableをインスタンス化します。
        /// </summary>
        public StateUseVariable()
        {
        }

        /// <summary>
        /// 変数使用状況テーブルを初期化します。
        /// </summary>
        /// <param name="typeController">
        /// SELスロットが接続されているコントローラー
        /// </param>
        public void InitializeData(CommonDefine.TypeController typeController)
        {
            UInt16 quantityProgram;

            // Controller-specific limits come from DefinedControllerData; apart from the fixed
            // number ranges, everything this object later enforces depends on the three values
            // read here.
            var definedData = DefinedControllerData.LoadDefinedContolloerData(typeController);
            // Convert.ToUInt16 throws if the defined quantity does not fit in UInt16; this happens
            // before any field is assigned, so a failure leaves the previous tables untouched.
            quantityProgram = Convert.ToUInt16(definedData.QuantityProgram);
            // This switch decides whether numbers 2000-2799 are accepted as global integers and
            // whether the global integer list grows to 1000 entries instead of 200. Later calls
            // read it each time, so it must be set before any table is used.
            this.m_enablesExtendGlabalIntegerVariable2 = definedData.EnabledGlobaleIntegerVariable2;
            // Length limit passed to CutStepCommentOverLength by both AddUseVariableComment and
            // DeleteUseVariableComment, so stored text and text searched for on delete are
            // processed the same way.
            this.m_stepCommentLength = Convert.ToInt32(definedData.MaxLengthStepComment);

            // New collections replace any earlier ones, so a second InitializeData discards all
            // stored counts and comments; count lists are created empty and are padded to full
            // length only when first accessed.
            this.m_globalIntegerVariable = new Collection<UInt16>();
            this.m_globalRealVariable = new Collection<UInt16>();
            this.m_globalVariableStepComment = new Dictionary<Int32, Collection<String>>();
            this.m_localIntegerVariable = new Collection<Collection<UInt16>>();
            this.m_localRealVariable = new Collection<Collection<UInt16>>();
            this.m_localVariableStepComment = new Collection<Dictionary<Int32, Collection<String>>>();

            // Creates one local integer, local real and local comment table per program, stored at
            // index noProgram - 1. With a quantity of 0, every later local access fails on the
            // Collection indexer with ArgumentOutOfRangeException.
            for (var i = 0; i < quantityProgram; ++i)
            {
                this.m_localIntegerVariable.Add(new Collection<UInt16>());
                this.m_localRealVariable.Add(new Collection<UInt16>());
                this.m_localVariableStepComment.Add(new Dictionary<Int32, Collection<String>>());
            }

            // Set last, so the flag turns true only after every table exists; if loading the
            // definition throws, the flag keeps its previous value.
            this.m_completedInitialize = true;
        }

        /// <summary>
        /// 変数使用状況テーブルに変数の使用回数を格納します。
        /// </summary>
        /// <param name="noProgram">
        /// プログラム番号
        /// </param>
        /// <param name="noVariable">
        /// 変数番号
        /// </param>
        /// <param name="count">
        /// 変数の使用回数
        /// </param>
        public void SetStateUseVariable(Int32 noProgram, Int32 noVariable, UInt16 count)
        {
            // Overwrites rather than accumulates: the variable's stored count becomes exactly
            // count. Range and index errors propagate to the caller through the rethrowing catch.
            try
            {
                Collection<UInt16> crrentstateUseVariable;
                Int32 variableCount;

                // 変数番号チェック
                var typeVariable = this.CheckNoVariableRange(noVariable);

                // Chooses the target list and its full length from the type returned by
                // CheckNoVariableRange. Global lists ignore noProgram; local lists treat it as
                // 1-based, so program 1 uses element 0, while program 0 or one past the program
                // count throws from the Collection indexer.
                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                        crrentstateUseVariable = this.m_globalIntegerVariable;

                        // With extended global integer 2 enabled, the list must cover blocks of
                        // 100, 100 and 800 numbers, 1000 entries; otherwise it covers only the two
                        // blocks of 100, 200 entries.
                        if (this.m_enablesExtendGlabalIntegerVariable2)
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList2;
                        }
                        else
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList;
                        }
                        break;

                    case CommonDefine.TypeVariable.GlobalReal:
                        crrentstateUseVariable = this.m_globalRealVariable;
                        // 200 entries: numbers 300-399 map to 0-99 and 1300-1399 to 100-199.
                        variableCount = NessesaryLengthGlobalRealVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                        crrentstateUseVariable = this.m_localIntegerVariable[noProgram - 1];
                        // 198 entries, because both local integer blocks hold 99 numbers: 1-99 map
                        // to 0-98 and 1001-1099 to 99-197.
                        variableCount = NessesaryLengthLocalIntegerVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalReal:
                        crrentstateUseVariable = this.m_localRealVariable[noProgram - 1];
                        // 200 entries: numbers 100-199 map to 0-99 and 1100-1199 to 100-199.
                        variableCount = NessesaryLengthLocalRealVariableList;
                        break;

                    default:
                        // Not reached for values from CheckNoVariableRange, which either returns
                        // one of the four cases above or throws.
                        throw new ArgumentOutOfRangeException();
                }

                // 必要なリストの長さに満たない場合は初期値で埋める
                for (var i = crrentstateUseVariable.Count; i < variableCount; ++i)
                {
                    // Padding must come before the indexed write, because the lists start empty
                    // after InitializeData and the Collection indexer cannot extend a list. The
                    // added zeros make untouched variables read as unused.
                    crrentstateUseVariable.Add(0);
                }

                // テーブル格納ポイント計算
                var offsetValue = this.GetOffsetValue(typeVariable, noVariable);

                // 変数使用回数テーブル修正
                crrentstateUseVariable[offsetValue] = count;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 引数で指定したプログラム番号・変数番号に該当する使用回数を返します
        /// </summary>
        /// <param name="noProgram">
        /// プログラム番号
        /// </param>
        /// <param name="noVariable">
        /// 変数番号
        /// </param>
        /// <returns>
        /// 変数の使用回数
        /// </returns>
        public UInt16 GetStateUseVariable(Int32 noProgram, Int32 noVariable)
        {
            // Reads through the same table choice and offset as SetStateUseVariable, so a count
            // stored for a number is read back from the same slot.
            UInt16 count;

            try
            {
                Collection<UInt16> crrentstateUseVariable;
                Int32 variableCount;

                // 変数番号チェック
                var typeVariable = this.CheckNoVariableRange(noVariable);

                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                        crrentstateUseVariable = this.m_globalIntegerVariable;

                        if (this.m_enablesExtendGlabalIntegerVariable2)
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList2;
                        }
                        else
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList;
                        }
                        break;

                    case CommonDefine.TypeVariable.GlobalReal:
                        crrentstateUseVariable = this.m_globalRealVariable;
                        variableCount = NessesaryLengthGlobalRealVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                        crrentstateUseVariable = this.m_localIntegerVariable[noProgram - 1];
                        variableCount = NessesaryLengthLocalIntegerVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalReal:
                        crrentstateUseVariable = this.m_localRealVariable[noProgram - 1];
                        variableCount = NessesaryLengthLocalRealVariableList;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // 必要なリストの長さに満たない場合は初期値で埋める
                for (var i = crrentstateUseVariable.Count; i < variableCount; ++i)
                {
                    // Padding here means a read can grow the table: reading any variable before a
                    // store fills its list with zeros, and the method then returns 0 for it.
                    crrentstateUseVariable.Add(0);
                }

                // テーブル格納ポイント計算
                var offsetValue = this.GetOffsetValue(typeVariable, noVariable);

                // 変数使用状況を取得
                count = crrentstateUseVariable[offsetValue];
            }
            catch
            {
                throw;
            }

            // Example: with no earlier store, noVariable 1250 resolves to GlobalInteger, the list
            // is padded to 200 zeros, the offset is 1250 - 1200 + 100 = 150, and 0 is returned.
            return count;
        }

        /// <summary>
        /// 変数のステップコメントを変数使用状況テーブルに追加します。
        /// </summary>
        /// <param name="noProgram">プログラム番号</param>
        /// <param name="noVariable">変数番号</param>
        /// <param name="stepComment">ステップコメント</param>
        public void AddUseVariableComment(Int32 noProgram, Int32 noVariable, String stepComment)
        {
            // Appends stepComment to the variable's comment list and creates that list on the
            // first comment. The key is the raw variable number, not a GetOffsetValue offset.
            try
            {
                IDictionary<Int32, Collection<String>> dictionaryUseVariableComment;

                // 変数番号チェック
                var typeVariable = this.CheckNoVariableRange(noVariable);

                // Global integer and global real numbers share one dictionary; their number blocks
                // do not overlap, so keys cannot collide. The two local types likewise share the
                // dictionary for program noProgram - 1.
                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                    case CommonDefine.TypeVariable.GlobalReal:
                        dictionaryUseVariableComment = this.m_globalVariableStepComment;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                    case CommonDefine.TypeVariable.LocalReal:
                        dictionaryUseVariableComment = this.m_localVariableStepComment[noProgram - 1];
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The comment passes through CutStepCommentOverLength with the limit from
                // InitializeData before it is stored, which means DeleteUseVariableComment must
                // apply the same call to find it.
                var cutstepComment = ConvertStringData.CutStepCommentOverLength(stepComment, this.m_stepCommentLength);
                // Duplicates are kept: adding the same text twice stores it twice, and each copy
                // needs its own delete.
                if (dictionaryUseVariableComment.ContainsKey(noVariable))
                {
                    dictionaryUseVariableComment[noVariable].Add(cutstepComment);
                }
                else
                {
                    dictionaryUseVariableComment.Add(noVariable, new Collection<String>{ cutstepComment});
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 変数のステップコメントを変数使用状況テーブルから削除します。
        /// </summary>
        /// <param name="noProgram">プログラム番号</param>
        /// <param name="noVariable">変数番号</param>
        /// <param name="stepComment">ステップコメント</param>
        public void DeleteUseVariableComment(Int32 noProgram, Int32 noVariable, String stepComment)
        {
            // Removes one occurrence of stepComment from the variable's list. An unknown variable
            // or text that is not present is a silent no-op, but an invalid variable number or
            // program number still throws.
            try
            {
                IDictionary<Int32, Collection<String>> dictionaryUseVariableComment;

                // 変数番号チェック
                var typeVariable = this.CheckNoVariableRange(noVariable);

                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                    case CommonDefine.TypeVariable.GlobalReal:
                        dictionaryUseVariableComment = this.m_globalVariableStepComment;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                    case CommonDefine.TypeVariable.LocalReal:
                        dictionaryUseVariableComment = this.m_localVariableStepComment[noProgram - 1];
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var cutstepComment = ConvertStringData.CutStepCommentOverLength(stepComment, this.m_stepCommentLength);
                // IndexOf uses string equality, so the match is exact and case-sensitive, and only
                // the first matching entry is removed.
                if (dictionaryUseVariableComment.ContainsKey(noVariable) && dictionaryUseVariableComment[noVariable].IndexOf(cutstepComment) >= 0)
                {
                    // The key stays in the dictionary even when its list becomes empty, so
                    // GetUseVariableCommentList still reports that variable with an empty
                    // collection.
                    dictionaryUseVariableComment[noVariable].RemoveAt(dictionaryUseVariableComment[noVariable].IndexOf(cutstepComment));
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// プログラム番号ごとの変数使用状況をリストで取得する
        /// </summary>
        /// <param name="typeVariable">取得する変数使用状況のタイプ</param>
        /// <param name="noProgram">プログラム番号</param>
        /// <returns>
        /// 変数使用状況
        /// </returns>
        public Collection<UInt16> GetStateUseVariableList(CommonDefine.TypeVariable typeVariable, Int32 noProgram)
        {
            // Takes the variable type directly rather than a variable number, so no number-range
            // check runs; noProgram is used, as a 1-based index, only for the local types.
            Collection<UInt16> currentStateUseVariable;

            try
            {
                Int32 variableCount;

                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                        currentStateUseVariable = this.m_globalIntegerVariable;

                        if (this.m_enablesExtendGlabalIntegerVariable2)
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList2;
                        }
                        else
                        {
                            variableCount = NessesaryLengthGlobalIntegerVariableList;
                        }
                        break;

                    case CommonDefine.TypeVariable.GlobalReal:
                        currentStateUseVariable = this.m_globalRealVariable;
                        variableCount = NessesaryLengthGlobalRealVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                        currentStateUseVariable = this.m_localIntegerVariable[noProgram - 1];
                        variableCount = NessesaryLengthLocalIntegerVariableList;
                        break;

                    case CommonDefine.TypeVariable.LocalReal:
                        currentStateUseVariable = this.m_localRealVariable[noProgram - 1];
                        variableCount = NessesaryLengthLocalRealVariableList;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // 必要なリストの長さに満たない場合は初期値で埋める
                for (var i = currentStateUseVariable.Count; i < variableCount; ++i)
                {
                    // Pads exactly as the single-value methods do, so the result always has its
                    // full length of 198, 200 or 1000 entries. Index i holds the count for the
                    // number that GetOffsetValue maps to i; for example, index 150 of the global
                    // integer list is variable 1250.
                    currentStateUseVariable.Add(0);
                }
            }
            catch
            {
                throw;
            }

            // The list is copied before it is returned, so editing the result does not change
            // stored counts, and later stores do not appear in a list returned earlier.
            var copyStateUseVariable = new List<UInt16>();
            copyStateUseVariable.AddRange(currentStateUseVariable);

            return new Collection<UInt16>(copyStateUseVariable);
        }

        /// <summary>
        /// 指定した変数のステップコメントを取得します。
        /// </summary>
        /// <param name="noProgram">プログラム番号</param>
        /// <param name="noVariable">変数番号</param>
        /// <returns>指定した変数のステップコメント群</returns>
        public Collection<String> GetVariableComment(Int32 noProgram, Int32 noVariable)
        {
            // Returns the comments recorded for one variable, or an empty collection when none
            // were added; looking up a missing key does not insert it into the dictionary.
            Collection<String> variableComment;

            try
            {
                IDictionary<Int32, Collection<String>> dictionaryUseVariableComment;

                // 変数番号チェック
                var typeVariable = this.CheckNoVariableRange(noVariable);

                switch (typeVariable)
                {
                    case CommonDefine.TypeVariable.GlobalInteger:
                    case CommonDefine.TypeVariable.GlobalReal:
                        dictionaryUseVariableComment = this.m_globalVariableStepComment;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                    case CommonDefine.TypeVariable.LocalReal:
                        dictionaryUseVariableComment = this.m_localVariableStepComment[noProgram - 1];
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if(!dictionaryUseVariableComment.TryGetValue(noVariable, out variableComment))
                {
                    variableComment = new Collection<String>();
                }
            }
            catch
            {
                throw;
            }

            // Copies the stored list so callers can change the result without affecting the table.
            return new Collection<String>(new List<String>(variableComment));
        }

        /// <summary>
        /// プログラム番号ごとの変数のコメントをディクショナリで取得する
        /// </summary>
        /// <param name="typeVariable">取得する変数使用状況のタイプ</param>
        /// <param name="noProgram">プログラム番号</param>
        /// <returns>出力したディクショナリ</returns>
        public IDictionary<Int32,Collection<String>> GetUseVariableCommentList(CommonDefine.TypeVariable typeVariable, Int32 noProgram)
        {
            // Builds a new dictionary with new collections holding the same strings, so the
            // caller's result is detached from the stored comment lists.
            var outputDictionary = new Dictionary<Int32, Collection<String>>();

            try
            {
                // Fails with NullReferenceException when InitializeData has not run, before any
                // table is read.
                if (!this.m_completedInitialize)
                {
                    throw new NullReferenceException();
                }

                List<Int32> keyComment;
                List<Collection<String>> valueComment;
                Int32 countComment;

                switch (typeVariable)
                {
                    // For either global type, the whole shared global dictionary is returned, so
                    // the result mixes integer and real variable numbers; the same applies to the
                    // two local types for one program.
                    case CommonDefine.TypeVariable.GlobalInteger:
                    case CommonDefine.TypeVariable.GlobalReal:
                        // Keys and Values of a Dictionary that is not modified in between
                        // enumerate in matching order, which lets the loop below pair
                        // keyComment[i] with valueComment[i].
                        keyComment = new List<Int32>(this.m_globalVariableStepComment.Keys);
                        valueComment = new List<Collection<String>>(this.m_globalVariableStepComment.Values);
                        countComment = this.m_globalVariableStepComment.Count;
                        break;

                    case CommonDefine.TypeVariable.LocalInteger:
                    case CommonDefine.TypeVariable.LocalReal:
                        keyComment = new List<Int32>(this.m_localVariableStepComment[noProgram - 1].Keys);
                        valueComment = new List<Collection<String>>(this.m_localVariableStepComment[noProgram - 1].Values);
                        countComment = this.m_localVariableStepComment[noProgram - 1].Count;
                        break; 

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                for (var i = 0; i < countComment; ++i)
                {
                    // Each value list is copied, so later Add or Delete calls do not show up in a
                    // dictionary already returned.
                    var calumn = new List<String>(valueComment[i]);
                    outputDictionary.Add(keyComment[i], new Collection<String>(calumn));
                }
            }
            catch
            {
                throw;
            }

            return outputDictionary;
        }

        /// <summary>
        /// 変数番号が各ブロックの範囲内かを判定し、変数の種類を返します
        /// </summary>
        /// <param name="noVariable">
        /// 比較する変数番号
        /// </param>
        /// <returns>
        /// 変数番号がどの変数に該当するかを示す種類
        /// </returns>
        private CommonDefine.TypeVariable CheckNoVariableRange(Int32 noVariable)
        {
            // Each test of the form Top - 1 < n && n < Last + 1 means Top <= n <= Last, and
            // because && binds tighter than ||, each condition joins two ranges with or. Blocks:
            // global integer 200-299 and 1200-1299, extended global integer 2 2000-2799, global
            // real 300-399 and 1300-1399, local integer 1-99 and 1001-1099, local real 100-199 and
            // 1100-1199.
            try
            {
                if ((Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopGlobalIntegerVariable) - 1 < noVariable)
                 && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastGlobalIntegerVariable) + 1)
                  || (Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable) - 1 < noVariable)
                   && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastExtendGlobalIntegerVariable) + 1))
                {
                    return CommonDefine.TypeVariable.GlobalInteger;
                }
                else if ((Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable2) - 1 < noVariable)
                        && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastExtendGlobalIntegerVariable2) + 1))
                {
                    // 拡張グローバル整数変数2
                    if (this.m_enablesExtendGlabalIntegerVariable2)
                    {
                        return CommonDefine.TypeVariable.GlobalInteger;
                    }
                    // With extended block 2 disabled, numbers 2000-2799 are rejected here rather
                    // than reaching the later range tests.
                    throw new ArgumentOutOfRangeException();
                }
                else if ((Convert.ToInt32(RangeOfGlobalRealVariable.NoTopExtendGlobalRealVariable) - 1 < noVariable)
                        && (noVariable < Convert.ToInt32(RangeOfGlobalRealVariable.NoLastExtendGlobalRealVariable) + 1)
                      || (Convert.ToInt32(RangeOfGlobalRealVariable.NoTopGlobalRealVariable) - 1 < noVariable)
                       && (noVariable < Convert.ToInt32(RangeOfGlobalRealVariable.NoLastGlobalRealVariable) + 1))
                {
                    return CommonDefine.TypeVariable.GlobalReal;
                }
                else if ((Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopExtendLocalIntegerVariable) - 1 < noVariable)
                      && (noVariable < Convert.ToInt32(RangeOfLocalIntegerVariable.NoLastExtendLocalIntegerVariable) + 1)
                      || (Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopLocalIntegerVariable) - 1 < noVariable)
                      && (noVariable < Convert.ToInt32(RangeOfLocalIntegerVariable.NoLastLocalIntegerVariable) + 1))
                {
                    return CommonDefine.TypeVariable.LocalInteger;
                }
                else if ((Convert.ToInt32(RangeOfLocalRealVariable.NoTopExtendLocalRealVariable) - 1 < noVariable)
                      && (noVariable < Convert.ToInt32(RangeOfLocalRealVariable.NoLastExtendLocalRealVariable) + 1)
                      || (Convert.ToInt32(RangeOfLocalRealVariable.NoTopLocalRealVariable) - 1 < noVariable)
                      && (noVariable < Convert.ToInt32(RangeOfLocalRealVariable.NoLastLocalRealVariable) + 1))
                {
                    return CommonDefine.TypeVariable.LocalReal;
                }

                // Numbers outside every block, for example 0, negatives, 400-1000, 1400-1999 or
                // anything above 2799, throw ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 変数使用状況テーブルにおける変数格納ポイントを計算します
        /// </summary>
        /// <param name="typeVariable">
        /// 格納する変数のタイプ
        /// </param>
        /// <param name="noVariable">
        /// 格納する変数番号
        /// </param>
        /// <returns>
        /// 計算した変数格納ポイント
        /// </returns>
        private Int32 GetOffsetValue(CommonDefine.TypeVariable typeVariable, Int32 noVariable)
        {
            // Maps a variable number to its index in its type's count list by placing each block
            // after the earlier ones: offset = number - block start + sizes of the earlier blocks.
            Int32 offsetValue;

            try
            {
                // Enum.IsDefined rejects values that are not declared TypeVariable members before
                // the switch runs.
                if (!Enum.IsDefined(typeof(CommonDefine.TypeVariable), typeVariable))
                {
                    throw new ArgumentOutOfRangeException();
                }

                switch (typeVariable)
                {
                    // Global integer offsets stack three blocks: 200-299 to 0-99, 1200-1299 to
                    // 100-199 and 2000-2799 to 200-999. For example, 2000 gives 2000 - 2000 + 100
                    // + 100 = 200 and 2799 gives 999, the last slot of the 1000-entry list.
                    case CommonDefine.TypeVariable.GlobalInteger:
                        // グローバル整数変数
                        if (((Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopGlobalIntegerVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastGlobalIntegerVariable) + 1)))
                        {
                            // The first block maps directly: 200 gives 0 and 299 gives 99.
                            offsetValue = noVariable - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopGlobalIntegerVariable);
                        }
                        else if (((Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastExtendGlobalIntegerVariable) + 1)))
                        {
                            // The second block starts after the 100 slots of 200-299: 1250 gives
                            // 1250 - 1200 + 299 - 200 + 1 = 150.
                            offsetValue = noVariable - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable) + Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastGlobalIntegerVariable) - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopGlobalIntegerVariable) + 1;
                        }
                        else if (((Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable2) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastExtendGlobalIntegerVariable2) + 1))
                            && this.m_enablesExtendGlabalIntegerVariable2)
                        {
                            // 拡張グローバル整数変数2
                            offsetValue = noVariable - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable2) + Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastExtendGlobalIntegerVariable) - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopExtendGlobalIntegerVariable) + 1 + Convert.ToInt32(RangeOfGlobalIntegerVariable.NoLastGlobalIntegerVariable) - Convert.ToInt32(RangeOfGlobalIntegerVariable.NoTopGlobalIntegerVariable) + 1;
                        }
                        else
                        {
                            // Reached for numbers outside the global integer blocks, and for
                            // 2000-2799 when extended block 2 is disabled, because that test also
                            // checks the flag.
                            throw new ArgumentOutOfRangeException();
                        }

                        break;

                    // Global real: 300-399 map to 0-99 and 1300-1399 to 100-199, matching the
                    // 200-entry list; for example, 1305 gives 1305 - 1300 + 399 - 300 + 1 = 105.
                    case CommonDefine.TypeVariable.GlobalReal:
                        // グローバル実数変数
                        if ((Convert.ToInt32(RangeOfGlobalRealVariable.NoTopGlobalRealVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfGlobalRealVariable.NoLastGlobalRealVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfGlobalRealVariable.NoTopGlobalRealVariable);
                        }
                        else if ((Convert.ToInt32(RangeOfGlobalRealVariable.NoTopExtendGlobalRealVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfGlobalRealVariable.NoLastExtendGlobalRealVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfGlobalRealVariable.NoTopExtendGlobalRealVariable) + Convert.ToInt32(RangeOfGlobalRealVariable.NoLastGlobalRealVariable) - Convert.ToInt32(RangeOfGlobalRealVariable.NoTopGlobalRealVariable) + 1;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        break;

                    // Local integer blocks hold 99 numbers each: 1-99 map to 0-98 and 1001-1099 to
                    // 99-197, which is why that list is 198 long; for example, 1001 gives 1001 -
                    // 1001 + 99 - 1 + 1 = 99.
                    case CommonDefine.TypeVariable.LocalInteger:
                        // ローカル整数変数
                        if ((Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopLocalIntegerVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfLocalIntegerVariable.NoLastLocalIntegerVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopLocalIntegerVariable);
                        }
                        else if ((Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopExtendLocalIntegerVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfLocalIntegerVariable.NoLastExtendLocalIntegerVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopExtendLocalIntegerVariable) + Convert.ToInt32(RangeOfLocalIntegerVariable.NoLastLocalIntegerVariable) - Convert.ToInt32(RangeOfLocalIntegerVariable.NoTopLocalIntegerVariable) + 1;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        break;

                    // Local real: 100-199 map to 0-99 and 1100-1199 to 100-199; for example, 1199
                    // gives 1199 - 1100 + 199 - 100 + 1 = 199, the last index of the 200-entry
                    // list.
                    case CommonDefine.TypeVariable.LocalReal:
                        // ローカル実数変数
                        if ((Convert.ToInt32(RangeOfLocalRealVariable.NoTopLocalRealVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfLocalRealVariable.NoLastLocalRealVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfLocalRealVariable.NoTopLocalRealVariable);
                        }
                        else if ((Convert.ToInt32(RangeOfLocalRealVariable.NoTopExtendLocalRealVariable) - 1 < noVariable) 
                            && (noVariable < Convert.ToInt32(RangeOfLocalRealVariable.NoLastExtendLocalRealVariable) + 1))
                        {
                            offsetValue = noVariable - Convert.ToInt32(RangeOfLocalRealVariable.NoTopExtendLocalRealVariable) + Convert.ToInt32(RangeOfLocalRealVariable.NoLastLocalRealVariable) - Convert.ToInt32(RangeOfLocalRealVariable.NoTopLocalRealVariable) + 1;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        break;

                    default:
                        // Any TypeVariable value not handled by the four cases above throws here.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch
            {
                throw;
            }

            // For each type, the largest offset is one below the list length its callers pad to
            // (199, 999, 199, 197, 199), so the padded lists can be indexed without growing
            // further.
            return offsetValue;
        }
    }
}
