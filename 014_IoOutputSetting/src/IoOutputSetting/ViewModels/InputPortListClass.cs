/*
 * Builds the data behind the input port grid, on construction and on each call to
 * UpdateInputPortList. Each build clears the collection and rebuilds it as rows of sixteen ports,
 * reading every port's status from the shared model. Two port blocks are covered, 0 to 303 and
 * 1000 to 4007. Rows follow port order, and ports between the two blocks are not listed.
 */
using System.Collections.ObjectModel;
using IoOutputSetting.Models;
using IoOutputSetting.Common.Enum;
using IoOutputSetting.Common;

namespace IoOutputSetting.ViewModels
{
  /// <summary>
  /// Owns the collection the view binds to; every row it creates holds the same model instance as
  /// this list.
  /// </summary>
  public class InputPortListClass : BindableBase
  {
    #region "Property"
    /// <summary>
    /// モデルクラス
    /// </summary>
    private MainModelClass MainModel { get; set; }

    /// <summary>
    /// 入力ポート一覧用データ
    /// </summary>
    public ObservableCollection<InputListItemsClass> Data { get; set; } =
        new ObservableCollection<InputListItemsClass>();

  #endregion

  #region "Constracta"
  /// <summary>
  /// コンストラクタ
  /// </summary>
  /// <param name="model">モデルクラス</param>
  public InputPortListClass(MainModelClass model)
    {
      // The model must be assigned before the rebuild, because every status read and every row
      // goes through it.
      this.MainModel = model;
      UpdateInputPortList();
    }
    #endregion

    #region "その他ファンクション"
    /// <summary>
    /// 入力ポートの状態を取得し一覧データにセットする
    /// </summary>
    public void UpdateInputPortList()
    {
      //--------------------
      // 一覧データをクリアする
      //--------------------
      Data.Clear();

      //--------------------
      // ポートステータス配列を生成
      //--------------------
      PortStatus[] arrayStatus = new PortStatus[16];

      //----------------
      // 0～303ポートを取得する
      //----------------
      for (int port = 0; port < 303; port += 16)
      {
        //-------------
        // 16コマ毎のデータを取得する
        //-------------
        for (int idx = 0; idx < 16; idx++)
        {
          // One array is refilled for each row before that row is built from it. The first row
          // reads ports 0 to 15. The last start value below 303 is 288, which reads ports 288 to
          // 303, giving 19 rows.
          arrayStatus[idx] = this.MainModel.GetInputPortStatus(port + idx);
        }

        //-------------
        // 行追加
        //-------------
        Data.Add(new InputListItemsClass(this.MainModel)
        {
          PortNumber = port,
          SelectedColumn1ImageFile = arrayStatus[0],
          SelectedColumn2ImageFile = arrayStatus[1],
          SelectedColumn3ImageFile = arrayStatus[2],
          SelectedColumn4ImageFile = arrayStatus[3],
          SelectedColumn5ImageFile = arrayStatus[4],
          SelectedColumn6ImageFile = arrayStatus[5],
          SelectedColumn7ImageFile = arrayStatus[6],
          SelectedColumn8ImageFile = arrayStatus[7],
          SelectedColumn9ImageFile = arrayStatus[8],
          SelectedColumn10ImageFile = arrayStatus[9],
          SelectedColumn11ImageFile = arrayStatus[10],
          SelectedColumn12ImageFile = arrayStatus[11],
          SelectedColumn13ImageFile = arrayStatus[12],
          SelectedColumn14ImageFile = arrayStatus[13],
          SelectedColumn15ImageFile = arrayStatus[14],
          SelectedColumn16ImageFile = arrayStatus[15]
        });
      }

      //----------------
      // 1000～4007ポートを取得する
      //----------------
      for (int port = 1000; port < 4007; port += 16)
      {
        //-------------
        // 16コマ毎のデータを取得する
        //-------------
        for (int idx = 0; idx < 16; idx++)
        {
          // Rows start at 1000, 1016 and so on. The last start is 3992, covering ports 3992 to
          // 4007, since 4008 fails the bound. That adds 188 rows after the first 19.
          arrayStatus[idx] = this.MainModel.GetInputPortStatus(port + idx);
        }

        //-------------
        // 行追加
        //-------------
        Data.Add(new InputListItemsClass(this.MainModel)
        {
          PortNumber = port,
          SelectedColumn1ImageFile = arrayStatus[0],
          SelectedColumn2ImageFile = arrayStatus[1],
          SelectedColumn3ImageFile = arrayStatus[2],
          SelectedColumn4ImageFile = arrayStatus[3],
          SelectedColumn5ImageFile = arrayStatus[4],
          SelectedColumn6ImageFile = arrayStatus[5],
          SelectedColumn7ImageFile = arrayStatus[6],
          SelectedColumn8ImageFile = arrayStatus[7],
          SelectedColumn9ImageFile = arrayStatus[8],
          SelectedColumn10ImageFile = arrayStatus[9],
          SelectedColumn11ImageFile = arrayStatus[10],
          SelectedColumn12ImageFile = arrayStatus[11],
          SelectedColumn13ImageFile = arrayStatus[12],
          SelectedColumn14ImageFile = arrayStatus[13],
          SelectedColumn15ImageFile = arrayStatus[14],
          SelectedColumn16ImageFile = arrayStatus[15]
        });
      }
    }
  }
  #endregion

}
