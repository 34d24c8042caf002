/*
 * A view model for a screen of MID verification checks: four yes/no flags, and six checks answered
 * by picking one entry from a shared option list. The constructor creates all ten validated
 * properties and passes them to AddValidables. Init must run before SetValues, because Init builds
 * the option list that SetValues searches, and Init also presets the six option checks. SetValues
 * copies a DTO into the properties, CreateDto reads them back into a new DTO, and
 * RegisterValidationResult hands one validation result to every property. Dispose removes the same
 * ten properties from the base once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    public class MIDVerificationsViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        /// <summary>
        /// Kept so that Init can build translated labels for each option; the constructor's null
        /// check on it runs only after the base and every property have already received the same
        /// argument.
        /// </summary>
        private readonly MIDTranslations _translation;

        public ViewModelPropertyEx<bool> InstrumentSealed { get; }

        public ViewModelPropertyEx<bool> TypeplateCompleted { get; }

        public ViewModelPropertyEx<bool> MIDAssessment { get; }

        public ViewModelPropertyEx<bool> DesignCheckOK { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> SemiAutomaticZeroSetting { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> AutomaticZeroSetting { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> InitialZeroSetting { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> OverloadTest { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> PlatformDimensionOK { get; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> BeltSpeedOK { get; }

        /// <summary>
        /// Stays null until Init runs, and Init replaces it on each call. Both the presets in Init
        /// and every option lookup in SetValues search this list.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<string>> AvailableCheckAnswers { get; private set; }

        public MIDVerificationsViewModel(ILogger logger, MIDTranslations translation)
            : base(logger, translation)
        {
            InstrumentSealed = new ViewModelPropertyEx<bool>(nameof(InstrumentSealed), translation);
            TypeplateCompleted = new ViewModelPropertyEx<bool>(nameof(TypeplateCompleted), translation);
            MIDAssessment = new ViewModelPropertyEx<bool>(nameof(MIDAssessment), translation);
            DesignCheckOK = new ViewModelPropertyEx<bool>(nameof(DesignCheckOK), translation);
            BeltSpeedOK = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(BeltSpeedOK), translation);
            SemiAutomaticZeroSetting = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SemiAutomaticZeroSetting), translation);
            AutomaticZeroSetting = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(AutomaticZeroSetting), translation);
            InitialZeroSetting = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(InitialZeroSetting), translation);
            OverloadTest = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(OverloadTest), translation);
            PlatformDimensionOK = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(PlatformDimensionOK), translation);
            _translation = translation ?? throw new ArgumentNullException(nameof(translation));
            // This registers the same ten properties, in the same order, that Dispose passes to
            // RemoveValidables, so the two lists must be changed together.
            AddValidables(InstrumentSealed, TypeplateCompleted, MIDAssessment, DesignCheckOK, BeltSpeedOK, SemiAutomaticZeroSetting, AutomaticZeroSetting, InitialZeroSetting, OverloadTest, PlatformDimensionOK);
        }

        /// <summary>
        /// Performs no work and always completes with true; the screen's data leaves through
        /// CreateDto instead.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        internal void Init(MIDOptionsDefaults midDefaults)
        {
            // Each name in VerificationsResults becomes one option whose Value is that name and
            // whose label is looked up in the translations by that name. For example, three names
            // give three options, in the same order as the defaults.
            AvailableCheckAnswers = midDefaults.VerificationsResults.Select(name => new ChangeableOptionItem<string>(name, ChangeableString.Create(_translation, t => t.GetByKeyOrDefault(name)))).ToReadOnlyCollection();

            // First throws InvalidOperationException if no option's Value equals
            // VerificationsResult.Right.Name, so the defaults must include that name. Only the six
            // option checks are preset; the four bool flags keep their current values.
            var value = AvailableCheckAnswers.First(c => c.Value == VerificationsResult.Right.Name);
            BeltSpeedOK.SetValue(value);
            AutomaticZeroSetting.SetValue(value);
            PlatformDimensionOK.SetValue(value);
            OverloadTest.SetValue(value);
            InitialZeroSetting.SetValue(value);
            SemiAutomaticZeroSetting.SetValue(value);
        }

        /// <summary>
        /// Every property receives the same result object, including the four bool flags.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> result)
        {
            InstrumentSealed.RegisterValidatedResult(result);
            TypeplateCompleted.RegisterValidatedResult(result);
            MIDAssessment.RegisterValidatedResult(result);
            DesignCheckOK.RegisterValidatedResult(result);
            BeltSpeedOK.RegisterValidatedResult(result);
            SemiAutomaticZeroSetting.RegisterValidatedResult(result);
            AutomaticZeroSetting.RegisterValidatedResult(result);
            InitialZeroSetting.RegisterValidatedResult(result);
            OverloadTest.RegisterValidatedResult(result);
            PlatformDimensionOK.RegisterValidatedResult(result);
        }

        internal void SetValues(MIDOptionsVerificationsDto verifications)
        {
            // A null DTO returns early and leaves the current values unchanged, including any
            // presets made by Init.
            if (verifications is null)
            {
                return;
            }

            InstrumentSealed.Populate(verifications.InstrumentSealed);
            TypeplateCompleted.Populate(verifications.TypeplateCompleted);
            MIDAssessment.Populate(verifications.MIDAssessment);
            DesignCheckOK.Populate(verifications.DesignChecks);
            // Each stored string is matched by Value against the options built in Init. For
            // example, a stored value equal to Right.Name selects the same option that Init
            // preset. A string that matches no option makes First throw, and so does a null
            // AvailableCheckAnswers when Init has not run.
            BeltSpeedOK.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.BeltSpeedOk));
            SemiAutomaticZeroSetting.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.SemiAutomaticZeroSetting));
            AutomaticZeroSetting.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.AutomaticZeroSetting));
            InitialZeroSetting.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.InitialZeroSetting));
            OverloadTest.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.OverloadTest));
            PlatformDimensionOK.Populate(AvailableCheckAnswers.First(x => x.Value == verifications.PlatformDimensionOk));
        }

        /// <summary>
        /// This is the reverse of SetValues: it builds a new DTO from the current property values.
        /// The string casts on the six option checks rely on a conversion defined for
        /// ChangeableOptionItem&lt;string&gt;.
        /// </summary>
        internal MIDOptionsVerificationsDto CreateDto()
        {
            return new MIDOptionsVerificationsDto
            {
                InstrumentSealed = InstrumentSealed.Value,
                TypeplateCompleted = TypeplateCompleted.Value,
                MIDAssessment = MIDAssessment.Value,
                BeltSpeedOk = (string)BeltSpeedOK.Value,
                DesignChecks = DesignCheckOK.Value,
                SemiAutomaticZeroSetting = (string)SemiAutomaticZeroSetting.Value,
                AutomaticZeroSetting = (string)AutomaticZeroSetting.Value,
                InitialZeroSetting = (string)InitialZeroSetting.Value,
                OverloadTest = (string)OverloadTest.Value,
                PlatformDimensionOk = (string)PlatformDimensionOK.Value,
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The _isDisposed flag makes RemoveValidables run at most once, even when Dispose is
            // called repeatedly; base.Dispose is still called every time.
            if (!_isDisposed)
            {
                // The properties are unregistered only when disposing is true, meaning during an
                // explicit Dispose call and not during finalization.
                if (disposing)
                {
                    RemoveValidables(InstrumentSealed, TypeplateCompleted, MIDAssessment, DesignCheckOK, BeltSpeedOK, SemiAutomaticZeroSetting, AutomaticZeroSetting, InitialZeroSetting, OverloadTest, PlatformDimensionOK);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
