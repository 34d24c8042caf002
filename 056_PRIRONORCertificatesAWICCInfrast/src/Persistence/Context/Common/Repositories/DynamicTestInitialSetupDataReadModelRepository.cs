using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using IDynamicTestInitialSetupDataReadModelRepository = PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories.IDynamicTestInitialSetupDataReadModelRepository;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Common.Repositories
{
    /// <summary>
    /// The setup a dynamic test starts from, joined from what the certificate file holds: the article (package) of
    /// the test load definition with its configured belt speed, its reference weights from the package's calibration (its nominal weights while it
    /// is not calibrated), the correction factor stored for the lane and conveyor at the stage, the device's type and
    /// class, and the method selection's tolerance (and whether it differs from the one the device's last certificate
    /// applied), MID and indication collect method.
    /// </summary>
    internal sealed class DynamicTestInitialSetupDataReadModelRepository : IDynamicTestInitialSetupDataReadModelRepository
    {
        private readonly IDynamicTestLoadReadModelRepository _articles;
        private readonly ITestLoadCalibrationReadModelRepository _calibrations;
        private readonly ICorrectionFactorReadModelRepository _correctionFactors;
        private readonly ICertificateReadModelRepository _certificate;
        private readonly IMethodSelectionReadModelRepository _methodSelection;
        private readonly IAwiccSpecDataService _specData;

        public DynamicTestInitialSetupDataReadModelRepository(IDynamicTestLoadReadModelRepository articles,
            ITestLoadCalibrationReadModelRepository calibrations, ICorrectionFactorReadModelRepository correctionFactors,
            ICertificateReadModelRepository certificate, IMethodSelectionReadModelRepository methodSelection, IAwiccSpecDataService specData)
        {
            _articles = articles ?? throw new ArgumentNullException(nameof(articles));
            _calibrations = calibrations ?? throw new ArgumentNullException(nameof(calibrations));
            _correctionFactors = correctionFactors ?? throw new ArgumentNullException(nameof(correctionFactors));
            _certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _methodSelection = methodSelection ?? throw new ArgumentNullException(nameof(methodSelection));
            _specData = specData ?? throw new ArgumentNullException(nameof(specData));
        }

        public async Task<DynamicTestInitialSetupDataReadModel> GetInitialSetupData(string stage, string articleId, int conveyorNumber,
            int laneNumber, string testName, CancellationToken cancellationToken)
        {
            var article = await _articles.GetArticleReadModelAsync(articleId, cancellationToken).ConfigureAwait(false) ?? new ArticleReadModel();
            var calibration = await _calibrations.GetResultsAsync(articleId, cancellationToken).ConfigureAwait(false);
            var device = (await _certificate.GetDeviceSettingsReadModel(cancellationToken).ConfigureAwait(false)).Value;
            var methods = await _methodSelection.GetReadModelAsync(cancellationToken).ConfigureAwait(false);
            var tolerance = methods.Tolerances.ToAwiccToleranceName();
            var lastTolerances = (await _specData.GetMethodSelectionAsync(cancellationToken).ConfigureAwait(false))?.Tolerances;
            var collectMethod = methods.TestMethods?.IndicationCollectMethod;

            return new DynamicTestInitialSetupDataReadModel
            {
                ArticleName = article.Name,
                ArticleLength = article.Length,
                ArticleWidth = article.Width,
                ArticleHeight = article.Height,
                TareWeight = article.NominalTareWeight,
                NominalNetWeight = article.NominalNetWeight,
                NominalGrossWeight = article.NominalGrossWeight,
                UseNominalNetWeight = !calibration.HasValue,
                ReferenceNetWeight = calibration.HasValue ? calibration.Value.ReferenceNetWeight : article.NominalNetWeight,
                ReferenceGrossWeight = calibration.HasValue ? calibration.Value.ReferenceGrossWeight : article.NominalGrossWeight,
                ConfiguredBeltSpeed = article.Speed,
                CurrentCorrectionFactor = await GetCorrectionFactor(stage, article, laneNumber, conveyorNumber, device.CorrectionFactorType,
                    cancellationToken).ConfigureAwait(false) ?? article.CorrectionFactor,
                AutomaticWeighingType = device.AutomaticDeviceType,
                AutomaticWeighingClass = device.AutomaticWeighingClass,
                AwiccStandardTolerance = tolerance,
                ToleranceTypeChanged = lastTolerances != null && lastTolerances.ToAwiccToleranceName() != tolerance,
                IsMID = methods.Services?.MID ?? false,
                IsManualEntry = IndicationCollectMethod.IsManualEntryEnabled(collectMethod, testName),
                IsLMDCEntry = collectMethod == IndicationCollectMethod.LMDC.Name,
                IsUSBEntry = collectMethod == IndicationCollectMethod.USB.Name
            };
        }

        /// <summary>
        /// The factor stored for the lane and conveyor at the stage (as found or as left), by the device's correction
        /// factor type: the global factor, the package's own indication, or the matrix indication at the package's
        /// nominal net weight. None when nothing is stored.
        /// </summary>
        private async Task<decimal?> GetCorrectionFactor(string stage, ArticleReadModel article, int laneNumber, int conveyorNumber,
            string correctionFactorType, CancellationToken cancellationToken)
        {
            var stored = await _correctionFactors.GetAsync(CorrectionFactorIdentity.Create(laneNumber, conveyorNumber).Value, cancellationToken)
                .ConfigureAwait(false);
            var factor = stored.IsSuccess ? stored.Value : null;
            if (factor == null)
                return null;

            var asFound = stage == CertificateStage.AsFound.Name;
            if (correctionFactorType == CorrectionFactorType.Global.Name)
                return (asFound ? factor.GlobalCorrectionFactorAsFound : factor.GlobalCorrectionFactorAsLeft)?.RoundedValue;

            CorrectionFactorIndication indication = correctionFactorType == CorrectionFactorType.Package.Name
                ? factor.CorrectionFactorIndications.FirstOrDefault(x => x.ArticleId == article.TestLoadId)
                : factor.CorrectionFactorIndications.FirstOrDefault(x => x.Weight.HasValue && x.Weight.Value.RoundedValue == article.NominalNetWeight);
            return (asFound ? indication?.AsFound : indication?.AsLeft)?.RoundedValue;
        }
    }
}
