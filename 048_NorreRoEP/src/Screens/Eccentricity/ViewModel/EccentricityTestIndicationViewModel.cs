using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using NorreRo.EP.ScreenElements;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core;

namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
    public class EccentricityTestIndicationViewModel : EpBaseIndicationViewModel<AuditableEccentricityTestReadingCandidate, EccentricityTestReadingCandidate>
    {
        private RelayCommand _gotFocusCommand;
        private RelayCommand _onMouseEnterCommand;

        public event EventHandler<EventArgs> GotFocus;

        public event EventHandler<EventArgs> MouseEnter;

        public NumericViewModelProperty<decimal> DeviationFromCenter { get; }

        /// <summary>
        /// Created on first access and reused afterwards, so every binding gets the same command.
        /// </summary>
        public ICommand GotFocusCommand =>
           _gotFocusCommand ??
           (_gotFocusCommand = new RelayCommand(
              () =>
              {
                  // With no subscriber this does nothing.
                  GotFocus?.Invoke(this, new EventArgs());
              }));

        public ICommand OnMouseEnterCommand =>
           _onMouseEnterCommand ??
           (_onMouseEnterCommand = new RelayCommand(
              () =>
              {
                  MouseEnter?.Invoke(this, new EventArgs());
              }));

        private Task OnReadingsChanged(EccentricityTestReadingChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // Each event carries all changed readings of the test. Only the one whose ReadingId
            // equals this Id is applied, and an event without it leaves this view model unchanged.
            var readingChanged = data.Readings.FirstOrDefault(x => x.ReadingId == Id);

            if (readingChanged != null)
            {
                SetIndication(readingChanged.Indication.Value, false);
                NorreRo.Engine.Extensions.NumberExtensions.Populate(DeviationFromCenter, readingChanged.Deviation);
            }

            return Task.CompletedTask;
        }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // Updates arrive only after Initialize has run, so readings changed before then are
            // not picked up here.
            SubscriptionManager.Subscribe<EccentricityTestReadingChangedEvent>(this, handler: OnReadingsChanged);

            return Task.CompletedTask;
        }
    }
}
