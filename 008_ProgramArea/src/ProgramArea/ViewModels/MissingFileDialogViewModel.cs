/*
 * Thin wrappers for the missing-file dialog: the dialog view model exposes the model's list of
 * MissingFileInfo entries, and MissingFileInfoViewModel forwards the file name of one entry.
 */
using Common;
using ProgramArea.Models;
using System.Collections.ObjectModel;


namespace ProgramArea.ViewModels
{
    internal class MissingFileDialogViewModel : BaseViewModel
    {
        public ObservableCollection<MissingFileInfo> MissingFileCollection
        {
            get { return _missingFileCollection; }
            private set { _missingFileCollection = value; }
        }
        private ObservableCollection<MissingFileInfo> _missingFileCollection = new ObservableCollection<MissingFileInfo> { };
        public MissingFileDialogViewModel( MissingFileDialogItem wModel)
        {
            // Takes the model's collection object itself in place of the empty initial one, so
            // changes made to it through the model appear in the dialog.
            this.MissingFileCollection = wModel.MissingFileCollection;
        }
    }

    internal class MissingFileInfoViewModel
    {
        private MissingFileInfo _fileInfo { get; set; }
        public string MissingFileName
        {
            get => _fileInfo.MissingFileName;
            // Reading or writing goes straight to the wrapped MissingFileInfo, so the model passed
            // in must not be null.
            set => _fileInfo.MissingFileName = value;
        }

        public MissingFileInfoViewModel(MissingFileInfo model)
        {
            _fileInfo = model;
         
        }

    }
}
