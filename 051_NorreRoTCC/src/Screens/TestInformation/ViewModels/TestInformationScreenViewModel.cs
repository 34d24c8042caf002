using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using TestInformationScreenTranslations =
    NorreRo.TCC.Screens.TestInformation.TestInformationScreenTranslations;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    /// <summary>
    /// Test selection step: the burette drives, the sensors and the coulometer board, each panel
    /// saving its test options as they change.
    /// </summary>
    public class TestInformationScreenViewModel : HubValidableWizardViewModel
    {
        private bool _isDisposed;

        public TestInformationScreenViewModel(
            IRequestCourier courier,
            ILogger logger,
            TestInformationScreenTranslations translation)
            : base(logger, translation)
        {
            var args = new DevicePanelViewModelArgs(
                courier ?? throw new ArgumentNullException(nameof(courier)),
                logger,
                translation ?? throw new ArgumentNullException(nameof(translation)));

            BuretteDrives = new BuretteDrivesViewModel(args);
            Sensors = new SensorsViewModel(args);
            CoulometerBoard = new CoulometerBoardViewModel(args);

            AddValidables(BuretteDrives, Sensors, CoulometerBoard);
            AddNotifiables(BuretteDrives, Sensors, CoulometerBoard);
        }

        public BuretteDrivesViewModel BuretteDrives { get; }

        public SensorsViewModel Sensors { get; }

        public CoulometerBoardViewModel CoulometerBoard { get; }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            await BuretteDrives.Initialize(cancellationToken).ConfigureAwait(true);
            await Sensors.Initialize(cancellationToken).ConfigureAwait(true);
            await CoulometerBoard.Initialize(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// The panels store each option as it changes, so there is nothing left to save.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    BuretteDrives.Dispose();
                    Sensors.Dispose();
                    CoulometerBoard.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
