using System;
using NorreRo.EP.Screens.MethodSelection;
using NorreRo.EP.Screens.MethodSelection.ViewModel;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace Ep.Tests
{
    public class MethodSelectionTests
    {
        /// <summary>
        /// A row of the method selection names its test by the translations of its source and type, and groups it
        /// under repeatability or accuracy tests; a locked choice stays locked.
        /// </summary>
        [Fact]
        public void A_test_row_is_named_by_its_source_and_type_and_grouped_by_its_kind()
        {
            var factory = new TestMethodViewModelFactory(new MethodSelectionTranslations());
            var id = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;

            var repeatability = factory.Create(TestSource.Spec, 2000m, null, 500m, TestType.Repeatability, new Lockable<bool>(true, true), id);
            var eccentricity = factory.Create(TestSource.Import, 2000m, null, null, TestType.Eccentricity, new Lockable<bool>(false, false), id);

            Assert.Equal("Last Certificate", repeatability.TestSourceName.Value);
            Assert.Equal("Repeatability", repeatability.TestTypeName.Value);
            Assert.Equal("Repeatability Tests", repeatability.GroupName.Value);
            Assert.True(repeatability.Selected.Value);
            Assert.True(repeatability.Selected.IsReadonly);
            Assert.Equal("Imported", eccentricity.TestSourceName.Value);
            Assert.Equal("Eccentricity", eccentricity.TestTypeName.Value);
            Assert.Equal("Accuracy Tests", eccentricity.GroupName.Value);
            Assert.False(eccentricity.Selected.IsReadonly);
        }
    }
}
