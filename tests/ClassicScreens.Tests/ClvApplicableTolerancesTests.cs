using System.Runtime.CompilerServices;
using NorreRo.CLV.Installers;
using NorreRo.CLV.LookupFiles;
using NorreRo.CLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV's shipped applicable tolerances (LookupFiles/ApplicableTolerances.xml), read by a vehicle
    /// scale's certificate: Canada's class IIIHD in-service limits of error.
    /// </summary>
    [Collection("CLV")]
    public class ClvApplicableTolerancesTests
    {
        [Fact]
        public void A_class_IIIHD_vehicle_scale_takes_Canada_s_limits_from_the_shipped_table()
        {
            // The CLV tests' set-up gives the lookups the program's folder (and a table of their own, put aside here).
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var ownTable = ApplicableTolerances.AdditionalLookupFolder;
            ApplicableTolerances.AdditionalLookupFolder = string.Empty;
            ApplicableTolerances.ResetInstance();
            try
            {
                var certificate = ModuleHost.Certificate<ICLVCertificate>(new CertificateInstaller());
                certificate.LoadDsmDevice(ModuleHost.Device(400000, 20), true);
                certificate.Device.Class = "IIIHD";
                certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;

                // 1 e up to 500 e, then 1 e more for each further 800 e or less, at most 22 e (e = 20 kg).
                Assert.Equal(20, certificate.GetTolerence(10000));
                Assert.Equal(40, certificate.GetTolerence(26000));
                Assert.Equal(60, certificate.GetTolerence(26020));
                Assert.Equal(420, certificate.GetTolerence(330000));
                Assert.Equal(440, certificate.GetTolerence(400000));
                Assert.Equal(20, certificate.GetTolerence(26000, true));
            }
            finally
            {
                ApplicableTolerances.AdditionalLookupFolder = ownTable;
                ApplicableTolerances.ResetInstance();
            }
        }
    }
}
