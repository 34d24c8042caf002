/*
 * Holds the weighing configuration part of a NAWI control instrument setup screen: instrument
 * type, range count, unit of measure and four range definitions. Init sends a defaults query
 * through the request courier, builds the option lists and the four range view models from its
 * result, then copies the incoming dto into them and registers everything for validation.
 * GetAvailableRanges picks the active ranges from the instrument type and range count, and
 * CreateDto turns them back into a dto. SetState and SetValidationErrors push enablement and
 * validation results down to the three properties and to each range. Init is expected to run
 * first, since it fills the option lists and replaces Ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetupDefaults;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.AWICC.Master;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using InstrumentTypeValue = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.InstrumentType;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    public class NAWIControlInstrumentWeighingSetupViewModel :
        HubValidableModel,
        IScreenElement,
        IInitializable
    {
        bool _disposed;
        readonly IScreenElementFactory _screenElementFactory;
        readonly INAWIControlInstrumentRangeDefinitionViewModelFactory _rangeDefinitionViewModelFactory;
        readonly NAWIControlInstrumentSetupTranslations _translations;
        readonly MasterTranslations _masterTranslations;
        readonly IRequestCourier _requestCourier;

        #region Read Only Properties

        /// <summary>
        /// Built in Init from the first item of the defaults query result; null until then.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<string>> AvailableInstrumentTypes { get; private set; }

        /// <summary>
        /// Starts empty and is replaced in Init by a new collection holding the range view models
        /// numbered 1 to 4.
        /// </summary>
        public ObservableCollection<NAWIControlInstrumentRangeDefinitionViewModel> Ranges { get; private set; } = new ObservableCollection<NAWIControlInstrumentRangeDefinitionViewModel>();

        /// <summary>
        /// Filled in Init from the query's second item as the start and its third item as the
        /// count.
        /// </summary>
        public IReadOnlyCollection<int> RangeNumberItems { get; private set; }

        public IReadOnlyCollection<ChangeableOptionItem<string>> AvailableUnitsOfMeasure { get; private set; }

        #endregion

        #region Observable properties

        public ViewModelPropertyEx<ChangeableOptionItem<string>> InstrumentType { get; set; }

        public ViewModelPropertyEx<int?> RangeCount { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> UnitOfMeasure { get; set; }

        #endregion

        /// <summary>
        /// Each dependency is null-checked except the logger, which goes straight to the base
        /// class; the three observable properties are created here so they exist before Init.
        /// </summary>
        public NAWIControlInstrumentWeighingSetupViewModel(
            ILogger logger,
            NAWIControlInstrumentSetupTranslations translations,
            MasterTranslations masterTranslations,
            IRequestCourier courier,
            IScreenElementFactory screenElementFactory,
            INAWIControlInstrumentRangeDefinitionViewModelFactory rangeDefinitionViewModelFactory) : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
            _rangeDefinitionViewModelFactory = rangeDefinitionViewModelFactory ?? throw new ArgumentNullException(nameof(rangeDefinitionViewModelFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _masterTranslations = masterTranslations ?? throw new ArgumentNullException(nameof(masterTranslations));

            RangeCount = new ViewModelPropertyEx<int?>(nameof(RangeCount), translations, ViewModelPropertyOptions.Default);
            InstrumentType = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(InstrumentType), translations, ViewModelPropertyOptions.Default);
            UnitOfMeasure = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(UnitOfMeasure), translations, ViewModelPropertyOptions.Default);
        }

        /// <summary>
        /// Completes at once with true and does no work.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public async Task Init(NAWIControlInstrumentSetupWeighingConfigurationDto dto, CancellationToken cancellationToken)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Tap runs its action only when the query result is a success, so on a failed result
            // none of these assignments happen and the properties keep their earlier values.
            await _requestCourier.Send(
                    new GetNAWIControlInstrumentSetupDefaultsQuery(),
                    cancellationToken)
                .Tap(
                    x =>
                    {
                        // Pairs each type name from the query with its translated label; a name
                        // other than the three known instrument types throws
                        // NotSupportedException.
                        AvailableInstrumentTypes = x.Item1.Select(item =>
                        {
                            switch (item)
                            {
                                case var is1 when is1 == InstrumentTypeValue.MultiInterval.Name:
                                    return new ChangeableOptionItem<string>(item, ChangeableString.Create(_translations, t => t.MultiInterval));
                                case var is2 when is2 == InstrumentTypeValue.MultipleRange.Name:
                                    return new ChangeableOptionItem<string>(item, ChangeableString.Create(_translations, t => t.MultipleRange));
                                case var is3 when is3 == InstrumentTypeValue.SingleRange.Name:
                                    return new ChangeableOptionItem<string>(item, ChangeableString.Create(_translations, t => t.SingleRange));
                                default:throw new NotSupportedException();
                            }
                        }).ToList();
                    })
                .Tap(
                    x =>
                    {
                        // Enumerable.Range takes a start and a count, so a start of 1 and a count
                        // of 4 gives 1, 2, 3, 4.
                        RangeNumberItems = Enumerable.Range(x.Item2, x.Item3).ToList();
                    })
                .Tap(
                    x =>
                    {
                        AvailableUnitsOfMeasure = x.Item4.Select(d => new ChangeableOptionItem<string>(d, _masterTranslations.GetChangeable(d))).ToList().AsReadOnly();
                    })
                .Tap(
                    () =>
                    {
                        // This Tap ignores the result value and creates four range view models,
                        // independent of what the query returned.
                        Ranges = new ObservableCollection<NAWIControlInstrumentRangeDefinitionViewModel>(CreateRanges());
                    })
                .ConfigureAwait(false);

            var rangeCount = dto.Ranges.Count();
            // FirstOrDefault leaves the selection null when the dto's type is not among the
            // offered options; the unit of measure below behaves the same.
            InstrumentType.SetValue(AvailableInstrumentTypes.FirstOrDefault(d => d.Value == dto.InstrumentType));
            // A single range type or an empty range list leaves the count null; for example,
            // MultipleRange with three dto ranges sets 3.
            RangeCount.SetValue(dto.InstrumentType == InstrumentTypeValue.SingleRange.Name || rangeCount == 0 ? default(int?) : rangeCount);
            UnitOfMeasure.SetValue(AvailableUnitsOfMeasure.FirstOrDefault(d => d.Value == dto.UnitOfMeasure));

            // Registered after the values are set, so validation covers the three properties and
            // every range view model.
            AddValidables(
                InstrumentType,
                RangeCount,
                UnitOfMeasure);

            foreach (var r in Ranges)
            {
                AddValidables(r);
            }

            // Each dto range is matched to the view model with the same number; a number outside 1
            // to 4 makes FirstOrDefault return null, and SetData is then called on null.
            foreach (var range in dto.Ranges)
            {
                Ranges
                    .FirstOrDefault(d => d.RangeNumber == range.Number)
                    .SetData(range);
            }
        }

        /// <summary>
        /// Lazily yields range numbers 1 to 4, each built with an empty RangeDto.
        /// </summary>
        private IEnumerable<NAWIControlInstrumentRangeDefinitionViewModel> CreateRanges()
        {
            for (int i = 1; i < 5; i++)
            {
                yield return _rangeDefinitionViewModelFactory.CreateRangeDefinition(i, new RangeDto());
            }
        }

        /// <summary>
        /// Runs GetAvailableRanges again for each range it checks, then keeps those that are not in
        /// that result.
        /// </summary>
        public IEnumerable<NAWIControlInstrumentRangeDefinitionViewModel> GetUnavailableRanges()
        {
            return this.Ranges.Where(d => !GetAvailableRanges().Contains(d));
        }

        /// <summary>
        /// No type selected gives no ranges; SingleRange gives only range 1; any other type gives
        /// ranges numbered up to RangeCount, so MultipleRange with a count of 2 gives ranges 1 and
        /// 2.
        /// </summary>
        public IEnumerable<NAWIControlInstrumentRangeDefinitionViewModel> GetAvailableRanges()
        {
            if (InstrumentType.Value == null)
            {
                return new List<NAWIControlInstrumentRangeDefinitionViewModel>();
            }

            if (InstrumentType.Value.Value == InstrumentTypeValue.SingleRange.Name)
            {
                return this.Ranges.Where(d => d.RangeNumber == 1);
            }

            // With RangeCount null, the lifted comparison is false for every range, so the result
            // is empty.
            return this.Ranges.Where(d => d.RangeNumber <= RangeCount.Value).ToList();
        }

        /// <summary>
        /// Only available ranges are written out, with their current field values; a missing type
        /// or unit becomes null in the dto.
        /// </summary>
        internal NAWIControlInstrumentSetupWeighingConfigurationDto CreateDto()
        {
            var rangeDefinitions = GetAvailableRanges();
            return new NAWIControlInstrumentSetupWeighingConfigurationDto()
            {
                Ranges = rangeDefinitions.Select(d => new RangeDto()
                {
                    Capacity = d.Capacity.Value,
                    D = d.D.Value,
                    E = d.E.Value,
                    HighResolutionValue = d.HighResolutionValue.Value,
                    Number = d.RangeNumber
                }).ToList(),
                InstrumentType = InstrumentType.Value?.Value,
                RangeCount = RangeCount.Value,
                UnitOfMeasure = UnitOfMeasure.Value?.Value
            };
        }

        /// <summary>
        /// Copies the enabled flags from the current state onto the three properties and hands each
        /// range its own state.
        /// </summary>
        public void SetState(NAWIControlInstrumentSetupDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            RangeCount.IsEnabled = dto.CurrentState.WeighingConfigurationState.RangeSelectionIsEnabled;
            InstrumentType.IsEnabled = dto.CurrentState.WeighingConfigurationState.InstrumentTypeIsEnabled;
            UnitOfMeasure.IsEnabled = dto.CurrentState.WeighingConfigurationState.UnitOfMeasureIsEnabled;

            foreach (var rangeVM in Ranges)
            {
                // Single throws if the state has no entry for this range number, or more than one.
                var stateDisablement = dto.CurrentState.WeighingConfigurationState.RangeStates.Single(d => d.RangeNumber == rangeVM.RangeNumber);
                rangeVM.SetState(stateDisablement);
            }

        }
        /// <summary>
        /// The same result goes to every property and range, and each one registers the part of it
        /// that applies.
        /// </summary>
        public void SetValidationErrors(Result<Unit, IValidationState> result)
        {
            RangeCount.RegisterValidatedResult(result);
            InstrumentType.RegisterValidatedResult(result);
            UnitOfMeasure.RegisterValidatedResult(result);
            foreach (var d in Ranges)
            {
                d.SetValidationErrors(result);
            }
        }

        /// <summary>
        /// Only sets the disposed flag; the base Dispose is called on every call, not just the
        /// first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
