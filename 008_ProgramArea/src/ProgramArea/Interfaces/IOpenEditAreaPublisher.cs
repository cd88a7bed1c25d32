using System.ComponentModel;
using ProgramArea.Models;

namespace ProgramArea.Interfaces
{
    /// <summary>
    /// コードエリアを生成するデータを保持するIF
    /// </summary>
    public interface IOpenEditAreaPublisher : INotifyPropertyChanged
    {
        /// <summary>
        /// 生成するコードエリアの情報
        /// </summary>
        EditAreaData EditData { get; }
    }
}
