/*
 * Builds a domain TestArticleCalibration from a stored ArticleCalibration row. The factory first
 * creates the calibration for the article, target and conveyor. Stored values resolved through the
 * numeric value service and the test load service are then applied through the calibration's
 * setters in a fixed order: correction factor, test load with pre-weight, then the dynamic and
 * static readings. Any reference that does not resolve is skipped, leaving that value as the
 * factory created it.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Dynamic.Article;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Repositories.Mapping.Impl
{
    public class ArticleCalibrationMapper : IArticleCalibrationMapper
    {
        private readonly ITestArticleCalibrationFactory _testArticleCalibrationFactory;

        public ArticleCalibrationMapper(ITestArticleCalibrationFactory testArticleCalibrationFactory)
        {
            _testArticleCalibrationFactory = testArticleCalibrationFactory;
        }


        public async Task<TestArticleCalibration> MapCalibration(
            TestArticle article,
            ArticleCalibration calibrationDto,
            INumericValueService nvs,
            ITestLoadService tls,
            CancellationToken cancellationToken)
        {
            // ExtScale picks the target. The conveyor id needs both numbers: lane 2 with conveyor
            // 1 gives ConveyorId(2, 1), while lane 2 with no conveyor gives ConveyorId.Empty.
            TestArticleCalibration calibration = await _testArticleCalibrationFactory
                .CreateArticleCalibration(
                    article,
                    calibrationDto.ExtScale 
                        ? TestArticleCalibrationTarget.ExternalScale
                        : TestArticleCalibrationTarget.Device,
                    calibrationDto.TargetLane == null || calibrationDto.TargetConveyor == null
                        ? ConveyorId.Empty
                        : new ConveyorId((int)calibrationDto.TargetLane, (int)calibrationDto.TargetConveyor),
                    cancellationToken
                )
                .ConfigureAwait(true);

            // Six references are fetched in one call into a dictionary keyed by reference id, and
            // each later lookup is skipped when its id is missing from it.
            IDictionary<string, Numeric> numRefViews =
                nvs.GetMany(
                    calibrationDto.CorrFactorNumRefId,
                    calibrationDto.DynReading1NumRefId,
                    calibrationDto.DynReading2NumRefId,
                    calibrationDto.StaticReading1NumRefId,
                    calibrationDto.StaticReading2NumRefId,
                    calibrationDto.PreWeightNumRefId 
                );

            if (numRefViews.TryGetValue(calibrationDto.CorrFactorNumRefId, out Numeric corrFactorNumVal))
            {
                // OriginalValue is used for every value applied here, not a rounded one.
                calibration.SetCorrectionFactor(corrFactorNumVal.OriginalValue);
            }

            // The test load and pre-weight come before the readings (a new pre-weight clears them).
            // They are touched only when a test load reference is stored.
            // With an empty reference, the pre-weight value is ignored even if it resolves.
            if (!string.IsNullOrEmpty(calibrationDto.TestLoadRefId))
            {
                var testLoad = await tls.GetTestLoadModel(calibrationDto.TestLoadRefId, cancellationToken).ConfigureAwait(true);

                // A locked pre-weight is left alone and only the test load is set, even when a
                // stored pre-weight resolves.
                if (!calibration.PreWeightLocked &&
                    numRefViews.TryGetValue(calibrationDto.PreWeightNumRefId, out Numeric preWeightNumVal))
                {
                    await calibration.SetPreWeightAndTestLoad(preWeightNumVal.OriginalValue, testLoad);
                }
                else
                {
                    await calibration.SetTestLoad(testLoad);
                }
            }

            // Readings are applied in the order dynamic 1, dynamic 2, static 1, static 2, each
            // only when its reference resolves.
            if(numRefViews.TryGetValue(calibrationDto.DynReading1NumRefId, out Numeric dynReading1NumVal))
            {
                await calibration.SetDynamicReading1(dynReading1NumVal.OriginalValue);
            }

            if (numRefViews.TryGetValue(calibrationDto.DynReading2NumRefId, out Numeric dynReading2NumVal))
            {
                await calibration.SetDynamicReading2(dynReading2NumVal.OriginalValue);
            }

            if (numRefViews.TryGetValue(calibrationDto.StaticReading1NumRefId, out Numeric staticReading1NumVal))
            {
                await calibration.SetStaticReading1(staticReading1NumVal.OriginalValue);
            }

            if (numRefViews.TryGetValue(calibrationDto.StaticReading2NumRefId, out Numeric staticReading2NumVal))
            {
                await calibration.SetStaticReading2(staticReading2NumVal.OriginalValue);
            }

            // The calibration is returned even when no stored value resolved; it then holds only
            // what the factory set.
            return calibration;
        }
    }
}
