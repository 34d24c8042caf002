/*
 * Provides the compliance-table screen of a certificate and the rules that screen must meet. The
 * view model passes the current certificate's device class and ranges straight through, and never
 * reports messages to a parent. The validator checks that the device class is one of four allowed
 * classes and that every range has a verification value. It also checks that each range's
 * readability does not exceed its verification value.
 */
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;
using NorreRo.Core.Models;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.ViewModels
{
    public class ComplianceTableViewModel : FLVBaseViewModel
    {
        public ComplianceTableViewModel(IFLVCertificate flvCertificate, string screenName) : base(flvCertificate, screenName)
        {
            // The header and footer are both given this screen as their owner.
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        public string DeviceClass
        {
            get { return CurrentCertificate.Device.Class; }
        }

        public List<Range> Ranges
        {
            get { return CurrentCertificate.Device.Ranges; }
        }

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

        /// <summary>
        /// This screen is shown unconditionally.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return true;
        }

        public override PRIRONOR.Certificates.FLV.Models.FLVScreen ScreenType => PRIRONOR.Certificates.FLV.Models.FLVScreen.ComplianceTable;
    }

    public class ComplianceTableViewModelValidator : MiraCalBaseValidator<ComplianceTableViewModel>
    {
        /// <summary>
        /// Built from the DeviceClass enum names, so the allowed values are exactly those four
        /// names as text.
        /// </summary>
        private static readonly string[] AllowableClasses = new string[] {DeviceClass.II.ToString(), DeviceClass.III.ToString(), DeviceClass.IIII.ToString(), DeviceClass.IIIII.ToString()};

        public ComplianceTableViewModelValidator()
        {
            RuleFor(x => x.DeviceClass).Must(IsDeviceCompliant).WithMessage("VerifyDeviceConfig");
            // LessThanOrAlmostEqual decides the comparison. An empty range list passes this rule.
            RuleFor(x => x.Ranges).Must(ranges => ranges.All(r => r.Readability.LessThanOrAlmostEqual(r.Verification))).WithMessage("ReadabilityGreaterThanVerification");
        }

        private bool IsDeviceCompliant(ComplianceTableViewModel vm, string deviceClass)
        {
            // The class is matched ignoring case under the invariant culture, so "ii" passes as
            // "II". A matching class still fails if any range has a null Verification. With no
            // ranges at all, All returns true and the check passes.
            if(AllowableClasses.Contains(deviceClass, System.StringComparison.InvariantCultureIgnoreCase))
                return vm.CurrentCertificate.Device.Ranges.All(o => o.Verification != null);

            return false;
        }
    }
}
