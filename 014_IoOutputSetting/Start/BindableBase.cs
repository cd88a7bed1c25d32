// Base of the view models (missing in the first commit): INotifyPropertyChanged with OnPropertyChanged(name).
using System.ComponentModel;

namespace IoOutputSetting.ViewModels
{
    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
