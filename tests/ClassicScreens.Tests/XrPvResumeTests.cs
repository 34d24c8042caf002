using System.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.XrPv.Installers;
using NorreRo.XrPv.ViewModels;
using NorreRo.XrPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// XrPv's checklist and product specification screens on a resume: answered and saved, the certificate read back as a
    /// new process reads it, the screens restored as the navigation restores each logged screen, then saved again.
    /// </summary>
    [Collection("XR")]
    public class XrPvResumeTests
    {
        [Fact]
        public void A_resumed_verification_shows_and_keeps_its_checklist_and_products()
        {
            _ = XrScResumeTests.Wpf.Value;
            var module = ModuleHost.Certificate<IXrPvCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "XRPV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var first = ModuleHost.Reloaded<XrPvCertificate>(module);
            var checklist = XrScResumeTests.Screen<ChecklistViewModel, IXrPvCertificate>(first);
            var products = XrScResumeTests.Screen<ProductSpecificationViewModel, IXrPvCertificate>(first);
            checklist.InitializeViewModel();
            products.InitializeViewModel();
            var answers = (ChecklistTestViewModel)checklist.GetTests().Single();
            answers.SystemSafetyChecklist.EmergencyStop = answers.PassFailOptions.Single(x => x.Value == PassFailOptions.Fail);
            answers.FunctionalChecklist.Encoder = answers.PassFailOptions.Single(x => x.Value == PassFailOptions.NotApplicable);
            var spec = (ProductSpecificationTestViewModel)products.GetTests().Single();
            spec.NumberOfProducts = 2;
            spec.Products[1].ProductName = "Cereal";
            spec.Products[1].GlassResult = spec.PassFailOptions.Single(x => x.Value == PassFailOptions.Fail);
            spec.Products[1].GlassSphereSize = 2.5;
            spec.Products[1].OtherContaminants[0].Name = "Bone";
            spec.Products[1].OtherContaminants[0].SphereSize = 3;
            spec.Products[1].OtherContaminants[0].Result = spec.PassFailOptions.Single(x => x.Value == PassFailOptions.Pass);
            XrScResumeTests.Save(checklist);
            XrScResumeTests.Save(products);

            var resumed = ModuleHost.Reloaded<XrPvCertificate>(first);
            checklist = XrScResumeTests.Screen<ChecklistViewModel, IXrPvCertificate>(resumed);
            products = XrScResumeTests.Screen<ProductSpecificationViewModel, IXrPvCertificate>(resumed);
            checklist.Restore(Options.None);
            products.Restore(Options.None);
            answers = (ChecklistTestViewModel)checklist.GetTests().Single();
            var product = ((ProductSpecificationTestViewModel)products.GetTests().Single()).Products[1];

            Assert.Equal(PassFailOptions.Fail, answers.SystemSafetyChecklist.EmergencyStop?.Value);
            Assert.Equal(PassFailOptions.NotApplicable, answers.FunctionalChecklist.Encoder?.Value);
            Assert.Null(answers.SystemSafetyChecklist.AcPowerInputTest);
            Assert.Equal("Cereal", product.ProductName);
            Assert.Equal(PassFailOptions.Fail, product.GlassResult?.Value);
            Assert.Equal("Bone", product.OtherContaminants[0].Name);
            Assert.Equal(PassFailOptions.Pass, product.OtherContaminants[0].Result?.Value);
            XrScResumeTests.Save(checklist);
            XrScResumeTests.Save(products);
            Assert.Equal(PassFailOptions.Fail, resumed.SystemSafetyChecklist.EmergencyStop);
            Assert.Equal(PassFailOptions.Na, resumed.FunctionalChecklist.Encoder);
            Assert.Equal(2.5, (double)resumed.ProductSpecification.Products[1].GlassSphereSize);
            Assert.Equal(3, (double)resumed.ProductSpecification.Products[1].OtherSphereSize1);
            Assert.Equal("Bone", resumed.ProductSpecification.Products[1].OtherContaminantName1);
        }
    }
}
