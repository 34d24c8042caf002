/*
 * Holds a system part's part number, serial number and tag as strings, and its last-calibrated and
 * calibration-due dates as nullable DateTime values. ToModel maps them to a SystemPartTagDate2
 * model. String setters notify only when the text differs, while the date setters notify on every
 * assignment. A null date fails SystemPartTagDate2VMValidator when Mandatory is set.
 */
using System;
using System.Collections.Generic;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartTagDate2VM : SystemPartInfoBaseVM
    {
        #region "Constructor"

        /// <summary>
        /// Takes no dependencies; any state comes from the parameterless base constructor.
        /// </summary>
        protected SystemPartTagDate2VM() : base()
        {

        }

        /// <summary>
        /// Forwards all nine arguments to the base unchanged; the mapper and factory that ToModel
        /// uses come from there.
        /// </summary>
        public SystemPartTagDate2VM(IPCCCertificate certificate,
                                       IProxy proxy,
                                       ICertificateNavigation navigation,
                                       ILanguageInstance language,
                                       string screenName,
                                       IDateTimeFormatProvider dateTimeFormatProvider,
                                       ITypeMapper mapper,
                                       ICertificateDataFactory certificateDataFactory,
                                       BaseVM<IPCCCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {

        }

        /// <summary>
        /// Maps this view model onto the object from CreateSystemPartTagDate2 and returns the
        /// result typed as object.
        /// </summary>
        public override object ToModel()
        {
            return _mapper.Map<SystemPartTagDate2VM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartTagDate2>(this, _certificateDataFactory.CreateSystemPartTagDate2());
        }

        #endregion

        #region "Properties"

        string _PartNumber;
        public string PartNumber
        {
            get { return _PartNumber; }
            set
            {
               
                // Uses an ordinal, null-aware comparison: re-assigning equal text is silent, but
                // changing null to "" counts as a change.
                if (!EqualityComparer<string>.Default.Equals(value, _PartNumber))
                {
                    _PartNumber = value;
                    RaisePropertyChanged("PartNumber");
                }
            }
        }
        string _SerialNumber;
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _SerialNumber))
                {
                    _SerialNumber = value;
                    RaisePropertyChanged("SerialNumber");
                }
            }
        }
        string _Tag;
        public string Tag
        {
            get { return _Tag; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _Tag))
                {
                    _Tag = value;
                    RaisePropertyChanged("Tag");
                }
            }
        }
        DateTime? _LastCalibrated;
        public DateTime? LastCalibrated
        {
            get { return _LastCalibrated; }
            set
            {
                // Unlike the string properties, this setter has no equality check. Setting the
                // same date again, or null over null, still raises the notification.
                _LastCalibrated = value;
                RaisePropertyChanged("LastCalibrated");
            }
        }
        DateTime? _CalibrationDue;
        public DateTime? CalibrationDue
        {
            get { return _CalibrationDue; }
            set
            {
                // Also always notifies, and is not checked against LastCalibrated here.
                _CalibrationDue = value;
                RaisePropertyChanged("CalibrationDue");
            }
        }

        #endregion
    }
}
