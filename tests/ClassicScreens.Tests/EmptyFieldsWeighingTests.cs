using System.Collections.Generic;
using System.Linq;
using NorreRo.Dkd.Models;
using CustomerToleranceAnnexConfiguration = PRIRONOR.Certificates.ACC.Models.CustomerToleranceAnnexConfiguration;
using CustomerToleranceErrorOfIndicationPoint = PRIRONOR.Certificates.ACC.Models.CustomerToleranceErrorOfIndicationPoint;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Jobs walked as a new user: optional fields left empty, loads made of several weights.
    /// </summary>
    [Collection("Dkd")]
    public class EmptyFieldsWeighingTests
    {
        /// <summary>
        /// Dkd's customer annex with two points (tare left empty) in one error-of-indication window: the
        /// Euramet point is the load made of the fewest pieces of the selected sets, 15 kg (10 + 5) rather
        /// than 13 kg (10 + 2 + 1).
        /// </summary>
        [Fact]
        public void Dkd_s_euramet_customer_point_is_the_load_of_fewest_pieces()
        {
            var certificate = DkdCertificateTests.NewCertificate();
            var device = ModuleHost.Device(30, 0.001m);
            device.Id = 4711;
            device.SerialNumber = "SN-4711";
            certificate.LoadDsmDevice(device, true);
            certificate.SelectedWeights = new List<WeightEquipment>
            {
                new WeightEquipment { EquipmentNumber = "W-F1-9", Class = "F1", WeightSetType = "OIML", WeightSystem = "Metric", IsPrimary = true,
                    Details = new List<WeightEquipment.Detail> { new WeightEquipment.Detail(10000), new WeightEquipment.Detail(5000) } },
                new WeightEquipment { EquipmentNumber = "W-M1-9", Class = "M1", WeightSetType = "OIML", WeightSystem = "Metric",
                    Details = new List<WeightEquipment.Detail> { new WeightEquipment.Detail(2000), new WeightEquipment.Detail(1000) } },
            };
            certificate.SelectedToleranceAnnex = ToleranceType.Customer;
            certificate.CustomerTolerances = new CustomerToleranceAnnexConfiguration();
            certificate.CustomerTolerances.ErrorOfIndicationPoints.Add(new CustomerToleranceErrorOfIndicationPoint { TestLoad = 13, Tolerance = 0.02 });
            certificate.CustomerTolerances.ErrorOfIndicationPoints.Add(new CustomerToleranceErrorOfIndicationPoint { TestLoad = 15, Tolerance = 0.02 });
            certificate.NumberOfErrorOfIndicationPoints = 4;
            certificate.AdditionalPoints.Clear();
            certificate.CurrentOption = Options.AsFound;

            var loads = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IErrorOfIndicationCalculations>().GetDefaultTestLoads(certificate);

            // The window around 15 kg (30 kg in 4 steps) runs from 11.251 kg to 18.75 kg.
            var euramet = loads.Where(x => x.IsEuramet && x.Load > 11.251 && x.Load <= 18.75).Select(x => x.Load.Value);
            Assert.Equal(new[] { 15d }, euramet);
        }
    }
}
