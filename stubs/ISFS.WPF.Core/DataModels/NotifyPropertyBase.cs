// Stand-in for the ISFS.WPF.Core library (not served by any registry): the bindable base class that view
// models derive from. Only the members this program calls.
using System.ComponentModel;

namespace ISFS.WPF.Core.DataModels
{
    public class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
