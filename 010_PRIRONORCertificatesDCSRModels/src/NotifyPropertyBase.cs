/*
 * Base class that raises PropertyChanged for model properties; derived setters call
 * OnPropertyChanged with the property name.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DCSR.Models
{
    [Serializable()]
    [XmlType(Namespace = "PRIRONOR.Certificates.DCSR.Models")]
    public class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first keeps the null check and the call on the same delegate.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
