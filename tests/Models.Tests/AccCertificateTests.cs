using System.Collections.Generic;
using Castle.DynamicProxy;
using Classic.Tests;
using PRIRONOR.Certificates.ACC.Calculations.Impl;
using PRIRONOR.Certificates.ACC.Installers;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace Models.Tests
{
    /// <summary>
    /// ACC: the certificate as its installer joins it (the screens' layer, 035, is not in the tree).
    /// </summary>
    [Collection("Acc")]
    public class AccCertificateTests
    {
        /// <summary> The technician's profile, no logo; its ACC settings: each text setting gives its own name. </summary>
        internal sealed class AccProfile : IInterceptor
        {
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_" + nameof(ITechnicianInfo.AccSettings)
                    ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget(typeof(IAccProjectSettings), this)
                    : invocation.Method.ReturnType == typeof(string) && invocation.Method.DeclaringType == typeof(IAccProjectSettings) ? invocation.Method.Name.Substring(4)
                    : invocation.Method.ReturnType.IsValueType ? System.Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        /// <summary>
        /// A worksheet started for a 6.2 kg balance (d = 0.01 g): the as-found minimum weight failed
        /// at a safety factor of 2, the as-left stage waived by the customer; saved and read back,
        /// then resumed as the final certificate, its as-found weights counting for both stages.
        /// </summary>
        [Fact]
        public void A_worksheet_keeps_its_gwp_verdict_through_a_reload_and_resumes_as_final()
        {
            var certificate = Start("ACC-D1W");
            Assert.True(certificate.IsWorksheet);
            Assert.Equal("D1", certificate.AccreditationCode);
            Assert.Equal("AccreditedWorkInstructionNumber", certificate.WorkInstructionNumber);
            Assert.Equal("ACC-D1W Certificate of Calibration", Texts.Translations["en"]["CertificateName"][0].Item2);

            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
            certificate.SelectedToleranceAnnex = ToleranceType.Gwp;
            certificate.RequiredWeighingAccuracy = 0.1;
            certificate.SafetyFactorAsFound = 2;
            certificate.SmallestNetWeight = 1;
            certificate.MinimumSampleWeights.AsFoundGwpMinimumWeightResult = IndicationResult.Fail;
            certificate.GwpNoAsLeftCustomerDemand = true;
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Type = EquipmentType.AsFoundWeight } };

            var reloaded = ClassicHost.Reloaded<AccCertificate>(certificate);
            var (asFound, asLeft) = reloaded.ConvertToGwpGraphData();
            Assert.Equal(GwpGraphTypes.FailGreaterThanOneSafetyFactor, asFound.Data.GwpGraphType);
            Assert.Equal(GwpGraphTypes.None, asLeft.Data.GwpGraphType);

            reloaded.Resume();
            Assert.Equal("ACC-D1", reloaded.DocumentTypeCode);
            Assert.Equal(EquipmentType.BothWeight, reloaded.SelectedWeights[0].Type);
        }

        /// <summary>
        /// Without a safety factor (and no HB44 or SCC tolerance) the smallest net weight counts as not
        /// determined, whatever the minimum weight's verdict; with a HB44 tolerance and a safety factor
        /// of at most one it and the GWP are determined.
        /// </summary>
        [Fact]
        public void The_gwp_graph_type_follows_the_safety_factor_and_the_tolerance()
        {
            var certificate = Start("ACC");
            certificate.SelectedToleranceAnnex = ToleranceType.Gwp;
            certificate.RequiredWeighingAccuracy = 0.1;
            certificate.SmallestNetWeight = 1;
            certificate.MinimumSampleWeights.AsFoundGwpMinimumWeightResult = IndicationResult.Fail;
            Assert.Equal(GwpGraphTypes.SNWNotDetermined, certificate.ConvertToGwpGraphData(Options.AsFound).GwpGraphType);

            certificate.SafetyFactorAsFound = 1;
            certificate.UseHb44AcceptanceTolerance = true;
            certificate.MinimumSampleWeights.AsFoundGwpMinimumWeightResult = IndicationResult.Pass;
            Assert.Equal(GwpGraphTypes.SNWAndGwpDetermined, certificate.ConvertToGwpGraphData(Options.AsFound).GwpGraphType);
        }

        /// <summary>
        /// The GWP summary of a pre-test pass when no pre-test was weighed has no error-of-indication
        /// tolerance to judge: it is not applicable, and the summary is still written.
        /// </summary>
        [Fact]
        public void A_gwp_summary_without_error_of_indication_tolerances_is_not_applicable()
        {
            var certificate = Start("ACC");
            certificate.SelectedToleranceAnnex = ToleranceType.Gwp;
            certificate.RequiredWeighingAccuracy = 0.1;
            certificate.UseUnknownSmallestNetWeight = true;

            certificate.SaveGwpSummaryInformation(Options.AsFound, true);
            Assert.Equal(IndicationResult.Na, certificate.GwpAnnexSummary.AsFoundErrorOfIndicationResult);
        }

        /// <summary>
        /// A CTR code takes the CTR work instruction and keeps its accreditation in the final code; a
        /// worksheet's code is the ACC worksheet code whatever it started from.
        /// </summary>
        [Fact]
        public void A_ctr_sample_keeps_its_accreditation_and_a_worksheet_code_replaces_it()
        {
            var certificate = Start("CTR-77-S");
            Assert.False(certificate.IsAcc);
            Assert.True(certificate.IsSample);
            Assert.Equal("CtrWorkInstructionNumber", certificate.WorkInstructionNumber);
            Assert.Equal("CTR-77-S", certificate.CreateCertificateCode(true, false));
            Assert.Equal("ACCW", certificate.CreateCertificateCode(true, true));
        }

        /// <summary> The language texts (the program reads them from its translation files). </summary>
        internal sealed class LanguageTexts : ITranslationManager
        {
            public IDictionary<string, Dictionary<string, List<System.Tuple<string, string>>>> Translations { get; } =
                new Dictionary<string, Dictionary<string, List<System.Tuple<string, string>>>>
                {
                    ["en"] = new Dictionary<string, List<System.Tuple<string, string>>>
                    {
                        ["CertificateName"] = new List<System.Tuple<string, string>> { System.Tuple.Create("Header", "{0} Certificate of Calibration") },
                    },
                };

            public TranslationDictionary GetTranslations(string languageCode, string screenName) => null;
        }

        internal static readonly LanguageTexts Texts = new LanguageTexts();

        /// <summary> The ACC settings of AccProfile, but with a Kd factor of 1. </summary>
        private sealed class KdOne : IInterceptor
        {
            public void Intercept(IInvocation invocation) =>
                invocation.ReturnValue = invocation.Method.Name == "get_" + nameof(ITechnicianInfo.AccSettings)
                    ? new ProxyGenerator().CreateInterfaceProxyWithoutTarget(typeof(IAccProjectSettings), this)
                    : invocation.Method.Name == "get_KdFactor" ? 1d
                    : invocation.Method.ReturnType.IsValueType ? System.Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        /// <summary>
        /// With E2 and F1 weights selected and the least-accurate option, a 1 kg weight drifts as the
        /// F1 one would: a third of its 5 mg MPE, in the balance's grams, over √3.
        /// </summary>
        [Fact]
        public void The_drift_of_weights_takes_the_least_accurate_class_uncertainty_in_milligrams()
        {
            var certificate = Start("ACC");
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Class = "E2" }, new WeightEquipment { Class = "F1" } };
            var used = new[] { new WeightEquipment { Class = "E2", WeightSetType = "OIML", WeightSystem = "Metric", Details = new List<WeightEquipment.Detail> { new WeightEquipment.Detail(1000) } } };
            var components = (UncertaintyComponents)certificate.UncertaintyComponents;
            components.TechnicianSettings = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new KdOne());

            Assert.Equal(5.0 / 3 / 1000 / System.Math.Sqrt(3), components.GetCorrectionForDriftOfWeightsSinceLastCalibration(certificate, used, true), 9);
        }

        /// <summary>
        /// A 1 kg F1 weight used without the CMV gives a reference-mass uncertainty of its 5 mg MPE, in the
        /// balance's grams, over √3.
        /// </summary>
        [Fact]
        public void The_reference_mass_uncertainty_takes_the_class_mpe_in_milligrams()
        {
            var certificate = Start("ACC");
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Class = "F1" } };
            var used = new List<WeightEquipment> { new WeightEquipment { Class = "F1", WeightSetType = "OIML", WeightSystem = "Metric", Details = new List<WeightEquipment.Detail> { new WeightEquipment.Detail(1000) } } };
            var calculations = (UncertaintyCalculations)certificate.UncertaintyCalculations;
            calculations.TechnicianInfo = ((UncertaintyComponents)calculations.Components).TechnicianSettings
                = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new KdOne());

            Assert.Equal(0.005 / System.Math.Sqrt(3), calculations.CalculateUncertaintyOfMass(certificate, Options.AsFound, 1000, used).U5, 9);
        }

        private static AccCertificate Start(string code)
        {
            var certificate = ClassicHost.Certificate<AccCertificate>(new WindsorInstaller());
            certificate.TechnicianInfo = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITechnicianInfo>(new AccProfile());
            certificate.TranslationManager = Texts;
            certificate.InitializeData(false);
            certificate.RegisterStartCode(code, false);
            certificate.LoadDsmDevice(Balance(), true);
            return certificate;
        }

        /// <summary> A 6.2 kg class II balance (d = 0.01 g, e = 0.1 g) of the registry, new each time. </summary>
        internal static Device Balance()
        {
            var deviceId = (int)(System.DateTime.UtcNow.Ticks % 1000000000);
            return new Device
            {
                Id = deviceId, SerialNumber = "B-" + deviceId, ModelName = "XS6002", ModelType = "Balance",
                Customer = new Customer { Id = 4, LocationNumber = "L-4", Name = "Lab" },
                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
                {
                    Capacity1 = 6200, D1 = 0.01m, E1 = 0.1m, Ranges = 1, Class = "II", InstrumentType = "SR", UnitOfMeasure = "g",
                },
            };
        }
    }
}
