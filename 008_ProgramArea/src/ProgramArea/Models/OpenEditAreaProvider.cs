/*
 * Bindable holder of one EditAreaData whose setter is private, so only this class can replace it
 * and raise the change.
 */
using Prism.Mvvm;

namespace ProgramArea.Models
{
    public class OpenEditAreaProvider : BindableBase
    {
        private EditAreaData _editArea;

        public EditAreaData EditArea
        {
            get { return _editArea; }
           private set { this.SetProperty(ref this._editArea, value); }
        }
    }
}
