namespace EditArea.Interfaces
{
    /// <summary>ダイアグラム上のアイテムのビューモデル</summary>
    public interface IDiagramItemViewModel : IDiagramCoordinates { }

    /// <summary>編集エリアのビューモデル</summary>
    public interface IEditAreaViewModel { }
}
