/*
 * Holds the fourteen editable fields of a MID conformity form as change-raising properties. The
 * constructor registers them with the base class as validables, and Dispose removes them again.
 * Init fills the option lists from a defaults object and presets a few fields. SetValues then
 * loads a stored DTO into the properties, RegisterValidationResult hands one shared validation
 * result to every property, and CreateDto reads the current values back into a new DTO. Save does
 * no work and reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    /// <summary>
    /// Each field is a ViewModelPropertyEx created with RaiseOnChange, and validation state is
    /// collected by the HubValidableModel base through the validables registered below.
    /// </summary>
    public class MIDConformityViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        /// <summary>
        /// Lets Dispose remove the validables only on its first call, even if it is called more
        /// than once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Kept for Init, which builds each option's display text from a translation lookup by the
        /// option's key.
        /// </summary>
        private readonly MIDTranslations _translation;

        public ViewModelPropertyEx<string> MIDTechnicianNumber { get; }
        /// <summary>
        /// Option-typed properties hold an item taken from the matching list, such as
        /// ApprovalNumbers, rather than a raw string; CreateDto turns the item back into a string.
        /// </summary>
        public ViewModelPropertyEx<ChangeableOptionItem<string>> ApprovalNumber { get; }
        public ViewModelPropertyEx<bool> PostalScale { get; }
        public ViewModelPropertyEx<int?> YearOfManufacture { get; }
        public ViewModelPropertyEx<string> MIDType { get; }
        public ViewModelPropertyEx<decimal?> MinimumWeight { get; }
        public ViewModelPropertyEx<decimal?> MaximumWeight { get; }
        public ViewModelPropertyEx<string> WeighCell { get; }
        public ViewModelPropertyEx<decimal?> MinWeighingCell { get; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> TemperatureLimit { get; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> PowerSupply { get; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Frequency { get; }
        public ViewModelPropertyEx<string> AdditiveTare { get; }
        public ViewModelPropertyEx<decimal?> TareValue { get; }

        /// <summary>
        /// These lists stay null until Init assigns them, and SetValues searches them, so SetValues
        /// cannot run first.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<string>> ApprovalNumbers { get; private set; }
        public IReadOnlyCollection<ChangeableOptionItem<string>> MIDTypes { get; private set; }
        public IReadOnlyCollection<ChangeableOptionItem<string>> WeighCells { get; private set; }
        public IReadOnlyCollection<ChangeableOptionItem<string>> TemperatureLimits { get; private set; }
        public IReadOnlyCollection<ChangeableOptionItem<string>> PowerSupplies { get; private set; }
        public IReadOnlyCollection<ChangeableOptionItem<string>> Frequencies { get; private set; }

        /// <summary>
        /// Set only by Init from the defaults and not written to the DTO.
        /// </summary>
        public string MassUnitOfMeasure { get; private set; }

        public MIDConformityViewModel(ILogger logger, MIDTranslations translation) : base(logger, translation)
        {
            // Each wrapper gets its property's own name through nameof, so renaming a property
            // changes the name it carries.
            MIDTechnicianNumber = new ViewModelPropertyEx<string>(nameof(MIDTechnicianNumber), translation, ViewModelPropertyOptions.RaiseOnChange);
            ApprovalNumber = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(ApprovalNumber), translation, ViewModelPropertyOptions.RaiseOnChange);
            PostalScale = new ViewModelPropertyEx<bool>(nameof(PostalScale), translation, ViewModelPropertyOptions.RaiseOnChange); 
            YearOfManufacture = new ViewModelPropertyEx<int?>(nameof(YearOfManufacture), translation, ViewModelPropertyOptions.RaiseOnChange); 
            MIDType = new ViewModelPropertyEx<string>(nameof(MIDType), translation, ViewModelPropertyOptions.RaiseOnChange);
            MinimumWeight = new ViewModelPropertyEx<decimal?>(nameof(MinimumWeight), translation, ViewModelPropertyOptions.RaiseOnChange);
            MaximumWeight = new ViewModelPropertyEx<decimal?>(nameof(MaximumWeight), translation, ViewModelPropertyOptions.RaiseOnChange);
            WeighCell = new ViewModelPropertyEx<string>(nameof(WeighCell), translation, ViewModelPropertyOptions.RaiseOnChange);
            MinWeighingCell = new ViewModelPropertyEx<decimal?>(nameof(MinWeighingCell), translation, ViewModelPropertyOptions.RaiseOnChange);
            TemperatureLimit = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(TemperatureLimit), translation, ViewModelPropertyOptions.RaiseOnChange);
            PowerSupply = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(PowerSupply), translation, ViewModelPropertyOptions.RaiseOnChange);
            Frequency = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Frequency), translation, ViewModelPropertyOptions.RaiseOnChange);
            AdditiveTare = new ViewModelPropertyEx<string>(nameof(AdditiveTare), translation, ViewModelPropertyOptions.RaiseOnChange);
            TareValue = new ViewModelPropertyEx<decimal?>(nameof(TareValue), translation, ViewModelPropertyOptions.RaiseOnChange);

            _translation = translation ?? throw new ArgumentNullException(nameof(translation));

            // The same fourteen properties must appear here, in RegisterValidationResult and in
            // RemoveValidables in Dispose; a property left out of Dispose would stay registered
            // with the base after disposal.
            AddValidables(MIDTechnicianNumber, ApprovalNumber, PostalScale, YearOfManufacture, MIDType, MinimumWeight, MaximumWeight, WeighCell, MinWeighingCell, TemperatureLimit, PowerSupply, Frequency, AdditiveTare, TareValue);
        }

        /// <summary>
        /// Returns an already completed true without reading any field; data leaves this model only
        /// through CreateDto.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// midDefaults and each of its lists must be non-null, because every list is enumerated
        /// with Select; only TechnicianInfo is null-checked, and a null there leaves the technician
        /// number null.
        /// </summary>
        internal void Init(MIDOptionsDefaults midDefaults)
        {
            MIDTechnicianNumber.Value = midDefaults.TechnicianInfo?.Id;
            MassUnitOfMeasure = midDefaults.UnitOfMeasure;
            // Each key becomes one item whose value is the key and whose text is the translation
            // of that key. For example, defaults of two approval keys give two items; a key listed
            // twice gives two equal items, and SetValues then matches the first one.
            ApprovalNumbers = midDefaults.MIDApprovalNumbers.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            MIDTypes = midDefaults.MIDTypes.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            WeighCells = midDefaults.WeightCells.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            TemperatureLimits = midDefaults.TemperatureLimits.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            PowerSupplies = midDefaults.MIDPowerSupplies.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            Frequencies = midDefaults.MIDFrequencies.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKey(name)))).ToReadOnlyCollection();
            // WeighCell and MIDType are plain string properties, so they take the default key
            // directly instead of an item from WeighCells or MIDTypes.
            WeighCell.SetValue(midDefaults.ConformityWeightCell);
            MIDType.SetValue(midDefaults.ConformityMIDType);
        }

        internal void RegisterValidationResult(Result<Unit, IValidationState> result)
        {
            // Every property receives the same result object. A property added to the class needs
            // a line here as well as in the constructor and Dispose.
            MIDTechnicianNumber.RegisterValidatedResult(result);
            ApprovalNumber.RegisterValidatedResult(result);
            PostalScale.RegisterValidatedResult(result);
            YearOfManufacture.RegisterValidatedResult(result);
            MIDType.RegisterValidatedResult(result);
            MinimumWeight.RegisterValidatedResult(result);
            MaximumWeight.RegisterValidatedResult(result);
            WeighCell.RegisterValidatedResult(result);
            MinWeighingCell.RegisterValidatedResult(result);
            TemperatureLimit.RegisterValidatedResult(result);
            PowerSupply.RegisterValidatedResult(result);
            AdditiveTare.RegisterValidatedResult(result);
            TareValue.RegisterValidatedResult(result);
            Frequency.RegisterValidatedResult(result);
        }

        internal void SetValues(MiDConformityDto miDConformityDto)
        {
            // Populate is used here, while Init assigns Value or calls SetValue, so values loaded
            // from the DTO go through each property's own populate path.
            MIDTechnicianNumber.Populate(miDConformityDto.MIDTechnicianNumber);
            PostalScale.Populate(miDConformityDto.PostalScale);
            YearOfManufacture.Populate(miDConformityDto.YearOfManufacture);
            MinimumWeight.Populate(miDConformityDto.MinimumWeight);
            MaximumWeight.Populate(miDConformityDto.MaximumWeight);
            MinWeighingCell.Populate(miDConformityDto.MinWeighingCell);
            AdditiveTare.Populate(miDConformityDto.AdditiveTare);
            // TareValue is the only property loaded with a Lockable, which pairs the amount with
            // the DTO's TareValueInUse flag.
            TareValue.Populate(new Lockable<decimal?>(miDConformityDto.TareValue, miDConformityDto.TareValueInUse));
            // Each option property is matched against the list built in Init, so Init must run
            // before SetValues. A stored value with no matching option (none stored, or a list
            // offering none) leaves the choice empty.
            ApprovalNumber.Populate(ApprovalNumbers.FirstOrDefault(c => c.Value == miDConformityDto.ApprovalNumber));
            // WeighCell and MIDType are populated with the raw stored string without a lookup in
            // their lists, so a value that is absent from WeighCells or MIDTypes still loads.
            // Either one also replaces the default that Init set.
            WeighCell.Populate(miDConformityDto.WeighCell);
            TemperatureLimit.Populate(TemperatureLimits.FirstOrDefault(c => c.Value == miDConformityDto.TemperatureLimit));
            PowerSupply.Populate(PowerSupplies.FirstOrDefault(c => c.Value == miDConformityDto.PowerSupply));
            Frequency.Populate(Frequencies.FirstOrDefault(c => c.Value == miDConformityDto.Frequency));
            MIDType.Populate(miDConformityDto.MIDType);
        }

        /// <summary>
        /// Builds a new DTO from each property's current Value on every call. The four option
        /// properties are cast to string, which relies on an explicit conversion from the option
        /// item type. TareValueInUse is not set here, so the flag read in SetValues is not part of
        /// this DTO.
        /// </summary>
        internal MiDConformityDto CreateDto()
        {
            var dto = new MiDConformityDto
            {
                AdditiveTare = AdditiveTare.Value,
                ApprovalNumber = (string)ApprovalNumber.Value,
                Frequency = (string)Frequency.Value,
                MaximumWeight = MaximumWeight.Value,
                MIDTechnicianNumber = MIDTechnicianNumber.Value,
                MIDType = MIDType.Value,
                MinimumWeight = MinimumWeight.Value,
                MinWeighingCell = MinWeighingCell.Value,
                PostalScale = PostalScale.Value,
                PowerSupply = (string)PowerSupply.Value,
                TareValue = TareValue.Value,
                TemperatureLimit = (string)TemperatureLimit.Value,
                WeighCell = WeighCell.Value,
                YearOfManufacture = YearOfManufacture.Value,
            };
            return dto;
        }

        #region Implementation of IDisposable
        /// <summary>
        /// Follows the standard dispose pattern, where disposing is true for an explicit Dispose
        /// call and false from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Validables are removed only on an explicit dispose, because that path may
                    // still touch the property objects safely.
                    RemoveValidables(MIDTechnicianNumber, ApprovalNumber, PostalScale, YearOfManufacture, MIDType, MinimumWeight, MaximumWeight, WeighCell, MinWeighingCell, TemperatureLimit, PowerSupply, Frequency, AdditiveTare, TareValue);
                }
                // Set even when disposing is false, so a later call will not attempt the removal.
                _isDisposed = true;
            }
            // The base is called on every call, not only the first, so repeated calls reach the
            // base's own dispose logic each time.
            base.Dispose(disposing);
        }
        #endregion
    }
}
