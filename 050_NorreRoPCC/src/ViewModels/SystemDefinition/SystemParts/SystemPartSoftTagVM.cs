/*
 * Holds five editable text fields of one system part (model, part number, serial number, software
 * version and tag) and converts them to a SystemPartSoftTag model through ToModel. Each setter
 * stores the new string and raises a change notification naming that property, but only when the
 * value differs, so assigning the same value again raises nothing. SystemPartSoftTagVMValidator
 * checks these same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartSoftTagVM : SystemPartInfoBaseVM
    {
        #region "Constructor"

        /// <summary>
        /// Takes no dependencies; any state comes from the parameterless base constructor.
        /// </summary>
        protected SystemPartSoftTagVM() : base()
        {

        }

        /// <summary>
        /// Passes all nine arguments unchanged to the base constructor. _mapper and
        /// _certificateDataFactory, which ToModel uses, are not declared in this class, so they
        /// come from the base.
        /// </summary>
        public SystemPartSoftTagVM(IPCCCertificate certificate,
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
        /// Maps this view model onto the object from CreateSystemPartSoftTag and returns the
        /// mapper's result typed as object, so a caller that needs the model type must cast it.
        /// </summary>
        public override object ToModel()
        {
            return _mapper.Map<SystemPartSoftTagVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartSoftTag>(this, _certificateDataFactory.CreateSystemPartSoftTag());
        }

        #endregion

        #region "Properties"

        string _Model;
        public string Model
        {
            get { return _Model; }
            set
            {
               
                // EqualityComparer<string>.Default compares ordinally and handles null. Assigning
                // identical text is silent, but replacing null with "" counts as a change and
                // notifies.
                if (!EqualityComparer<string>.Default.Equals(value, _Model))
                {
                    _Model = value;
                    // The property name is a string literal, so it has to be updated by hand if
                    // the property is renamed.
                    RaisePropertyChanged("Model");
                }
            }
        }

        string _PartNumber;
        public string PartNumber
        {
            get { return _PartNumber; }
            set
            {
               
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
        string _SoftwareVersion;
        public string SoftwareVersion
        {
            get { return _SoftwareVersion; }
            set
            {
               
                if (!EqualityComparer<string>.Default.Equals(value, _SoftwareVersion))
                {
                    _SoftwareVersion = value;
                    RaisePropertyChanged("SoftwareVersion");
                }
            }
        }
        string _Tag;
        public string Tag
        {
            get { return _Tag; }
            set
            {
               
                // Tag uses the same change check; the validator picks its required-field message
                // from the device model.
                if (!EqualityComparer<string>.Default.Equals(value, _Tag))
                {
                    _Tag = value;
                    RaisePropertyChanged("Tag");
                }
            }
        }

        #endregion
    }
}
