using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The packages of a checkweigher of 600 g with a 300 mm conveyor 1 and a sum-scale conveyor 2.
    /// </summary>
    public class DynamicTestLoadDefinitionTests
    {
        /// <summary> Every package is within the tolerances chosen in method selection. </summary>
        private sealed class WithinTolerance : IToleranceValidator
        {
            public Task<Result<Unit, IValidationState>> CheckTolerance(int c, decimal net, decimal gross, CancellationToken t) =>
                Task.FromResult(ValidationStateBuilder.Pure());
        }

        private static readonly DeviceSettingsCandidate Device = new()
        {
            MaxCapacity = 600m, HasSumScale = true, LaneWidth = 200m,
            Conveyors = new[] { new ConveyorCandidate { Number = 1, Length = 300m }, new ConveyorCandidate { Number = 2, Length = 300m, SumScale = true } }
        };

        private static ArticleCandidate Package(string id, decimal gross, params int[] conveyors) => new()
        {
            TestLoadId = id, Name = "Box " + id, NominalNetWeight = gross - 10m, NominalTareWeight = 10m, NominalGrossweight = gross,
            Length = 100m, Width = 100m, Conveyors = conveyors, RequiresEccentricityCalibration = true
        };

        private static DynamicTestLoadDefinition Define(params ArticleCandidate[] packages) =>
            DynamicTestLoadDefinition.Create(new DynamicTestLoadCandidate { Articles = packages, DeviceSettings = Device }, new WithinTolerance(), 1).Value;

        private static IEnumerable<string> Codes<T>(Result<T, IValidationState> result) => result.Error.ToErrors().Select(x => x.ErrorCode);

        [Fact]
        public void Warnings_are_reported_but_do_not_stop_the_definition_while_a_package_without_conveyor_does()
        {
            var heavy = Package("A", 700m, 1);
            var candidate = new DynamicTestLoadCandidate { Articles = new[] { heavy }, DeviceSettings = Device };

            var codes = Codes(DynamicTestLoadDefinition.Validate(candidate, new WithinTolerance(), 1)).ToList();
            Assert.Contains(DynamicTestLoadMessages.TestLoadMaxCapacityExceeded(null).ErrorCode, codes);
            Assert.Contains(DynamicTestLoadMessages.NoTestLoadOnSumScale.ErrorCode, codes);
            Assert.True(DynamicTestLoadDefinition.Create(candidate, new WithinTolerance(), 1).IsSuccess);

            var noConveyor = new DynamicTestLoadCandidate { Articles = new[] { Package("B", 200m) }, DeviceSettings = Device };
            Assert.Contains(DynamicTestLoadMessages.AtLeastConveyorMustBeSelectedErrorCode,
                Codes(DynamicTestLoadDefinition.Create(noConveyor, new WithinTolerance(), 1)));
        }

        [Fact]
        public void A_renamed_package_keeps_its_place_and_tells_its_old_id()
        {
            var definition = Define(Package("A", 200m, 1, 2));
            var renamed = Package("A2", 200m, 1, 2);
            renamed.OrginalTestLoadId = "A";

            Assert.True(definition.AddOrUpdateArticle(renamed, Device, new WithinTolerance(), 1).IsSuccess);

            Assert.Equal("A2", Assert.Single(definition.Articles).Id);
            var renaming = Assert.IsType<ArticleIdOrNameUpdatedEvent>(Assert.Single(definition.DomainEvents));
            Assert.Equal("A", renaming.OrginalArticleId);
        }

        [Fact]
        public void A_package_a_dynamic_test_ran_with_cannot_be_deleted_nor_another_added()
        {
            var definition = Define(Package("A", 200m, 1, 2));
            Assert.True(definition.UpdateDynamicTestList("A", "AsFound").IsSuccess);

            Assert.Contains(DynamicTestLoadMessages.DynamicatllyTestedArticleDeleteError, Codes(definition.DeleteArticle("A", true)));
            Assert.Contains(DynamicTestLoadMessages.ArticleErrors.PackageCannotBeAdded,
                Codes(definition.AddOrUpdateArticle(Package("B", 300m, 1), Device, new WithinTolerance(), 1)));
            var faster = Package("A", 200m, 1, 2);
            faster.Speed = 30m;
            Assert.Contains(DynamicTestLoadMessages.ArticleErrors.PackageUsedInDynamicTestsError,
                Codes(definition.AddOrUpdateArticle(faster, Device, new WithinTolerance(), 1)));
            Assert.Single(definition.Articles);
        }

        [Fact]
        public void The_package_of_the_NAWI_pre_test_is_deleted_only_when_confirmed()
        {
            var definition = Define(Package("A", 200m, 1, 2), Package("B", 400m, 1));
            definition.SetArticleSelectedInNAWIpreTest("B", 400m);

            Assert.Contains(DynamicTestLoadMessages.DeleteArticleUsedInNAWIPreTestComfirmationErrorCode, Codes(definition.DeleteArticle("B", false)));
            Assert.Equal(2, definition.Articles.Count);

            Assert.True(definition.DeleteArticle("B", true).IsSuccess);
            Assert.Equal("A", Assert.Single(definition.Articles).Id);
            Assert.Equal("B", Assert.IsType<ArticleDeletedEvent>(Assert.Single(definition.DomainEvents)).articleId);
        }

        [Fact]
        public void A_package_heavier_than_the_one_of_the_NAWI_pre_test_needs_confirmation()
        {
            var definition = Define(Package("A", 200m, 1, 2));
            definition.SetArticleSelectedInNAWIpreTest("A", 200m);
            Assert.True(definition.CheckForNAWIHeaviestArticleChangeConfirmation(false).IsSuccess);

            Assert.True(definition.AddOrUpdateArticle(Package("B", 400m, 1), Device, new WithinTolerance(), 1).IsSuccess);

            Assert.Contains(DynamicTestLoadMessages.HeaviestArticleChangeConfirmationErrorCode,
                Codes(definition.CheckForNAWIHeaviestArticleChangeConfirmation(false)));
            Assert.Empty(definition.DomainEvents);
            Assert.True(definition.CheckForNAWIHeaviestArticleChangeConfirmation(true).IsSuccess);
            Assert.IsType<ConfirmedArticleGrossWeightChangedEvent>(Assert.Single(definition.DomainEvents));
            Assert.DoesNotContain(definition.Articles, x => x.UsedInNAWIPreTest);
        }
        [Fact]
        public void A_package_without_eccentricity_test_needs_a_remark_whose_open_reason_is_explained_and_may_be_disabled()
        {
            var withoutEccentricity = Package("A", 200m, 1, 2);
            withoutEccentricity.RequiresEccentricityCalibration = false;
            var definition = Define(withoutEccentricity);

            Assert.Contains(ArticleCertificateRemarksErrors.ReasonRequiredErrorCode,
                Codes(ArticleCertificateRemarks.Create(new ArticleCertificateRemarksCandidate(), definition, false)));
            Assert.True(ArticleCertificateRemarks.Create(new ArticleCertificateRemarksCandidate(), Define(Package("B", 200m, 1, 2)), false).IsSuccess);
            Assert.Contains(ArticleCertificateRemarksErrors.ReasonExplanationRequiredErrorCode,
                Codes(ArticleCertificateRemarks.Create(new ArticleCertificateRemarksCandidate { Reason = "Other" }, definition, false)));
            Assert.Contains(ArticleCertificateRemarksErrors.OpenRemarksNotAllowedErrorCode,
                Codes(ArticleCertificateRemarks.Create(new ArticleCertificateRemarksCandidate { Reason = "Other", ReasonExplanation = "Guided" }, definition, true)));
            Assert.Equal("PhysicalGuides",
                ArticleCertificateRemarks.Create(new ArticleCertificateRemarksCandidate { Reason = "PhysicalGuides" }, definition, true).Value.Reason.Name);
        }
        [Fact]
        public void An_inventory_import_proposes_packages_in_the_device_units_and_keeps_calibrated_ones()
        {
            var gram = MassUnitOfMeasure.Create("Gram").Value;
            var millimeter = DimensionUnitOfMeasure.Create("Millimeter").Value;
            ArticleImportCandidate Offered(string id, string mass) =>
                new() { Id = id, Name = id, MassUnitOfMeasure = mass, DimensionsUnitOfMeasure = "Millimeter", NominalGrossWeight = 200m, TargetConveyors = new[] { 1 } };

            var first = DynamicTestLoadDefinition.AnalyzeNewImportInventory(new[] { Offered("A", "Gram"), Offered("B", "Pound") }, gram, millimeter);
            Assert.Equal("A", Assert.Single(first.ToImport).Article.Id);
            Assert.Equal("B", Assert.Single(first.ToDiscard).Article.Id);
            Assert.Contains(DynamicTestLoadMessages.ImportNewArticleInvalidMassUoMErrorCode, first.Messages.Select(x => x.ErrorCode));

            var definition = Define(Package("A", 200m, 1), Package("C", 300m, 1));
            definition.UpdateCalibratedArticlesList("A");
            var again = definition.CompareImportInventoryWithCurrent(new[] { Offered("A", "Gram") }, gram, millimeter);
            Assert.Contains(DynamicTestLoadMessages.ImportArticleAlreadyCalibratedErrorCode, Assert.Single(again.ToDiscard).Messages.Select(x => x.ErrorCode));
            Assert.Empty(again.ToImport);
            Assert.Equal(DynamicTestLoadMessages.ImportCertificateOnlyArticlesFoundErrorCode, Assert.Single(again.Messages).ErrorCode);
        }

        [Fact]
        public void A_calibrated_package_keeps_its_reference_load_and_weights_and_an_unknown_package_is_refused()
        {
            var definition = Define(Package("A", 200m, 1));
            var weights = new[] { PRIRONOR.Certificates.Shared.Types.WeightId.Create("WS1", 200m, 1).Value };
            var candidate = new PackageCalibrationCandidate
            {
                TestLoadId = "A",
                ReferenceWeightsTestLoad = PRIRONOR.Certificates.Shared.Types.RangedNumeric.Create(200m, 180m, 220m, 0.1m),
                TestLoad = new PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto { UsedWeights = weights }
            };

            Assert.True(definition.UpdatePackageReferenceTestLoad(candidate, null).IsSuccess);
            Assert.Equal(200m, definition.Articles.Single().ReferenceWeightsTestLoad);
            Assert.Equal(weights, definition.Articles.Single().WeightIds);
            Assert.True(definition.UpdatePackageReferenceTestLoad(candidate with { TestLoadId = "B" }, null).IsFailure);
        }
    }
}
