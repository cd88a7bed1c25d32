using System.ComponentModel;
using System.Runtime.CompilerServices;
using Fenrorex.Sel.Property;

namespace PropertyWindow.Models
{
    /// <summary>
    /// The row of the property grid: a property format with an editable flag driven by the link rules.
    /// </summary>
    public class ExpansionPropertyDataFormat : PropertyDataFormat, INotifyPropertyChanged
    {
        /// <summary>
        /// Editable (a copy keeps the state of the row it was made from).
        /// </summary>
        internal bool _IsEdit;

        public event PropertyChangedEventHandler PropertyChanged;

        public ExpansionPropertyDataFormat(PropertyDataFormat data) : base(data)
        {
            _IsEdit = data is ExpansionPropertyDataFormat expansion ? expansion._IsEdit : data.IsEnabled;
        }

        /// <summary>
        /// Whether the property can be edited now.
        /// </summary>
        public bool IsEdit
        {
            get { return _IsEdit; }
            set
            {
                if (_IsEdit == value) return;
                _IsEdit = value;
                OnPropertyChanged();
            }
        }

        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
