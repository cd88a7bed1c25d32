/*
 * Keeps one UInt16 value per output-port or flag number in four ranges: ports, extended ports,
 * global flags, and per-program local flags. InitializeData must run first, because it creates the
 * collections, and until then they are null. The set and get methods pass the number to
 * CheckNoOutPortFlagRange to pick the region, pad that region's collection with zeros up to the
 * range size, and then index it by the number minus the region's first number. The list getter
 * takes the region directly and returns a copy.
 */
using Fenrorex.Common.SelFunctionBlock.Management;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fenrorex.Common.SelFunctionBlock.Data {
  /// <summary>
  /// 外部出力メモリ及びユーザフラグ情報を保有する
  /// </summary>
  public class StateUseOutPortFlag{
    /// <summary>
    /// 外部出力情報(No.300～599)
    /// </summary>
    private Collection<UInt16> m_outPort;

    /// <summary>
    /// 拡張出力情報(No.4000～6999)
    /// </summary>
    private Collection<UInt16> m_extendOutPort;

    /// <summary>
    /// グローバルフラグ情報(No.600～899)
    /// </summary>
    private Collection<UInt16> m_globalFlag;

    /// <summary>
    /// Pログラムフラグ情報(No.900～999)
    /// </summary>
    private Collection<Collection<UInt16>> m_localFlag;

    /// <summary>
    /// リストの初期設定が完了しているか
    /// </summary>
    private bool m_completedInitialize = false;

    /// <summary>
    /// True only after InitializeData has created the collections; until then every other method
    /// fails on null collections.
    /// </summary>
    public bool IsCompletedInitializeData {
      get { return m_completedInitialize; }
    }

    /// <summary>
    /// 定数ベース番号設定
    /// - 外部出力情報先頭番号を記憶する変数を設定
    /// </summary>
    private int NoTopOutPort = 300;

    /// <summary>
    /// 定数ベース番号設定
    /// - 外部出力情報最終番号を記憶する変数を設定
    /// </summary>
    private int NoLastOutPort = 599;

    /// <summary>
    /// 定数ベース番号設定
    /// - 拡張外部出力情報先頭番号を記憶する変数を設定
    /// </summary>
    private int NoTopExtendedOutPort = 4000;

    /// <summary>
    /// 定数ベース番号設定
    /// - 拡張外部出力情報最終番号を記憶する変数を設定
    /// </summary>
    private int NoLastExtendedOutPort = 6999;

    /// <summary>
    /// 定数ベース番号設定
    /// - グローバルフラグ先頭番号を記憶する変数を設定
    /// </summary>
    private int NoTopGlobalFlag = 600;

    /// <summary>
    /// 定数ベース番号設定
    /// - グローバルフラグ最終番号を記憶する変数を設定
    /// </summary>
    private int NoLastGlobalFlag = 899;

    /// <summary>
    /// 定数ベース番号設定
    /// - ローカルフラグ先頭番号を記憶する変数を設定
    /// </summary>
    private int NoTopLocalFlag = 900;

    /// <summary>
    /// 定数ベース番号設定
    /// - ローカルフラグ最終番号を記憶する変数を設定
    /// </summary>
    private int NoLastLocalFlag = 999;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public StateUseOutPortFlag() {
    }

    /// <summary>
    /// Collectionの数を定義する為の初期化メソッド
    /// </summary>
    /// <param name="typeController">コントローラの種類</param>
    public void InitializeData(CommonDefine.TypeController typeController) {
      // The controller definition gives how many programs exist, which sets how many local-flag
      // collections are made.
      UInt16 countProgram
        = Convert.ToUInt16(DefinedControllerData.LoadDefinedContolloerData(typeController).QuantityProgram);

      // Every collection starts empty and is only filled with zeros when first read or written, so
      // calling InitializeData again discards all stored values.
      m_outPort = new Collection<UInt16>();
      m_extendOutPort = new Collection<UInt16>();

      m_globalFlag = new Collection<UInt16>();

      m_localFlag = new Collection<Collection<UInt16>>();
      // One local-flag collection per program, so program number n uses index n - 1 and programs
      // are numbered from 1.
      for (int i = 0; i < countProgram; i++) {
        m_localFlag.Add(new Collection<UInt16>());
      }

      m_completedInitialize = true;
    }

    /// <summary>
    /// メモリの使用状況を追加する
    /// </summary>
    /// <param name="noProgram">Pログラム番号</param>
    /// <param name="noOutPortFlag">外部出力及びユーザフラグ番号</param>
    /// <param name="count">追加する加算数</param>
    public void SetStateUseOutPortFlag(int noProgram, int noOutPortFlag, UInt16 count) {
      try {
        // Numbers outside all four ranges throw ArgumentOutOfRangeException here, before anything
        // is stored.
        CommonDefine.TypeOutPortFlag typeSearchArea = CheckNoOutPortFlagRange(noOutPortFlag);

        Collection<UInt16> searchArea;
        int countRes;
        int baseResNum;
        switch (typeSearchArea) {
          case CommonDefine.TypeOutPortFlag.Outport:
            searchArea = m_outPort;
            // Range size is inclusive of both ends, for example 599 - 300 + 1 = 300 slots.
            countRes = NoLastOutPort - NoTopOutPort + 1;
            baseResNum = NoTopOutPort;
            break;
          case CommonDefine.TypeOutPortFlag.ExtendedOutport:
            searchArea = m_extendOutPort;
            countRes = NoLastExtendedOutPort - NoTopExtendedOutPort + 1;
            baseResNum = NoTopExtendedOutPort;
            break;
          case CommonDefine.TypeOutPortFlag.GlobalFlag:
            searchArea = m_globalFlag;
            countRes = NoLastGlobalFlag - NoTopGlobalFlag + 1;
            baseResNum = NoTopGlobalFlag;
            break;
          case CommonDefine.TypeOutPortFlag.LocalFlag:
            // noProgram is used only for local flags; a value of 0 or above the program count
            // makes the Collection indexer throw ArgumentOutOfRangeException.
            searchArea = m_localFlag[noProgram - 1];
            countRes = NoLastLocalFlag - NoTopLocalFlag + 1;
            baseResNum = NoTopLocalFlag;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // Pads with zeros up to the full range size, so numbers never written read as 0 and the
        // later index is always inside the collection; once full, the loop adds nothing.
        for (int i = searchArea.Count; i < countRes; i++) {
          searchArea.Add(0);
        }
        // Replaces the stored value with count rather than adding to it; for example number 4005
        // falls in the extended range and lands at index 4005 - 4000 = 5.
        searchArea[noOutPortFlag - baseResNum] = count;

      } catch {
        throw;
      }
    }


    /// <summary>
    /// メモリの使用状況を取得する
    /// </summary>
    /// <param name="noProgram">Pログラム番号</param>
    /// <param name="noOutPortFlag">外部出力及びユーザフラグ番号</param>
    /// <returns>外部出力及びユーザフラグ番号</returns>
    public UInt16 GetStateUseOutPortFlag(int noProgram, int noOutPortFlag) {
      Collection<UInt16> searchArea;
      int baseResNum;
      try {
        // Reading runs the same padding as writing, so a get on an empty region grows that
        // collection to its full size.
        CommonDefine.TypeOutPortFlag typeSearchArea = CheckNoOutPortFlagRange(noOutPortFlag);
        int countRes;
        switch (typeSearchArea) {
          case CommonDefine.TypeOutPortFlag.Outport:
            searchArea = m_outPort;
            countRes = NoLastOutPort - NoTopOutPort + 1;
            baseResNum = NoTopOutPort;
            break;
          case CommonDefine.TypeOutPortFlag.ExtendedOutport:
            searchArea = m_extendOutPort;
            countRes = NoLastExtendedOutPort - NoTopExtendedOutPort + 1;
            baseResNum = NoTopExtendedOutPort;
            break;
          case CommonDefine.TypeOutPortFlag.GlobalFlag:
            searchArea = m_globalFlag;
            countRes = NoLastGlobalFlag - NoTopGlobalFlag + 1;
            baseResNum = NoTopGlobalFlag;
            break;
          case CommonDefine.TypeOutPortFlag.LocalFlag:
            searchArea = m_localFlag[noProgram - 1];
            countRes = NoLastLocalFlag - NoTopLocalFlag + 1;
            baseResNum = NoTopLocalFlag;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        for (int i = searchArea.Count; i < countRes; i++) {
          searchArea.Add(0);
        }

      } catch {
        throw;
      }

      // For example 950 is a local flag and reads index 950 - 900 = 50 of that program's
      // collection.
      return searchArea[noOutPortFlag - baseResNum];
    }

    /// <summary>
    /// メモリの使用状況のリストを取得する
    /// </summary>
    /// <param name="typeOutPortFlag">メモリの使用状況の種類</param>
    /// <param name="noProgram">Pログラム番号</param>
    public Collection<UInt16> GetStateUseOutPortFlagList(CommonDefine.TypeOutPortFlag typeOutPortFlag,
                                                         int noProgram) {
      // The region comes from the caller's type instead of a number, so no range check runs here;
      // noProgram matters only for LocalFlag.
      Collection<UInt16> searchArea;
      try {
        int countRes;
        switch (typeOutPortFlag) {
          case CommonDefine.TypeOutPortFlag.Outport:
            searchArea = m_outPort;
            countRes = NoLastOutPort - NoTopOutPort + 1;
            break;
          case CommonDefine.TypeOutPortFlag.ExtendedOutport:
            searchArea = m_extendOutPort;
            countRes = NoLastExtendedOutPort - NoTopExtendedOutPort + 1;
            break;
          case CommonDefine.TypeOutPortFlag.GlobalFlag:
            searchArea = m_globalFlag;
            countRes = NoLastGlobalFlag - NoTopGlobalFlag + 1;
            break;
          case CommonDefine.TypeOutPortFlag.LocalFlag:
            searchArea = m_localFlag[noProgram - 1];
            countRes = NoLastLocalFlag - NoTopLocalFlag + 1;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // After padding, the returned list always holds exactly the range size, for example 300
        // entries for global flags.
        for (int i = searchArea.Count; i < countRes; i++) {
          searchArea.Add(0);
        }
      } catch {
        throw;
      }
      // The values are copied into a new list, so changes the caller makes to the returned
      // collection do not reach the stored data.
      List<ushort> conversionList = new List<ushort>();
      conversionList.AddRange(searchArea);

      return new Collection<UInt16>(conversionList);
    }

    /// <summary>
    /// 入力された外部出力及びユーザフラグ番号の検査を行う
    /// </summary>
    /// <param name="noOutPortFlag">外部出力及びユーザフラグ番号</param>
    /// <returns>入力された外部出力及びユーザフラグ番号が存在する領域</returns>
    private CommonDefine.TypeOutPortFlag CheckNoOutPortFlagRange(int noOutPortFlag) {
      try {
        // Each test reads Top - 1 < n < Last + 1, meaning Top through Last inclusive; the four
        // ranges do not overlap, so the test order does not change the result, for example 899
        // gives GlobalFlag and 1000 throws.
        if (NoTopOutPort - 1 < noOutPortFlag && noOutPortFlag < NoLastOutPort + 1) {
          return CommonDefine.TypeOutPortFlag.Outport;
        } else if (NoTopExtendedOutPort - 1 < noOutPortFlag && noOutPortFlag < NoLastExtendedOutPort + 1) {
          return CommonDefine.TypeOutPortFlag.ExtendedOutport;
        } else if (NoTopGlobalFlag - 1 < noOutPortFlag && noOutPortFlag < NoLastGlobalFlag + 1) {
          return CommonDefine.TypeOutPortFlag.GlobalFlag;
        } else if (NoTopLocalFlag - 1 < noOutPortFlag && noOutPortFlag < NoLastLocalFlag + 1) {
          return CommonDefine.TypeOutPortFlag.LocalFlag;
        } else {
          throw new ArgumentOutOfRangeException();
        }
      } catch {
        throw;
      }
    }
  }
}
