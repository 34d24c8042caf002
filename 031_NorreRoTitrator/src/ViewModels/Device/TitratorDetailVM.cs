/*
 * Holds the editable titrator details and maps them to and from TitratorDetail. These are the
 * type, firmware, serial number, burette drive, last certification and certificate number. It
 * forwards error and message updates to its parent view model. When that parent is a
 * DeviceViewModel, it also reads two flags from it. FromModel fills the fields, and ToModel builds
 * a new model that leaves out the burette drive when burette fields are disabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.Device
{
    [Serializable]
    public class TitratorDetailVM : BaseValidatingViewModel, ICloneable
    {
        private string _titratorType;
        private string _firmwareVersion;
        private string _serialNumber;
        private string _buretteDrive;
        private DateTime? _lastCertification;
        private string _certificateNumber;

        /// <summary>
        /// This constructor leaves ParentVM null, so burette fields count as disabled and parent
        /// updates are skipped.
        /// </summary>
        public TitratorDetailVM()
        {
        }

        public TitratorDetailVM(TitratorBaseViewModel parentVM, TitratorDetail model)
        {
            // ParentVM is assigned before the model is loaded and the validity listener is
            // registered.
            ParentVM = parentVM;
            FromModel(model);
            this.AddIsValidListener(parentVM);
        }

        /// <summary>
        /// Copies only the six data fields. ParentVM stays null and no validity listener is added,
        /// so on a clone IsBuretteFieldsEnabled is false and ToModel returns a null BuretteDrive.
        /// </summary>
        public TitratorDetailVM(TitratorDetailVM other)
        {
            TitratorType = other.TitratorType;
            FirmwareVersion = other.FirmwareVersion;
            SerialNumber = other.SerialNumber;
            BuretteDrive = other.BuretteDrive;
            LastCertification = other.LastCertification;
            CertificateNumber = other.CertificateNumber;
        }

        /// <summary>
        /// The value is false when there is no parent or the parent is not a DeviceViewModel.
        /// IsTitratorFieldsReadOnly below follows the same rule.
        /// </summary>
        public bool IsBuretteFieldsEnabled => (ParentVM as DeviceViewModel)?.IsBuretteFieldsEnabled ?? false;

        public bool IsTitratorFieldsReadOnly => (ParentVM as DeviceViewModel)?.IsTitratorFieldsReadOnly ?? false;

        private TitratorBaseViewModel ParentVM { get; set; }

        public string TitratorType
        {
            get => _titratorType;
            set
            {
                // Change notification is raised only when the value actually differs, and the
                // other setters follow the same pattern.
                if (_titratorType != value)
                {
                    _titratorType = value;
                    RaisePropertyChanged(() => TitratorType);
                }
            }
        }

        public string FirmwareVersion
        {
            get => _firmwareVersion;
            set
            {
                if (_firmwareVersion != value)
                {
                    _firmwareVersion = value;
                    RaisePropertyChanged(() => FirmwareVersion);
                }
            }
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                if (_serialNumber != value)
                {
                    _serialNumber = value;
                    RaisePropertyChanged(() => SerialNumber);
                }
            }
        }

        public string BuretteDrive
        {
            get => _buretteDrive;
            set
            {
                if (_buretteDrive != value)
                {
                    _buretteDrive = value;
                    RaisePropertyChanged(() => BuretteDrive);
                }
            }
        }

        public DateTime? LastCertification
        {
            get => _lastCertification;
            set
            {
                // The comparison is on nullable values, so null to null counts as unchanged and
                // null to a date counts as changed.
                if (_lastCertification != value)
                {
                    _lastCertification = value;
                    RaisePropertyChanged(() => LastCertification);
                }
            }
        }

        public string CertificateNumber
        {
            get => _certificateNumber;
            set
            {
                if (_certificateNumber != value)
                {
                    _certificateNumber = value;
                    RaisePropertyChanged(() => CertificateNumber);
                }
            }
        }

        public object Clone()
        {
            return new TitratorDetailVM(this);
        }

        public override void UpdateParentErrors()
        {
            // The call is forwarded to the parent, and nothing happens when there is no parent.
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            ParentVM?.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Returns an empty sequence whatever the field values are.
            return Enumerable.Empty<Message>();
        }

        public void FromModel(TitratorDetail model)
        {
            // A null model sets every field to null instead of throwing.
            TitratorType = model?.TitratorType;
            FirmwareVersion = model?.FirmwareVersion;
            SerialNumber = model?.SerialNumber;
            BuretteDrive = model?.BuretteDrive;
            LastCertification = model?.LastCertification;
            CertificateNumber = model?.CertificateNumber;
        }

        public TitratorDetail ToModel()
        {
            return new TitratorDetail
            {
                TitratorType = TitratorType,
                FirmwareVersion = FirmwareVersion,
                SerialNumber = SerialNumber,
                BuretteDrive = IsBuretteFieldsEnabled ? BuretteDrive : null,
                LastCertification = LastCertification,
                CertificateNumber = CertificateNumber,
            };
        }
    }
}
