/*
 * Presents one conveyor's progress row: the length with its unit, the six static and dynamic test
 * states as translatable texts, the enable flags, and a "Conveyor n" header. LaneProgressViewModel
 * requests one of these from the factory for each conveyor DTO.
 */
using System;
using System.Globalization;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.Progress.ViewModel
{
    public class ConveyorProgressViewModel : HubValidableModel
    {
        /// <summary>
        /// Must be set before any PropertyTranslate call, since each call hands this field to
        /// ChangeableString.Create.
        /// </summary>
        private ProgressTranslations _progressTranslations;

        public int ConveyorNumber { get; }
        public string LengthWithUom { get; }

        public IChangeableString StaticRepeatabilityTestState { get; }
        public IChangeableString StaticEccentricityTestState { get; }
        public IChangeableString StaticEOITestState { get; }

        public IChangeableString DynamicRepeatabilityTestState { get; }
        public IChangeableString DynamicEccentricityTestState { get; }
        public IChangeableString DynamicReproducibilityTestState { get; }

        public bool IsStaticTestsEnabled { get; }
        public bool IsDynamicTestEnabled { get; }
        public bool IsPackageCalibrationEnabled { get; }

        public IChangeableString Header { get; }

        public ConveyorProgressViewModel(ILogger logger, ConveyorProgressDto conveyorProgressDto, ProgressTranslations progressTranslations)
            : base(logger, progressTranslations)
        {
            _progressTranslations = progressTranslations ?? throw new ArgumentNullException("progressTranslations");
            if (conveyorProgressDto == null) throw new ArgumentNullException("conveyorProgressDto");

            ConveyorNumber = conveyorProgressDto.ConveyorNumber;
            // Joins the value and the unit with a space, so a length of 1200 with unit "mm" gives
            // "1200 mm". The string is fixed at construction.
            LengthWithUom = String.Format("{0} {1}", conveyorProgressDto.Length, conveyorProgressDto.LengthUnitOfMeasure);

            // Test states arrive from the DTO as raw text and are translated by key through
            // PropertyTranslate.
            StaticRepeatabilityTestState = PropertyTranslate(conveyorProgressDto.StaticRepeatabilityTestState);
            StaticEccentricityTestState = PropertyTranslate(conveyorProgressDto.StaticEccentricityTestState);
            StaticEOITestState = PropertyTranslate(conveyorProgressDto.StaticEOITestState);

            DynamicRepeatabilityTestState = PropertyTranslate(conveyorProgressDto.DynamicRepeatabilityTestState);
            DynamicEccentricityTestState = PropertyTranslate(conveyorProgressDto.DynamicEccentricityTestState);
            DynamicReproducibilityTestState = PropertyTranslate(conveyorProgressDto.DynamicReproducibilityTestState);

            IsStaticTestsEnabled = conveyorProgressDto.IsStaticTestsEnabled;
            IsDynamicTestEnabled = conveyorProgressDto.IsDynamicTestEnabled;

            IsPackageCalibrationEnabled = conveyorProgressDto.IsPackageCalibrationEnabled;

            // With the default "Conveyor {0}" text, conveyor 3 yields "Conveyor 3".
            Header = ChangeableString.Create(_progressTranslations,x=> String.Format(CultureInfo.CurrentCulture,x.Conveyor, ConveyorNumber));
        }

        /// <summary>
        /// Uses the DTO's state text as a translation key. When GetByKey yields null, the raw state
        /// text is shown as is, so an unknown state still appears instead of an empty cell.
        /// </summary>
        private IChangeableString PropertyTranslate(string toTranslate)
        {
            return ChangeableString.Create(_progressTranslations, x => x.GetByKey(toTranslate) ?? toTranslate);
        }
    }
}
