using NorreRo.AlroLia.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA's method screen on a started certificate (as AlroLiaSubstitutionResumeTests starts one): what its
    /// validation reports.
    /// </summary>
    [Collection("XR")]
    public class AlroLiaMethodTests
    {
        /// <summary>
        /// A multi-interval scale with no certificate type chosen: only the missing type is reported (one error), as
        /// the class rule reports nothing then; the multi-interval error belongs to the OIML (reverification) type.
        /// </summary>
        [Fact]
        public void A_multi_interval_scale_with_no_certificate_type_reports_only_the_missing_type()
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = 17;
            var (certificate, navigation) = AlroLiaSubstitutionResumeTests.Started("TECH-017-ALROLIA", device);
            certificate.Device.InstrumentType = RangeType.MultiInterval;
            var method = AlroLiaSubstitutionResumeTests.Screen<MethodViewModel>(certificate, navigation);
            method.InitializeViewModel();
            method.CertificateType = null;
            method.Validate();

            Assert.Equal(1, method.ErrorsCount);
        }
    }
}
