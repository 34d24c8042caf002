/*
 * Holds an instrument setup made of a device, a display mode and a weighing configuration, plus
 * calibrated and in-use flags, and builds, validates and updates it from a candidate. Create and
 * Validate hand each part of the candidate to that value object's own factory or check and combine
 * the validation results. Validate also compares, article by article, the instrument's resolution
 * with the dynamic-test resolution of the conveyor that takes that weight. SetInUse records
 * original values when the setup goes into use. After that, ConfirmUsedSetupChange requires
 * confirmation of any change before usage is cleared and an event is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NAWIControlInstrumentSetupDevice = PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects.NAWIControlInstrumentSetupDevice;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates
{
    public class NAWIControlInstrumentSetup : DomainAggregateRoot<Guid>
    {
        public PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects.NAWIControlInstrumentSetupDevice Device { get; private set; }
        public NAWIControlInstrumentSetupDisplayMode DisplayMode { get; private set; }
        public NAWIControlInstrumentSetupWeighingConfiguration WeighingConfiguration { get; private set; }
        
        public bool IsCalibrated { get; private set; }
        
        /// <summary>
        /// Changed through SetInUse and ClearUsage. While it is true, a changed weighing
        /// configuration or display mode needs ConfirmUsedSetupChange.
        /// </summary>
        public bool InUse { get; private set; }

        private NAWIControlInstrumentSetup()
        {
            //used by EF
        }

        /// <summary>
        /// InUse is not a parameter, so a newly built setup starts out not in use.
        /// </summary>
        private NAWIControlInstrumentSetup(
            NAWIControlInstrumentSetupDevice device,
            NAWIControlInstrumentSetupDisplayMode displayMode,
            NAWIControlInstrumentSetupWeighingConfiguration weighingConfiguration,
            bool isCalibrated)
        {
            Device = device;
            DisplayMode = displayMode;
            WeighingConfiguration = weighingConfiguration;
            IsCalibrated = isCalibrated;
        }
        
        /// <summary>
        /// The heaviest article's nominal gross weight bounds the weighing configuration. Combine
        /// builds a tuple of device, weighing configuration and display mode, so Item3 and Item2
        /// are reordered to fit the constructor's display-then-weighing parameters.
        /// </summary>
        public static Result<NAWIControlInstrumentSetup, IValidationState> Create(NAWIControlInstrumentSetupCandidate candidate, IEnumerable<ArticleReadModel> articles, Common.ReadModels.DeviceDefaults.DeviceSettingsReadModel deviceSettingsReadModel)
        {
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Combine(NAWIControlInstrumentSetupDevice.Create(candidate.Device), ValidationStateBuilder.Snd)
                .Combine(
                    NAWIControlInstrumentSetupWeighingConfiguration
                        .Create(
                            candidate.WeighingConfiguration,
                            candidate.DisplayMode.UseHighResolutionByRange,
                            articles.Max(x => x.NominalGrossWeight),
                            deviceSettingsReadModel),
                    ValidationStateBuilder.Flatten)
                .Combine(NAWIControlInstrumentSetupDisplayMode.Create(candidate.DisplayMode, candidate.WeighingConfiguration.Ranges.Any(d=>d.D.HasValue) ? candidate.WeighingConfiguration.Ranges.Min(d => d.D) : null), ValidationStateBuilder.Flatten)
                .Map(res=> new NAWIControlInstrumentSetup(res.Item1,res.Item3,res.Item2,candidate.IsCalibrated));
        }

        /// <summary>
        /// Only checks the candidate and builds nothing. Every check's value is dropped with
        /// Ignore, so success carries Unit. Device settings are fetched once here by blocking on
        /// the async call, then shared by the weighing check and the resolution check.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(NAWIControlInstrumentSetupCandidate candidate, IEnumerable<ArticleReadModel> articles, INAWIIndicationService nAWIIndicationService, IAwiccHighResolutionService awiccHighResolutionService,IDeviceSettingsService deviceSettingsService)
        {
            if (articles == null) throw new ArgumentNullException(nameof(articles));
            if (nAWIIndicationService == null) throw new ArgumentNullException(nameof(nAWIIndicationService));
            if (awiccHighResolutionService == null) throw new ArgumentNullException(nameof(awiccHighResolutionService));
            if (deviceSettingsService == null) throw new ArgumentNullException(nameof(deviceSettingsService));
            var deviceSettings = deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult();
            // The smallest D among ranges that have one is passed, or null if no range sets D. For
            // example, D values 0.5, none and 0.1 give 0.1. Min over the nullable values skips the
            // empty one.
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Combine(
                    NAWIControlInstrumentSetupDisplayMode.Validate(candidate.DisplayMode, candidate.WeighingConfiguration.Ranges.Any(d => d.D.HasValue) ? candidate.WeighingConfiguration.Ranges.Min(d => d.D) : null),
                    ValidationStateBuilder.Ignore)
                .Combine(
                    NAWIControlInstrumentSetupDevice.Validate(candidate.Device),
                    ValidationStateBuilder.Ignore)
                .Combine(
                    NAWIControlInstrumentSetupWeighingConfiguration
                        .Validate(
                            candidate.WeighingConfiguration,
                            candidate.DisplayMode.UseHighResolutionByRange,
                            articles.Select(d=>d.NominalGrossWeight).Max(),
                            deviceSettings),
                    ValidationStateBuilder.Ignore)
                .Combine(
                    ValidateResolutionForBothDevices(articles, candidate, nAWIIndicationService, awiccHighResolutionService, deviceSettingsService, deviceSettings),
                    ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// For each article, checks that the instrument's resolution, converted into the device's
        /// mass unit, is not greater than the dynamic resolution of the conveyor that handles that
        /// article's weight. Each offending article adds its own error.
        /// </summary>
        private static Result<Unit, IValidationState> ValidateResolutionForBothDevices(IEnumerable<ArticleReadModel> articles, NAWIControlInstrumentSetupCandidate nawiCandidate, INAWIIndicationService nAWIIndicationService, IAwiccHighResolutionService awiccHighResolutionService, IDeviceSettingsService deviceSettingsService, Common.ReadModels.DeviceDefaults.DeviceSettingsReadModel deviceSettings)
        {
            var result = ValidationStateBuilder.Pure();
            // With no range D or no instrument unit there is nothing to compare, so this returns
            // an empty success.
            if(!nawiCandidate.WeighingConfiguration.Ranges.Any(d=>d.D.HasValue) || string.IsNullOrWhiteSpace(nawiCandidate.WeighingConfiguration.UnitOfMeasure)) return result;
            // Both units must parse. A failure from either Create short-circuits Bind and becomes
            // the result, and the article loop never runs.
            return MassUnitOfMeasure
                .Create(deviceSettings.MassUnitOfMeasure)
                .Bind(mainUnit => MassUnitOfMeasure
                    .Create(nawiCandidate.WeighingConfiguration.UnitOfMeasure)
                    .Check(nawiUnitOfMeasure =>
                    {
                        foreach (var article in articles)
                        {
                            
                            // The range is picked with overloadNeeded set, and its number feeds
                            // both the resolution lookup and the error message; the article's weight
                            // is in the device's unit, the instrument's ranges in its own.
                            var nawiWeight = mainUnit.ConvertTo(nawiUnitOfMeasure, article.NominalGrossWeight).Value;
                            var rangeCandidate 
                                = nAWIIndicationService.GetRangeForWeightFromCollection(nawiWeight, nawiCandidate.WeighingConfiguration.Ranges.ToList(), getNearestRange: true);
                            // Uses the range chosen above together with the candidate's display
                            // mode and high-resolution settings, so the value matches what the
                            // instrument would show for that range.
                            var nawiResolution = nAWIIndicationService.GetResolutionFromCollection(nawiWeight, nawiCandidate.WeighingConfiguration.Ranges.ToList(), rangeId: rangeCandidate.Number, displayMode: nawiCandidate.DisplayMode.DisplayMode,
                                useHighResolutionByRange: nawiCandidate.DisplayMode.UseHighResolutionByRange, highResolution: nawiCandidate.DisplayMode.HighResolution);
                            
                            // The conveyor is looked up from the weight in the device's unit, not
                            // the converted weight. The lookup blocks synchronously on each
                            // article.
                            var conveyorNumber = deviceSettingsService.GetFirstConveyorNumberForWeight(article.NominalGrossWeight, CancellationToken.None).GetAwaiter().GetResult(); 
                            var conveyorRange
                                = deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber, article.NominalGrossWeight, CancellationToken.None, false).GetAwaiter().GetResult();
                            var awicResolution = awiccHighResolutionService.GetResolution(article.NominalGrossWeight, conveyorNumber, AwiccTestType.Dynamic).GetValueOrDefault();
                            

                            // Example: device unit kg, instrument unit g, AWICC resolution 0.002
                            // kg. An instrument resolution of 5 g converts to 0.005 kg, which is
                            // greater and adds an error. A resolution of 1 g converts to 0.001 kg
                            // and passes.
                            if (nawiUnitOfMeasure.ConvertTo(mainUnit, nawiResolution).Value > awicResolution)
                            {
                                result = result.AppendError(NAWISetupValidationErrors.NAWIResolutionFinerThanAWIResolutionError(rangeCandidate.Number, nawiResolution, awicResolution, conveyorRange.Number, article.TestLoadId, nawiUnitOfMeasure.DisplayName, mainUnit.DisplayName));
                            }
                        }

                        // Returns the result accumulated over all articles, so several errors can
                        // be reported at once.
                        return (Result<Unit, IValidationState>)result;
                    }))
                .AsUnit();
        }

        public Result<Unit, IValidationState> SetCalibrated(bool iscalibrated)
        {
            // The flag is assigned inside the call, so this always succeeds.
            return ValidationStateBuilder.Pure(IsCalibrated = iscalibrated).AsUnit();
        }

        /// <summary>
        /// Changes the existing value objects in place, in the order weighing configuration,
        /// display mode, device. Check stops at the first failing update, and the later parts are
        /// then not updated.
        /// </summary>
        public Result<Unit, IValidationState> Update(NAWIControlInstrumentSetupCandidate candidate, decimal maxArticleWeight, Common.ReadModels.DeviceDefaults.DeviceSettingsReadModel deviceSettings)
        {
            return ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Check(_ => WeighingConfiguration.Update(candidate.WeighingConfiguration, candidate.DisplayMode.UseHighResolutionByRange, maxArticleWeight,deviceSettings))
                .Check(_ => DisplayMode.Update(candidate.DisplayMode,candidate.WeighingConfiguration.Ranges.Any(d=>d.D.HasValue) ? candidate.WeighingConfiguration.Ranges.Min(d => d.D) : null))
                .Check(_ => Device.Update(candidate.Device))
                .AsUnit();
        }

        public Result<Unit, IValidationState> SetInUse(bool isUsed)
        {
            // The setup as it goes in use is what a later change is measured against.
            if (isUsed && !InUse)
            {
                WeighingConfiguration.SetOrginalValues();
                DisplayMode.SetOrginalValues();
            }
            // Going out of use does not touch the recorded values. Setting true again while
            // already in use keeps the first recording.
            return ValidationStateBuilder.Pure(InUse = isUsed).AsUnit();
        }

        /// <summary>
        /// When the setup is not in use, or nothing has changed, this succeeds and does nothing,
        /// whatever the value of confirmed. When a change is confirmed, usage is cleared and
        /// ConfirmedSetupInUseChanged is raised. When it is not confirmed,
        /// ConfirmSetupModificationError is returned and the state is left as it was.
        /// </summary>
        public Result<Unit, IValidationState> ConfirmUsedSetupChange(bool confirmed)
        {
            return ValidationStateBuilder.Pure(InUse && (WeighingConfiguration.HasChanged || DisplayMode.HasChanged))
                .TapIf(needsConfirmation => needsConfirmation && confirmed, _ =>
                {
                    ClearUsage();
                    AddDomainEvent(new ConfirmedSetupInUseChanged());
                })
                .CheckIf(needsConfirmation => needsConfirmation && !confirmed, _ => ValidationStateBuilder.AppendError(ValidationStateBuilder.Zero(), NAWISetupValidationErrors.ConfirmSetupModificationError))
                .AsUnit();
        }

        /// <summary>
        /// Marks the setup as not in use and records the current weighing configuration and display
        /// mode again as their original values.
        /// </summary>
        private void ClearUsage()
        {
            InUse = false;
            WeighingConfiguration.SetOrginalValues();
            DisplayMode.SetOrginalValues();
        }
    }
}
