/*
 * Holds seven values as a bindable object: six strings and one nullable bool, each behind a
 * property whose setter stores the value and then calls RaisePropertyChanged with that property's
 * name. Clear sets every one back to null through those same setters, so each reset is announced
 * just as an edit would be.
 */
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.ViewModel.EquipmentSelection
{
    public class EquipmentFilterViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// These backing fields are never validated or parsed here, so the dimensions stay as the
        /// text that was entered.
        /// </summary>
        private string boxId;
        private string certificateNumber;
        private string height;
        /// <summary>
        /// It is nullable, so it has three states, and null is the state Clear restores.
        /// </summary>
        private bool? isCertified;
        private string length;
        private string unitOfMeasure;
        private string width;

        public string BoxId
        {
            get { return boxId; }
            set
            {
                // There is no equality check, so assigning the same value still raises a change.
                boxId = value;
                RaisePropertyChanged("BoxId");
            }
        }

        public string CertificateNumber
        {
            get { return certificateNumber; }
            set
            {
                certificateNumber = value;
                RaisePropertyChanged("CertificateNumber");
            }
        }

        public string Height
        {
            get { return height; }
            set
            {
                height = value;
                RaisePropertyChanged("Height");
            }
        }

        public bool? IsCertified
        {
            get { return isCertified; }
            set
            {
                isCertified = value;
                RaisePropertyChanged("IsCertified");
            }
        }

        public string Length
        {
            get { return length; }
            set
            {
                length = value;
                RaisePropertyChanged("Length");
            }
        }

        public string UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set
            {
                unitOfMeasure = value;
                RaisePropertyChanged("UnitOfMeasure");
            }
        }

        public string Width
        {
            get { return width; }
            set
            {
                width = value;
                RaisePropertyChanged("Width");
            }
        }

        public void Clear()
        {
            // Going through the properties rather than the fields is what makes a notification
            // fire for all seven values.
            BoxId = null;
            CertificateNumber = null;
            IsCertified = null;
            Width = null;
            Length = null;
            Height = null;
            UnitOfMeasure = null;
        }
    }
}
