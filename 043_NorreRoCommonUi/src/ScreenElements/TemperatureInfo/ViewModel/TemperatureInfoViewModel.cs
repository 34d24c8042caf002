/*
 * Backs a screen element for editing a temperature coefficient, an on-site temperature range and
 * the unit of that range. Initialize loads defaults through the courier and then validates. Edits
 * to either numeric property trigger revalidation. A unit change first asks the courier for the
 * range matching the new unit, then revalidates. Validation feeds the candidate validator's result
 * into all three properties and combines it with base validation. Save sends a command only when
 * the model is valid and both numbers are set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Commands;
using PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries;
using PRIRONOR.Certificates.Shared.Domain.TemperatureInfo.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.TemperatureInfo.ViewModel
{
    public class TemperatureInfoViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _courier;
        private readonly IDataValidator<TemperatureInfoCandidate> _dataValidator;
        /// <summary>
        /// Set by the first Dispose call so that later calls return early and do not unhook
        /// handlers twice.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Choices for the unit picker, one per unit, labelled from the DegreesCelsius and
        /// DegreesFahrenheit translations.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<TemperatureUnitsOfMeasure>> AvailableUnitsOfMeasure { get; }

        public NumericViewModelPropertyEx<decimal> TemperatureCoefficient { get; }

        public NumericViewModelPropertyEx<decimal> TemperatureRangeOnSite { get; }

        public ViewModelPropertyEx<TemperatureUnitsOfMeasure> UnitsOfMeasure { get; }

        public TemperatureInfoViewModel
            (Castle.Core.Logging.ILogger logger,
                IRequestCourier courier,
                IDataValidator<TemperatureInfoCandidate> dataValidator,
                TemperatureInfoTranslations translation) : base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            TemperatureCoefficient =
                new NumericViewModelPropertyEx<decimal>(nameof(TemperatureCoefficient), translation, ViewModelPropertyOptions.Default);
            // Both numeric properties share a handler that only revalidates. The unit property
            // gets its own handler because a unit change must also update the range.
            TemperatureCoefficient.AfterChange += Property_AfterChange;
            TemperatureRangeOnSite =
                new NumericViewModelPropertyEx<decimal>(nameof(TemperatureRangeOnSite), translation, ViewModelPropertyOptions.Default);
            TemperatureRangeOnSite.AfterChange += Property_AfterChange;
            UnitsOfMeasure =
                new ViewModelPropertyEx<TemperatureUnitsOfMeasure>(nameof(UnitsOfMeasure), translation, ViewModelPropertyOptions.Default);
            UnitsOfMeasure.AfterChange += UnitsOfMeasureOnAfterChange;
            AvailableUnitsOfMeasure = new List<ChangeableOptionItem<TemperatureUnitsOfMeasure>>
            {
                new ChangeableOptionItem<TemperatureUnitsOfMeasure>(TemperatureUnitsOfMeasure.Celsius, ChangeableString.Create<TemperatureInfoTranslations>(translation, x => x.DegreesCelsius)),
                new ChangeableOptionItem<TemperatureUnitsOfMeasure>(TemperatureUnitsOfMeasure.Fahrenheit, ChangeableString.Create<TemperatureInfoTranslations>(translation, x => x.DegreesFahrenheit))
            };

            // Registers the three properties with the base so its validation covers them. Dispose
            // removes them again.
            AddValidables(TemperatureCoefficient, TemperatureRangeOnSite, UnitsOfMeasure);
        }

        private async void Property_AfterChange(object sender, AfterChangeEventArgs e)
        {
            // ConfigureAwait(true) resumes on the captured context, so property state is updated
            // there.
            await ValidateDataAsync().ConfigureAwait(true);
        }

        private async void UnitsOfMeasureOnAfterChange(object sender, EventArgs e)
        {
            // Sends the current range and the new unit. On failure, TapError registers the error.
            // On success, Check overwrites the range and unit with the values in the response.
            await _courier.Send<ChangeTemperatureRangeUoMResponse>(new ChangeTemperatureRangeUoMQuery
                {
                    TemperatureRangeOnSite = TemperatureRangeOnSite,
                    UnitsOfMeasure = UnitsOfMeasure
                })
                .TapError(RegisterNotifiedResult)
                .Check(resp =>
                {
                    TemperatureRangeOnSite.Populate(resp.TemperatureRangeOnSite);
                    UnitsOfMeasure.Populate(resp.UnitsOfMeasure);
                    return ValidationStateBuilder.Pure();
                })
                .ConfigureAwait(true);

            // Runs whether or not the query succeeded, so the fields always reflect the current
            // values.
            await ValidateDataAsync().ConfigureAwait(true);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Loads the default coefficient, range and unit. On failure the error is registered
            // and the properties keep their previous values.
            await _courier.Send<DefaultTemperatureInfoResponse>(new GetDefaultTemperatureInfoQuery(), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Check(resp =>
                {
                    TemperatureCoefficient.InitialPopulate(resp.TemperatureCoefficient);
                    TemperatureRangeOnSite.InitialPopulate(resp.TemperatureRangeOnSite);
                    UnitsOfMeasure.InitialPopulate(resp.UnitsOfMeasure);
                    return ValidationStateBuilder.Pure();
                })
                .ConfigureAwait(true);

            // Runs even if the default query failed, so every field still receives validation
            // state.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // Finally applies the callback on success and on failure alike, so each property
            // records the validator's outcome either way.
            var resultValidation = (await _dataValidator.ValidateAsync(new TemperatureInfoCandidate
            {
                UnitsOfMeasure = UnitsOfMeasure,
                TemperatureRangeOnSite = TemperatureRangeOnSite,
                TemperatureCoefficient = TemperatureCoefficient
            }, cancellationToken).ConfigureAwait(true))
                .Finally(resp =>
                {
                    TemperatureCoefficient.RegisterValidatedResult(resp);
                    TemperatureRangeOnSite.RegisterValidatedResult(resp);
                    UnitsOfMeasure.RegisterValidatedResult(resp);

                    return resp;
                });

            // Base validation runs even when the candidate failed. The method returns true only if
            // both pass.
            bool valid = await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
            return resultValidation.IsSuccess && valid;
        }

        private async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            // Both numeric values are unwrapped with .Value.Value. Save calls this only after
            // checking that neither is null.
            var result = await _courier.Send(new SetTemperatureInfoCommand
                {
                    TempInfo = new TemperatureInfoCandidate
                    {
                        TemperatureCoefficient = TemperatureCoefficient.Value.Value,
                        TemperatureRangeOnSite = TemperatureRangeOnSite.Value.Value,
                        UnitsOfMeasure = UnitsOfMeasure
                    }
                }, cancellationToken)
                .ConfigureAwait(true);
            // Records the command's outcome on each property, so errors returned by the command
            // show against the fields.
            TemperatureCoefficient.RegisterValidatedResult(result);
            TemperatureRangeOnSite.RegisterValidatedResult(result);
            UnitsOfMeasure.RegisterValidatedResult(result);
            return result.IsSuccess;
        }
        
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // Relies on the validity held by the base from the last validation and does not
            // revalidate here.
            if (!IsValid)
            {
                return Task.FromResult(false);
            }

            // If either numeric value is missing, nothing is sent and the save reports success.
            if ((TemperatureCoefficient.Value != null) && (TemperatureRangeOnSite.Value != null))
            {
                return SendCommand(cancellationToken);
            }
            
            return Task.FromResult(true);
        }

        public void SetReadonly(bool setFlag = true)
        {
            // One flag sets or clears read-only on all three properties together.
            TemperatureCoefficient.IsReadonly = TemperatureRangeOnSite.IsReadonly = UnitsOfMeasure.IsReadonly = setFlag;
        }

        protected override void Dispose(bool disposing)
        {
            if (this._isDisposed)
            {
                return;
            }

            // Unsubscribing keeps the properties from calling into this disposed model. Removing
            // them stops base validation from covering them.
            if (disposing)
            {
                // Free other state (managed objects).
                TemperatureCoefficient.AfterChange -= Property_AfterChange;
                TemperatureRangeOnSite.AfterChange -= Property_AfterChange;
                UnitsOfMeasure.AfterChange -= UnitsOfMeasureOnAfterChange;
                RemoveValidables(TemperatureCoefficient, TemperatureRangeOnSite, UnitsOfMeasure);
            }

            _isDisposed = true;

            // Called even on the first non-disposing call, so the base class always gets its own
            // cleanup.
            base.Dispose(disposing);
        }
    }
}
