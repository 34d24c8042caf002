/*
 * Creates the progress screen's test view models, choosing the concrete class from the component
 * type in the DTO. The dependencies are checked once in the constructor, and the same instances
 * are passed to every view model it creates, so all of them share one subscription manager,
 * courier, workflow runner, logger and translation set. Nothing here calls Initialize on the
 * result, so a caller must do that before the view model starts receiving TestStateChangedEvent
 * updates. Each private helper passes the DTO and the five dependencies in the same order.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;
using NorreRo.TCC.Workflow.Tests;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace NorreRo.TCC.Screens.ProgressScreen.Factories
{
    public class TestViewModelFactory : ITestViewModelFactory
    {
        private readonly IAnyEventSubscriptionManager _subManager;
        private readonly IRequestCourier _courier;
        private readonly ITestWorkflowRunner _testWorkflowRunner;
        private readonly ILogger _logger;
        private readonly ProgressScreenTranslations _translations;

        public TestViewModelFactory(
            IAnyEventSubscriptionManager subManager,
            IRequestCourier courier,
            ITestWorkflowRunner testWorkflowRunner,
            ILogger logger,
            ProgressScreenTranslations translations)
        {
            // Each argument goes through ThrowIfNull, and whatever that returns is stored, so the
            // check runs once here and not once per created view model.
            _subManager = subManager.ThrowIfNull(nameof(subManager));
            _courier = courier.ThrowIfNull(nameof(courier));
            _testWorkflowRunner = testWorkflowRunner.ThrowIfNull(nameof(testWorkflowRunner));
            _logger = logger.ThrowIfNull(nameof(logger));
            _translations = translations.ThrowIfNull(nameof(translations));
        }

        /// <summary>
        /// A null DTO throws ArgumentNullException. Coulometer boards, burette drives and DSens map
        /// to their own view model classes, and any other component type throws
        /// NotImplementedException.
        /// </summary>
        public ITestViewModel CreateTestViewModel(DeviceTestDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            switch (dto.ComponentType)
            {
                case ComponentType.CoulometerBoard:
                    return CreateCoulometerBoardTest(dto);
                case ComponentType.BuretteDrive:
                    return CreateBuretteDriveTest(dto);
                case ComponentType.DSens:
                    return CreateDSensTest(dto);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The ProgressScreenTranslations instance is passed where TestViewModel's constructor
        /// accepts a plain Translation.
        /// </summary>
        private CoulometerBoardTestViewModel CreateCoulometerBoardTest(DeviceTestDto dto)
        {
            return new CoulometerBoardTestViewModel(
                dto,
                _subManager,
                _courier,
                _testWorkflowRunner,
                _logger,
                _translations);
        }

        private BuretteDriveTestViewModel CreateBuretteDriveTest(DeviceTestDto dto)
        {
            return new BuretteDriveTestViewModel(
                dto,
                _subManager,
                _courier,
                _testWorkflowRunner,
                _logger,
                _translations);
        }

        private DSensTestViewModel CreateDSensTest(DeviceTestDto dto)
        {
            return new DSensTestViewModel(
                dto,
                _subManager,
                _courier,
                _testWorkflowRunner,
                _logger,
                _translations);
        }
    }
}
