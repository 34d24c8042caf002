/*
 * Holds the four editable values of one numbered range for a setup screen. SetData fills them from
 * a range DTO, and SetState turns each field on or off from a range state. Validation results are
 * passed to every field, and each field keeps only the errors its own filter selects. Those
 * filters match on property name and range number, so several range view models can share one
 * result without picking up each other's errors.
 */
namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using Castle.Core.Logging;
    using MediatR;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
    using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.Translations;

    public class NAWIControlInstrumentRangeDefinitionViewModel
        : HubValidableModel,
          IScreenElement
    {
        public ViewModelPropertyEx<decimal?> E { get; set; }

        public ViewModelPropertyEx<decimal?> D { get; set; }

        public ViewModelPropertyEx<decimal?> Capacity { get; set; }

        public ViewModelPropertyEx<decimal?> HighResolutionValue { get; set; }

        public IChangeableString RangeNumberHeader { get; set; }

        public int RangeNumber { get; set; }

        public NAWIControlInstrumentRangeDefinitionViewModel(int rangeNumber, RangeDto range, ILogger logger, NAWIControlInstrumentSetupTranslations translations)
            : base(logger, translations)
        {
            // The filter closure reads this.RangeNumber each time it runs, not when it is created,
            // so a number later changed by SetData also changes which errors match.
            this.E = new ViewModelPropertyEx<decimal?>(this.ByPropertyAndRangeConveyorNumbers("E"), translations);
            this.D = new ViewModelPropertyEx<decimal?>(this.ByPropertyAndRangeConveyorNumbers("D"), translations);
            this.Capacity = new ViewModelPropertyEx<decimal?>(this.ByPropertyAndRangeConveyorNumbers("Capacity"), translations);
            this.HighResolutionValue = new ViewModelPropertyEx<decimal?>(this.ByPropertyAndRangeConveyorNumbers("HighResolutionValue"), translations);

            this.RangeNumber = rangeNumber;
            // The header is formatted once with the constructor's rangeNumber through the
            // translation's RangeNumber format string.
            this.RangeNumberHeader = ChangeableString.Create(translations, c => string.Format(CultureInfo.CurrentCulture, c.RangeNumber, rangeNumber));
            this.AddValidables(
                this.Capacity,
                this.HighResolutionValue,
                this.E,
                this.D);
        }

        internal void SetData(RangeDto range)
        {
            this.Capacity.SetValue(range?.Capacity);
            this.E.SetValue(range?.E);
            this.D.SetValue(range?.D);
            // A null range, or a range with no Number, leaves the current RangeNumber unchanged.
            this.RangeNumber = range?.Number ?? this.RangeNumber;
            this.HighResolutionValue.SetValue(range?.HighResolutionValue);
        }

        public void SetState(NAWIRangeState state)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            this.Capacity.IsEnabled = state.CapacityEnabled;
            this.E.IsEnabled = state.EValueEnabled;
            this.D.IsEnabled = state.DValueEnabled;
            this.HighResolutionValue.IsEnabled = state.HighResolutionEnabled;
        }

        private Func<ValidationError, bool> ByPropertyAndRangeConveyorNumbers(string propertyName)
        {
            // An error matches only if its first attribute equals the range number. For example,
            // PropertyName "E" with first attribute 2 goes to the E field of range 2 only. Null or
            // empty Attributes give false.
            return err => err.PropertyName == propertyName && (err.Attributes?.ElementAtOrDefault(0)?.Equals(this.RangeNumber) ?? false);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Completes at once with true and writes nothing.
            return Task.FromResult(true);
        }

        public void SetValidationErrors(Result<Unit, IValidationState> result)
        {
            // Every field gets the same result, and its filter decides which errors it keeps.
            this.Capacity.RegisterValidatedResult(result);
            this.E.RegisterValidatedResult(result);
            this.D.RegisterValidatedResult(result);
            this.HighResolutionValue.RegisterValidatedResult(result);
        }
    }
}
