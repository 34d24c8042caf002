using System.Linq;
using NorreRo.XrPv.ViewModels;
using NorreRo.XrPv.ViewModels.Tests;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Rows of the classic test screens a new user leaves empty or marks not applicable: the screens save and the
    /// certificate is finished.
    /// </summary>
    [Collection("XR")]
    public class RowRulesSweep2Tests
    {
        /// <summary>
        /// A new XrPv verification from its item: a product's other contaminant named, judged not applicable and its
        /// sphere size left empty (a contaminant has no rules of its own), saved, and the final screen saved.
        /// </summary>
        [Fact]
        public void An_xrpv_contaminant_without_its_sphere_size_is_saved_and_the_verification_finished()
        {
            var certificate = XrScVscNavigationTests.Start<XrPvCertificate>("XRPV", new NorreRo.XrPv.Installers.CertificateInstaller(), ModuleHost.Device(15, 0.01m));
            var products = XrScResumeTests.Screen<ProductSpecificationViewModel, IXrPvCertificate>(certificate);
            var final = XrScResumeTests.Screen<FinalViewModel, IXrPvCertificate>(certificate);
            products.InitializeViewModel();
            var spec = (ProductSpecificationTestViewModel)products.GetTests().Single();
            spec.NumberOfProducts = 1;
            var product = spec.Products[0];
            var na = spec.PassFailOptions.Single(x => x.Value == PassFailOptions.NotApplicable);
            (product.ProductName, product.ProductNumber, product.ConveyorSpeed, product.NumberOfPasses) = ("Cereal", "C-1", "30", 3);
            (product.StainlessSteelResult, product.GlassResult) = (na, na);
            (product.OtherContaminants[0].Name, product.OtherContaminants[0].Result) = ("Bone", na);
            Assert.True(products.IsValid);
            XrScResumeTests.Save(products);
            final.InitializeViewModel();
            XrScResumeTests.Save(final);

            Assert.True(certificate.Complete);
            Assert.Equal("Bone", certificate.ProductSpecification.Products[0].OtherContaminantName1);
            Assert.Null(certificate.ProductSpecification.Products[0].OtherSphereSize1);
        }
    }
}
