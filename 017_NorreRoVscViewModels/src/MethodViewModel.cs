/*
 * Backs a vehicle scale certificate screen where the user picks a certificate type and an
 * applicable tolerance type from translated lists, and writes those picks back to the certificate
 * on save. InitializeViewModel must run first: it rejects devices that are not single-range,
 * creates both lists, fills them and subscribes to translation changes. UpdateTranslationsLocal
 * rebuilds both lists and keeps the current picks by value. It runs whenever translations change
 * or a non-null certificate type is set. Save also assigns a certificate id on first save and
 * snapshots the view model, so HaveChangesBeenMade can compare the current picks with that copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Attributes;
using NorreRo.Core.Models;

namespace NorreRo.Vsc.ViewModels
{
    public class MethodViewModel : VsBaseViewModel
    {
        /// <summary>
        /// Filled lazily by UtilitiesWrapper; read it through that property, not directly.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;
        private EnumListItem<VehicleScaleCertificateTypes> _certificateType;
        private EnumListItem<VehicleScaleApplicableToleranceTypes> _applicableToleranceType;

        public MethodViewModel()
        {
        }

        public MethodViewModel(IVsCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new HeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        /// <summary>
        /// Resolved through ProxyAccess on first access and cached, so later reads reuse the same
        /// instance.
        /// </summary>
        public IDsmUtilitiesWrapper UtilitiesWrapper => _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>());

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Throws before the lists exist, so no other member of this view model should be used
            // after this failure.
            if (CurrentCertificate.Device.InstrumentType != RangeType.SingleRange)
            {
                throw new DisplayableException("VehicleScaleCertificateRequiresSingleRangeDevice", Translations);
            }
            CertificateTypes = new ObservableCollection<EnumListItem<VehicleScaleCertificateTypes>>();
            ApplicableToleranceTypes = new ObservableCollection<EnumListItem<VehicleScaleApplicableToleranceTypes>>();
            // Fills the lists before subscribing, so the handler only ever rebuilds lists that
            // already hold items.
            UpdateTranslationsLocal();
            Translations.CollectionChanged += TranslationsCollectionChanged;

            if (CurrentCertificate.Specification.ShouldUse)
            {
                // Set through the setter, which rebuilds both lists. If no item matches the stored
                // value, the result is null and the rebuild is skipped.
                CertificateType = CertificateTypes.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Specification.VehicleScaleCertificateType);
                // Set after the certificate type, so the chosen item comes from the tolerance list
                // that setter just rebuilt.
                ApplicableToleranceType = ApplicableToleranceTypes.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Specification.VehicleScaleApplicableToleranceType);
            }
        }

        void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        protected override void Save()
        {
            base.Save();

            // The id is built only once, while it is still null. The format pads the counter to at
            // least three digits: counter 7 gives "007" and 1234 stays "1234". The date is written
            // as MMddyy, followed by the certificate code. The empty auxiliary source adds
            // nothing.
            if (CurrentCertificate.CertificateId == null)
            {
                var userName = UtilitiesWrapper.GetDsmUserName();
                var counter = CertificateCounterAccess.GetCounter();
                var auxiliarySource = string.Empty;

                CurrentCertificate.CertificateId =
                    string.Format(
                        "{0}-{1:000}-{2}-{3}{4}",
                        userName,
                        counter,
                        DateTime.Now.ToString("MMddyy"),
                        CurrentCertificate.Code,
                        auxiliarySource);
                // Incremented only after the current value is used, so the next new certificate
                // gets the following number.
                CertificateCounterAccess.IncrementCounter();
            }

            CurrentCertificate.VehicleScaleCertificateType = CertificateType.Value;
            // A tolerance type is optional and is stored as null when none is picked.
            CurrentCertificate.VehicleScaleApplicableToleranceType = ApplicableToleranceType?.Value;

            // This snapshot is the copy that later change checks compare against.
            PreviousCopy = this.Clone();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);

            // Reselects by value from the current lists. A stored value with no matching item
            // leaves the selection null.
            CertificateType = CertificateTypes.FirstOrDefault(
                x => x.Value == CurrentCertificate.VehicleScaleCertificateType);
            ApplicableToleranceType = ApplicableToleranceTypes.FirstOrDefault(
                x => x.Value == CurrentCertificate.VehicleScaleApplicableToleranceType);
        }

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool modified = base.HaveChangesBeenMade(copy);

            var copyVm = copy as MethodViewModel;

            if (copyVm == null)
            {
                // A copy of another type counts as unchanged, even if the base check found a
                // difference.
                return false;
            }

            // Null-safe: no tolerance type in both counts as equal.
            modified |= ApplicableToleranceType?.Value != copyVm.ApplicableToleranceType?.Value;
            modified |= CertificateType.Value != copyVm.CertificateType.Value;

            return modified;
        }

        /// <summary>
        /// Writes the backing fields instead of the properties, because the CertificateType setter
        /// calls this method again.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // Falls back to the certificate's stored type when nothing is selected yet.
            var currentCertificateType = CertificateType?.Value ?? CurrentCertificate.VehicleScaleCertificateType;
            CertificateTypes.Clear();
            CertificateTypes.Add(new EnumListItem<VehicleScaleCertificateTypes>(VehicleScaleCertificateTypes.Maintenance,
                                                               Translations[VehicleScaleCertificateTypes.Maintenance.ToString()]));
            CertificateTypes.Add(new EnumListItem<VehicleScaleCertificateTypes>(VehicleScaleCertificateTypes.InService,
                                                               Translations[VehicleScaleCertificateTypes.InService.ToString()]));
            CertificateTypes.Add(new EnumListItem<VehicleScaleCertificateTypes>(VehicleScaleCertificateTypes.Walkout,
                                                               Translations[VehicleScaleCertificateTypes.Walkout.ToString()]));
            // Null when there is no current type or no item has that value.
            _certificateType = currentCertificateType == null ? null : CertificateTypes.FirstOrDefault(x => x.Value == currentCertificateType);

            {
                var currentApplicableToleranceType =
                    ApplicableToleranceType?.Value ?? CurrentCertificate.VehicleScaleApplicableToleranceType;

                ApplicableToleranceTypes.Clear();
                // Only the labels change, never the enum values. With Maintenance or no type, the
                // first two items read "Maintenance" and "Acceptance". With InService or Walkout,
                // they read "InService" and "InitialInspection".
                var typeString = CertificateType != null && CertificateType.Value != VehicleScaleCertificateTypes.Maintenance
                    ? "InService"
                    : "Maintenance";
                ApplicableToleranceTypes.Add(
                    new EnumListItem<VehicleScaleApplicableToleranceTypes>(VehicleScaleApplicableToleranceTypes.InService,
                                                                            Translations[typeString]));
                typeString = CertificateType != null && CertificateType.Value != VehicleScaleCertificateTypes.Maintenance
                    ? "InitialInspection"
                    : "Acceptance";
                ApplicableToleranceTypes.Add(
                    new EnumListItem<VehicleScaleApplicableToleranceTypes>(
                        VehicleScaleApplicableToleranceTypes.InitialInspection,
                        Translations[typeString]));
                ApplicableToleranceTypes.Add(
                    new EnumListItem<VehicleScaleApplicableToleranceTypes>(
                        VehicleScaleApplicableToleranceTypes.Walkout,
                        Translations[VehicleScaleApplicableToleranceTypes.Walkout.ToString()]));
                _applicableToleranceType = currentApplicableToleranceType == null ? null : ApplicableToleranceTypes.FirstOrDefault(x => x.Value == currentApplicableToleranceType);
            }
        }

        public ObservableCollection<EnumListItem<VehicleScaleCertificateTypes>> CertificateTypes { get; set; }

        public EnumListItem<VehicleScaleCertificateTypes> CertificateType
        {
            get { return _certificateType; }
            set
            {
                // Setting null skips the rebuild, so the tolerance labels stay as they were. The
                // tolerance change is raised too, because a rebuild replaces that item.
                _certificateType = value;
                if (value != null)
                {
                    UpdateTranslationsLocal();
                }
                RaisePropertyChanged(() => CertificateType);
                RaisePropertyChanged(() => ApplicableToleranceType);
            }
        }

        public ObservableCollection<EnumListItem<VehicleScaleApplicableToleranceTypes>> ApplicableToleranceTypes { get; set; }

        public EnumListItem<VehicleScaleApplicableToleranceTypes> ApplicableToleranceType
        {
            get { return _applicableToleranceType; }
            set
            {
                // Unlike the certificate type, this setter triggers no rebuild.
                _applicableToleranceType = value;
                RaisePropertyChanged(() => ApplicableToleranceType);
            }
        }
        
        /// <summary>
        /// This screen passes no errors or messages up to a parent and reports no child messages.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
