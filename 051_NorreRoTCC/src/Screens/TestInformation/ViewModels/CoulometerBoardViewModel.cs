/*
 * Binds the coulometer board's two switches to the stored board settings. Initialize first sends
 * CreateCoulometerBoardCommand and, only if that succeeds, queries the board and copies its two
 * flags into the properties. After that, each change to either property sends both current values
 * back in one SetCoulometerBoardCommand, until Dispose detaches the handlers.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Commands;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoard.Queries.GetCoulometerBoard;
using PRIRONOR.WPF.MVVM;
using CSharpFunctionalExtensions;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    public class CoulometerBoardViewModel : DevicePanelViewModel
    {
        private bool _isDisposed;

        public ViewModelPropertyEx<bool> SkipAsFound { get; }
        public ViewModelPropertyEx<bool> GeneratorInterfaceCalibration { get; }
        
        public CoulometerBoardViewModel(DevicePanelViewModelArgs args)
            : base(args)
        {
            GeneratorInterfaceCalibration = new ViewModelPropertyEx<bool>(nameof(GeneratorInterfaceCalibration), args.Translation);
            SkipAsFound = new ViewModelPropertyEx<bool>(nameof(SkipAsFound), args.Translation);
            // Both properties share one handler because the command always carries the pair, not
            // only the value that changed.
            SkipAsFound.AfterChange += AfterChange;
            GeneratorInterfaceCalibration.AfterChange += AfterChange;
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await base.Initialize(cancellationToken).ConfigureAwait(true);
            // The create command runs before the query. If a step fails, Bind skips the query and
            // Tap skips the copy.
            await _courier.Send(new CreateCoulometerBoardCommand(), cancellationToken)
                .Bind(async _ => await _courier.Send(new GetCoulometerBoardQuery(), cancellationToken).ConfigureAwait(false))
                .Tap(coulometerBoard =>
                {
                    // ValueChangeEvents.None is used for loading. If this raised AfterChange, each
                    // load would write the same values straight back.
                    GeneratorInterfaceCalibration.SetValue(coulometerBoard.GeneratorInterfaceCalibration, ValueChangeEvents.None);
                    SkipAsFound.SetValue(coulometerBoard.SkipAsFound, ValueChangeEvents.None);
                })
                .ConfigureAwait(false);
        }

        private async void AfterChange(object sender, AfterChangeEventArgs e)
        {
            await _courier
                .Send(new SetCoulometerBoardCommand(GeneratorInterfaceCalibration.Value, SkipAsFound.Value))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// _isDisposed makes the detach run once, while base.Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Detaching the handlers stops a disposed panel from still sending settings.
                    SkipAsFound.AfterChange -= AfterChange;
                    GeneratorInterfaceCalibration.AfterChange -= AfterChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
