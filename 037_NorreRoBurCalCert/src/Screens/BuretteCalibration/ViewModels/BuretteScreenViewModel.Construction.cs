using Castle.Core.Logging;
using NorreRo.BurCalCert.Lars;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels
{
    public partial class BuretteScreenViewModel
    {
        /// <summary>
        /// Builds the six measurement groups, each with as many slots as the domain gives its
        /// category, and the result box.
        /// </summary>
        public BuretteScreenViewModel(
            IRequestCourier courier,
            IApplicationEventSubscriptionManager subscriptionManager,
            IRestartTestService restartTestService,
            IDirectConnectionServiceFactory directConnectionServiceFactory,
            ILogger logger,
            BuretteScreenTranslations translations)
            : base(logger, translations)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _subscriptionManager = subscriptionManager.ThrowIfNull(nameof(subscriptionManager));

            BuretteMeasurementsViewModel Group(BuretteCalibrationType type, BuretteCalibrationCategory weightAt) =>
                CreateMeasurementGroupViewModel(type, weightAt, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(weightAt),
                    restartTestService, logger, translations, courier, directConnectionServiceFactory);

            ReferenceMeasurementsAt10 = Group(BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt10);
            ReferenceMeasurementsAt50 = Group(BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt50);
            ReferenceMeasurementsAt100 = Group(BuretteCalibrationType.RefBurette, BuretteCalibrationCategory.WeightAt100);
            SeriesMeasurementsAt10 = Group(BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt10);
            SeriesMeasurementsAt50 = Group(BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt50);
            SeriesMeasurementsAt100 = Group(BuretteCalibrationType.SeriesBurette, BuretteCalibrationCategory.WeightAt100);
            AllGroups = new[]
            {
                ReferenceMeasurementsAt10, ReferenceMeasurementsAt50, ReferenceMeasurementsAt100,
                SeriesMeasurementsAt10, SeriesMeasurementsAt50, SeriesMeasurementsAt100
            };
            Result = new BuretteScreenResultBoxViewModel();
            CanBeRestarted = new ViewModelProperty<bool>(true);

            AddValidables(ReferenceMeasurementsAt10, ReferenceMeasurementsAt50, ReferenceMeasurementsAt100,
                SeriesMeasurementsAt10, SeriesMeasurementsAt50, SeriesMeasurementsAt100);
            AddNotifiables(ReferenceMeasurementsAt10, ReferenceMeasurementsAt50, ReferenceMeasurementsAt100,
                SeriesMeasurementsAt10, SeriesMeasurementsAt50, SeriesMeasurementsAt100);
        }
    }
}
