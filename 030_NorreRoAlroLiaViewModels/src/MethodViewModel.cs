/*
 * Backs the method screen, where the user picks a certificate's type and applicable OIML tolerance
 * type from translated lists. InitializeViewModel builds both lists and preselects entries, either
 * from the certificate's specification or from the first items. It also subscribes to translation
 * changes, so the lists are rebuilt with new display texts while the chosen values are kept. Save
 * writes the choices to the certificate, issues an identifier on the first save and snapshots the
 * view model. Restore reselects the choices from the certificate, and HaveChangesBeenMade compares
 * them with a copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
    public class MethodViewModel : AlroLiaBaseViewModel
    {
        private IDsmUtilitiesWrapper _utilitiesWrapper;
        private EnumListItem<VehicleScaleCertificateTypes> _certificateType;
        private EnumListItem<VehicleScaleApplicableOIMLToleranceTypes> _applicableToleranceType;

        public MethodViewModel()
        {
        }

        public MethodViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new HeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            // Resolved through ProxyAccess on first use and cached for later reads.
            get { return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>()); }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Both collections must exist before UpdateTranslationsLocal runs, because it clears
            // and refills them.
            CertificateTypes = new ObservableCollection<EnumListItem<VehicleScaleCertificateTypes>>();
            ApplicableToleranceTypes = new ObservableCollection<EnumListItem<VehicleScaleApplicableOIMLToleranceTypes>>();
            UpdateTranslationsLocal();
            Translations.CollectionChanged += TranslationsCollectionChanged;
            
            // FirstOrDefault leaves a selection null when the specification's value is not among
            // the list entries.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                // The certificate type is set before the tolerance type because choosing
                // Reverification clears the tolerance selection. In the other order, the tolerance
                // just set would be lost.
                CertificateType = CertificateTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.VehicleScaleCertificateType);
                ApplicableToleranceType = ApplicableToleranceTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.VehicleScaleApplicableOimlToleranceType);
            }
            else
            {
                // First() takes Reverification and InitialVerification, the first entries that
                // UpdateTranslationsLocal adds.
                CertificateType = CertificateTypes.First();
                ApplicableToleranceType = ApplicableToleranceTypes.First();
            }
        }

        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        protected override void Save()
        {
            base.Save();
            // An identifier is issued only once; later saves keep it and leave the counter alone.
            // With counter 7, the "{1:000}" format gives "007", and 1234 stays "1234" because the
            // width is a minimum. The work-order part is always empty.
            if (CurrentCertificate.CertificateId == null)
            {
                var userName = UtilitiesWrapper.GetDsmUserName();
                var counter = CertificateCounterAccess.GetCounter();
                var workOrder = string.Empty;
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}{4}",
                    userName, counter, DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code, workOrder);

                CertificateCounterAccess.IncrementCounter();
            }

            // A null certificate-type selection leaves the certificate's stored type unchanged. A
            // null tolerance selection, by contrast, writes null.
            if (CertificateType != null)
            {
                CurrentCertificate.VehicleScaleCertificateType = CertificateType.Value;
            }
            CurrentCertificate.VehicleScaleApplicableOimlToleranceType = (ApplicableToleranceType != null) ? ApplicableToleranceType.Value : null;
            
            // The snapshot reflects the state after this save and any identifier just issued.
            PreviousCopy = this.Clone();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            // Same order as in InitializeViewModel, so a Reverification type clears the tolerance
            // before the stored tolerance is reselected.
            CertificateType = CertificateTypes.FirstOrDefault(x => x.Value == CurrentCertificate.VehicleScaleCertificateType);
            ApplicableToleranceType = ApplicableToleranceTypes.FirstOrDefault(x => x.Value == CurrentCertificate.VehicleScaleApplicableOimlToleranceType);
        }

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool changes = base.HaveChangesBeenMade(copy);
            MethodViewModel originalVm = copy as MethodViewModel;
            // When the copy is not a MethodViewModel, the result is false even if the base
            // comparison found changes.
            if (originalVm == null)
            {
                return false;
            }

            // A change counts when the selected items differ by reference, or when the values
            // differ. Base changes are kept through the |= operator.
            changes |= ApplicableToleranceType != originalVm.ApplicableToleranceType ||
                       (ApplicableToleranceType != null && ApplicableToleranceType.Value != originalVm.ApplicableToleranceType.Value);
            changes |= (CertificateType == null) != (originalVm.CertificateType == null) ||
                       (CertificateType != null && CertificateType.Value != originalVm.CertificateType.Value);
            return changes;
        }

        private void UpdateTranslationsLocal()
        {
            // The value is captured before Clear, because the old items are dropped. The
            // certificate's stored value is the fallback when nothing is selected yet.
            var currentCertificateType = CertificateType != null ? CertificateType.Value : CurrentCertificate.VehicleScaleCertificateType;
            CertificateTypes.Clear();
            // Reverification is the only certificate type offered.
            CertificateTypes.Add(new EnumListItem<VehicleScaleCertificateTypes>(VehicleScaleCertificateTypes.Reverification, Translations[VehicleScaleCertificateTypes.Reverification.ToString()]));
            // The fields are written directly, not through the setters, because the
            // CertificateType setter calls this method and would recurse. The rebuilt item with
            // the same value is picked so the binding points at an item in the new list.
            _certificateType = currentCertificateType != null ? CertificateTypes.FirstOrDefault(x => x.Value == currentCertificateType) : null;

            var currentApplicableToleranceType = ApplicableToleranceType != null ? ApplicableToleranceType.Value : CurrentCertificate.VehicleScaleApplicableOimlToleranceType;
            ApplicableToleranceTypes.Clear();
            var initialVerificationName = VehicleScaleApplicableOIMLToleranceTypes.InitialVerification.ToString();
            // Two tolerance types are offered, in this order: InitialVerification, then InService.
            ApplicableToleranceTypes.Add(new EnumListItem<VehicleScaleApplicableOIMLToleranceTypes>(VehicleScaleApplicableOIMLToleranceTypes.InitialVerification, Translations[initialVerificationName]));
            var inServiceName = VehicleScaleApplicableOIMLToleranceTypes.InService.ToString();
            ApplicableToleranceTypes.Add(new EnumListItem<VehicleScaleApplicableOIMLToleranceTypes>(VehicleScaleApplicableOIMLToleranceTypes.InService, Translations[inServiceName]));
            _applicableToleranceType = currentApplicableToleranceType != null ? ApplicableToleranceTypes.FirstOrDefault(x => x.Value == currentApplicableToleranceType) : null;
        }

        public ObservableCollection<EnumListItem<VehicleScaleCertificateTypes>> CertificateTypes { get; set; }

        public EnumListItem<VehicleScaleCertificateTypes> CertificateType
        {
            get
            {
                return _certificateType;
            }
            set
            {
                // UpdateTranslationsLocal then swaps this field for the rebuilt list item that has
                // the same value.
                _certificateType = value;
                if (value != null)
                {
                    UpdateTranslationsLocal();
                    if (value.Value == VehicleScaleCertificateTypes.Reverification)
                    {
                        ApplicableToleranceType = null;
                    }
                }

                // Both properties are announced because UpdateTranslationsLocal replaced the
                // tolerance field without raising a notification.
                RaisePropertyChanged(() => CertificateType);
                RaisePropertyChanged(() => ApplicableToleranceType);
            }
        }

        public ObservableCollection<EnumListItem<VehicleScaleApplicableOIMLToleranceTypes>> ApplicableToleranceTypes { get; set; }

        public EnumListItem<VehicleScaleApplicableOIMLToleranceTypes> ApplicableToleranceType
        {
            get
            {
                return _applicableToleranceType;
            }
            set
            {
                _applicableToleranceType = value;
                RaisePropertyChanged(() => ApplicableToleranceType);
            }
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// The method screen passes no messages up to its parent.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
