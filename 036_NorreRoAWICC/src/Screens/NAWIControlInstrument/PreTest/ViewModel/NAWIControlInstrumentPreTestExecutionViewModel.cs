/*
 * Shows the execution step of the pre-test as a list of indication rows, one per indication in the
 * execution DTO. Initialize builds the rows through the injected factory, passing the unit of
 * measure and attaching the shared observer to each row. SetData later pushes new DTO values into
 * the existing rows, matched by Position, so it depends on Initialize having created those rows
 * first. Save does no work and always reports success.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.Engine.Extensions;
using PRIRONOR.WPF.MVVM;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
    public class NAWIControlInstrumentPreTestExecutionViewModel : HubValidableModel, IScreenElement
    {
        private readonly INAWIIndicationPreTestViewModelFactory _nAWIIndicationPreTestViewModelFactory;
        /// <summary>
        /// Filled by Initialize and updated in place by SetData; the constructor leaves it empty.
        /// </summary>
        public ObservableCollection<NAWIControlInstrumentPreTestIndicationViewModel> Indications { get; }

        /// <summary>
        /// Starts as false and takes its value from the isEnabled argument of Initialize.
        /// </summary>
        public ViewModelProperty<bool> IsEnabled { get; } = new(false);

        public NAWIControlInstrumentPreTestExecutionViewModel(ILogger logger, NAWIControlInstrumentPreTestTranslations translations,
            INAWIIndicationPreTestViewModelFactory nAWIIndicationPreTestViewModelFactory) : base(logger, translations, null)
        {
            // A null factory fails at construction rather than later inside Initialize.
            _nAWIIndicationPreTestViewModelFactory = nAWIIndicationPreTestViewModelFactory ?? throw new ArgumentNullException(nameof(nAWIIndicationPreTestViewModelFactory));

            Indications = new ObservableCollection<NAWIControlInstrumentPreTestIndicationViewModel>();
        }

        internal void Initialize(NAWIControlInstrumentPreTestExecutionDto dto, bool isEnabled, string uom,
            IIndicationObserver indicationObserver)
        {
            IsEnabled.Populate(isEnabled);

            // The rows are built lazily, so the factory call and AttachObserver run only when
            // AddRange enumerates the sequence.
            var indications = dto.Indications.Select(ind =>
            {
                
                // Create the ViewModel
                var p = _nAWIIndicationPreTestViewModelFactory.CreateIndication(ind, uom);
                // All rows share the same observer instance passed to Initialize.
                p.AttachObserver(indicationObserver);
                return p;
            });
            Indications.AddRange(indications);
        }

        internal void SetData(NAWIControlInstrumentPreTestExecutionDto execution)
        {
            foreach (var indication in execution.Indications)
            {
                // Each DTO entry must have a Position that matches a row Initialize already
                // created, because the result of FirstOrDefault is used directly without a match
                // check.
                Indications.FirstOrDefault(c => c.Position == indication.Position)
                    .SetData(indication);
            }
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Returns an already completed task with the value true and saves nothing, whatever
            // the token holds.
            return Task.FromResult(true);
        }
    }
}
