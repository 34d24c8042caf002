using System;
using System.ComponentModel;
using NorreRo.Common;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
    {
    /// <summary>
    /// View Model showing the observed error results of a dynamic test
    /// </summary>
    public sealed class DynamicTestObservedErrorResultViewModel : NorreRo.Engine.ViewModels.ViewModel
        {
        /// <summary>
        /// The weight unit for Min/Max
        /// </summary>
        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.ReadOnly);

        /// <summary>
        /// The minimum observed error
        /// </summary>
        public ViewModelProperty<decimal> MinError { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ReadOnly);

        /// <summary>
        /// The maximum observed error
        /// </summary>
        public ViewModelProperty<decimal> MaxError { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ReadOnly);

        /// <summary>
        /// The tolerance
        /// </summary>
        public ViewModelProperty<decimal?> Tolerance { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.ReadOnly);

        /// <summary>
        /// The test result
        /// </summary>
        public ViewModelProperty<TestResult> Result { get; } = new ViewModelProperty<TestResult>(TestResult.NA, ViewModelPropertyOptions.ReadOnly);

        /// <summary>
        /// Title
        /// </summary>
        public IChangeableString Title { get; }

        /// <summary>
        /// Creates the view model
        /// </summary>
        /// <param name="title">the title</param>
        /// <param name="uom">the unit of measure</param>
        public DynamicTestObservedErrorResultViewModel(IChangeableString title, string uom)
            {
            // The title is kept as the caller's instance rather than copied, so any later change
            // to it shows in this view model.
            Title = title;
            // The unit is written without raising change events. It is meant to be in place before
            // anything binds to the view model.
            MassUnitOfMeasure.SetValue(uom, ValueChangeEvents.NoEvents);
        }

        /// <summary>
        /// Copies one test's observed errors into the read-only properties. The tolerance comes in
        /// separately from the DTO and may be null. Until this runs, Result stays
        /// TestResult.Unknown and the decimals stay 0.
        /// </summary>
        internal void SetData(DynamicTestObservedErrorDto dto, decimal? tolerance)
            {
            // The null check runs before any property is written, so a null DTO leaves all four
            // values exactly as they were instead of half updated.
            if (dto == null)
                {
                throw new ArgumentNullException(nameof(dto));
            }

            // All four values are written with NoEvents. Anything that shows them has to read them
            // after this call, because no change notification is raised.
            MinError.SetValue(dto.Min, ValueChangeEvents.NoEvents);
            MaxError.SetValue(dto.Max, ValueChangeEvents.NoEvents);
            // The tolerance is stored as given. A null value is kept as null and not turned into
            // 0, so the display can tell "no tolerance" apart from a zero tolerance.
            Tolerance.SetValue(tolerance, ValueChangeEvents.NoEvents);
            // The result is copied from the DTO and not worked out from MinError, MaxError and
            // Tolerance. If those three disagree with it, Result still shows what the DTO says.
            Result.SetValue(dto.Result, ValueChangeEvents.NoEvents);
        }

    }
    }
