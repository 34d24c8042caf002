using System.Runtime.CompilerServices;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV's shipped applicable tolerances (LookupFiles/ApplicableTolerances.xml), read by a vehicle
    /// scale's certificate: Canada's in-service limits of error (SI/98-81), the acceptance ones half.
    /// </summary>
    [Collection("CLV")]
    public class ClvApplicableTolerancesTests
    {
        private static ICLVCertificate NewCertificate(string deviceClass, decimal capacity)
        {
            // The CLV tests' set-up gives the lookups the program's folder.
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(capacity, 20), true);
            certificate.Device.Class = deviceClass;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            return certificate;
        }

        [Fact]
        public void A_class_IIIHD_vehicle_scale_takes_Canada_s_limits_from_the_shipped_table()
        {
            var certificate = NewCertificate("IIIHD", 400000);

            // 1 e up to 500 e, then 1 e more for each further 800 e or less, at most 22 e (e = 20 kg).
            Assert.Equal(20, certificate.GetTolerence(10000));
            Assert.Equal(40, certificate.GetTolerence(26000));
            Assert.Equal(60, certificate.GetTolerence(26020));
            Assert.Equal(420, certificate.GetTolerence(330000));
            Assert.Equal(440, certificate.GetTolerence(400000));
            Assert.Equal(20, certificate.GetTolerence(26000, true));
        }

        /// <summary>
        /// A vehicle scale of class N/A, which CLV's device information and VSC's method screens accept for Canada (and
        /// VSC's for the United States), takes that country's vehicle class limits: IIIHD's, and III L's (the tables had
        /// no N/A rows, so its first test screen threw).
        /// </summary>
        [Fact]
        public void A_class_N_A_vehicle_scale_takes_its_country_s_vehicle_class_limits()
        {
            Assert.Equal(40, NewCertificate("N/A", 400000).GetTolerence(26000));

            var vsc = XrScVscNavigationTests.Start<PRIRONOR.Certificates.VSC.Models.VsCertificate>("VSC", new NorreRo.Vsc.Installers.CertificateInstaller(), ModuleHost.Device(400000, 20));
            vsc.Device.Class = "N/A";
            vsc.VehicleScaleApplicableToleranceType = PRIRONOR.Certificates.VSC.Models.VehicleScaleApplicableToleranceTypes.InService;
            vsc.VehicleScaleCertificateType = PRIRONOR.Certificates.VSC.Models.VehicleScaleCertificateTypes.Canada;
            Assert.Equal(40, vsc.GetTolerence(26000));
            vsc.VehicleScaleCertificateType = PRIRONOR.Certificates.VSC.Models.VehicleScaleCertificateTypes.UnitedStates;
            Assert.Equal(60, vsc.GetTolerence(26000));
        }

        [Fact]
        public void A_class_III_scale_takes_one_two_or_three_intervals_by_band_from_the_shipped_table()
        {
            var certificate = NewCertificate("III", 60000);

            // e = 20 kg: 1 e up to 500 e (10 000 kg), 2 e up to 2000 e (40 000 kg), 3 e past it; acceptance half.
            Assert.Equal(20, certificate.GetTolerence(10000));
            Assert.Equal(40, certificate.GetTolerence(10020));
            Assert.Equal(40, certificate.GetTolerence(40000));
            Assert.Equal(60, certificate.GetTolerence(40020));
            Assert.Equal(60, certificate.GetTolerence(60000));
            Assert.Equal(30, certificate.GetTolerence(60000, true));
        }
    }
}
