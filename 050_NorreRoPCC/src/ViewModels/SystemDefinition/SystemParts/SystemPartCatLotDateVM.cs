/*
 * Holds the catalog number, lot number and expiration date of one system part for data binding,
 * raising a property-change notification when they are set. Catalog and LotNumber notify only when
 * the value actually changes, while ExpirationDate notifies on every assignment. ToModel copies
 * the view model's state through the type mapper into a new SystemPartCatLotDate model.
 */
using System;
using System.Collections.Generic;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.SystemDefinition.SystemParts
{
    public class SystemPartCatLotDateVM : SystemPartInfoBaseVM
    {
        #region Fields (3)

        /// <summary>
        /// Backing fields; assign through the properties so bound views get the change
        /// notifications.
        /// </summary>
        private string _Catalog;
        private string _LotNumber;
        private System.DateTime? _ExpirationDate;

        #endregion Fields

        #region Constructors (2)

        protected SystemPartCatLotDateVM()
        {
        }

        public SystemPartCatLotDateVM(IPCCCertificate certificate, PRIRONOR.Certificates.Common.IoC.IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, BaseVM<IPCCCertificate> parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
        {
        }

        #endregion Constructors

        #region Properties (3)

        public string Catalog
        {
            get { return _Catalog; }
            set
            {
                // The default string comparer is ordinal and case-sensitive and treats two nulls
                // as equal, so setting "ABC" twice raises once, while "abc" after "ABC" raises
                // again.
                if (!EqualityComparer<string>.Default.Equals(value, _Catalog))
                {
                    _Catalog = value;
                    RaisePropertyChanged("Catalog");
                }
            }
        }

        public string LotNumber
        {
            get { return _LotNumber; }
            set
            {
                if (!EqualityComparer<string>.Default.Equals(value, _LotNumber))
                {
                    _LotNumber = value;
                    RaisePropertyChanged("LotNumber");
                }
            }
        }

        public DateTime? ExpirationDate
        {
            get { return _ExpirationDate; }
            set
            {
                // There is no equality check, so assigning the same date or null again still
                // raises ExpirationDate.
                _ExpirationDate = value;
                RaisePropertyChanged("ExpirationDate");
            }
        }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override object ToModel()
        {
            // Each call maps onto a fresh instance from the certificate data factory, so repeated
            // calls return separate model objects.
            return _mapper.Map<SystemPartCatLotDateVM, PRIRONOR.Certificates.PCC.Models.SystemPart.SystemPartCatLotDate>(this, _certificateDataFactory.CreateSystemPartCatLotDate());
        }

        #endregion Methods
    }
}
