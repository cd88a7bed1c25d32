/*
 * Bindable holder for a list of missing file names, each wrapped in a MissingFileInfo; the list
 * starts empty rather than null.
 */
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace ProgramArea.Models
{
    public class MissingFileDialogItem : BindableBase
    {
        public ObservableCollection<MissingFileInfo> MissingFileCollection { get; set; } = new ObservableCollection<MissingFileInfo>();
    }

    public class MissingFileInfo
    {
        public string MissingFileName { get; set; }
    }
}
