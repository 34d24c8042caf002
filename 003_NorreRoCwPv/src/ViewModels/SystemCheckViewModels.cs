/*
 * Holds the answers a user gives on one certificate screen, the system check. Nine SystemCheck
 * answers start at PleaseSelect, five ConfirmationCheck equipment answers start at No, and the
 * remark starts empty. Restore copies stored values from CurrentCertificate.SystemChecks into the
 * properties. Save writes them back and keeps a clone as PreviousCopy, and HaveChangesBeenMade
 * compares each property with a given copy. The validator rejects any SystemCheck answer still at
 * PleaseSelect and requires IsFocusValid to be true. It also limits the remark to 250 characters
 * and requires a remark only when OtherEquipment is Yes.
 */
namespace NorreRo.CwPv.ViewModels
{
    using CommonServiceLocator;
    using FluentValidation;
    using ISFS.WPF.Core.ViewModels;
    using Models;
    using NorreRo.Core.Common;
    using NorreRo.Core.ViewModels;
    using PRIRONOR.Certificates.Common.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using PRIRONOR.ValueMap;
    using PRIRONOR.Certificates.Common;
    using NorreRo.Core.Models;

    public class SystemCheckViewModel : CwPvBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Backing field for OtherEquipment, the only answer whose setter raises change
        /// notifications.
        /// </summary>
        private ConfirmationCheck _otherEquipment;
        /// <summary>
        /// The validator requires this to be true, and only the IsFocusValid setter changes it.
        /// </summary>
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;

        #endregion

        #region Contructors

        /// <summary>
        /// Sets nothing, so both option lists, Header and Footer stay null and every answer holds
        /// its enum's default value.
        /// </summary>
        public SystemCheckViewModel()
        {
        }

        public SystemCheckViewModel(ICwPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.Header = new CwPvCertificateHeaderViewModel(this, screenName);
            this.Footer = new CwPvGenericFooterViewModel(this);

            SystemChecks = new List<SystemCheck>();
            ConfirmationChecks = new List<ConfirmationCheck>();

            // Adds every enum member in declaration order, so PleaseSelect is itself one of the
            // listed choices.
            Enum.GetValues(typeof(SystemCheck)).Cast<SystemCheck>().ToList().ForEach(x => SystemChecks.Add(x));
            Enum.GetValues(typeof(ConfirmationCheck)).Cast<ConfirmationCheck>().ToList().ForEach(x => ConfirmationChecks.Add(x));

            // Starting at PleaseSelect makes each of these nine answers fail validation until the
            // user picks another value.
            ACPowerInput = SystemCheck.PleaseSelect;
            DCPowerSupply = SystemCheck.PleaseSelect;
            EmergencyStop = SystemCheck.PleaseSelect;
            BeltTrack = SystemCheck.PleaseSelect;
            ConveyerSpeed = SystemCheck.PleaseSelect;
            BeltSpeed = SystemCheck.PleaseSelect;
            RezeroFunction = SystemCheck.PleaseSelect;
            MinProductSpacing = SystemCheck.PleaseSelect;
            LightBarrier = SystemCheck.PleaseSelect;
            // Starting at No keeps the remark optional, so a fresh screen with an empty remark
            // passes the remark rules.
            ControlInterface = ConfirmationCheck.No;
            MetalDetector = ConfirmationCheck.No;
            XRay = ConfirmationCheck.No;
            Printer = ConfirmationCheck.No;
            // Goes through the setter, so change notifications for OtherEquipment and the remark
            // are raised during construction.
            OtherEquipment = ConfirmationCheck.No;
            // Starts empty rather than null, so the length rule sees zero characters.
            RemarkAndRecommendation = string.Empty;
        }

        #endregion

        #region Properties
        public SystemCheck ACPowerInput { get; set; }

        public SystemCheck DCPowerSupply { get; set; }

        public SystemCheck EmergencyStop { get; set; }

        public SystemCheck BeltTrack { get; set; }

        public SystemCheck ConveyerSpeed { get; set; }

        public SystemCheck BeltSpeed { get; set; }

        public SystemCheck RezeroFunction { get; set; }

        public SystemCheck MinProductSpacing { get; set; }

        public SystemCheck LightBarrier { get; set; }

        public ConfirmationCheck ControlInterface { get; set; }

        public ConfirmationCheck MetalDetector { get; set; }

        public ConfirmationCheck XRay { get; set; }

        public ConfirmationCheck Printer { get; set; }

        public ConfirmationCheck OtherEquipment
        {
            get { return _otherEquipment; }
            // The remark is announced as well because the validator's requirement on the remark
            // depends on this value, so its error state has to be refreshed.
            set
            {
                _otherEquipment = value;
                RaisePropertyChanged(() => OtherEquipment);
                RaisePropertyChanged(() => RemarkAndRecommendation);
            }
        }

        /// <summary>
        /// No notification is raised here; changes show through bindings only when OtherEquipment
        /// changes or the property is read again.
        /// </summary>
        public string RemarkAndRecommendation { get; set; }

        #endregion

        #region Events

        #endregion

        #region Methods

        /// <summary>
        /// Returns false when the copy is not a SystemCheckViewModel. Besides the base comparison,
        /// every answer, equipment choice and the remark on this screen are compared here.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // A copy of another type counts as "no changes" and returns false.
            var copy1 = copy as SystemCheckViewModel;

            if (copy1 == null)
                return false;

            // The non-short-circuit | evaluates the base check and every comparison, and the
            // result is true if any one differs. For example, if only Printer differs (Yes against
            // No), that term is true and the whole result is true.
            return (base.HaveChangesBeenMade(copy))
                | (!MetalDetector.Equals(copy1.MetalDetector))
                | (!XRay.Equals(copy1.XRay))
                | (!ACPowerInput.Equals(copy1.ACPowerInput))
                | (!DCPowerSupply.Equals(copy1.DCPowerSupply))
                | (!EmergencyStop.Equals(copy1.EmergencyStop))
                | (!BeltTrack.Equals(copy1.BeltTrack))
                | (!ConveyerSpeed.Equals(copy1.ConveyerSpeed))
                | (!BeltSpeed.Equals(copy1.BeltSpeed))
                | (!RezeroFunction.Equals(copy1.RezeroFunction))
                | (!MinProductSpacing.Equals(copy1.MinProductSpacing))
                | (!LightBarrier.Equals(copy1.LightBarrier))
                | (!ControlInterface.Equals(copy1.ControlInterface))
                | (!Printer.Equals(copy1.Printer))
                | (!OtherEquipment.Equals(copy1.OtherEquipment))
                | (!string.Equals(RemarkAndRecommendation, copy1.RemarkAndRecommendation));
        }

        protected override void Save()
        {
            // Writes into the certificate's existing SystemChecks object instead of replacing it,
            // so the certificate must already hold one.
            var systemChecks = CurrentCertificate.SystemChecks;
            systemChecks.ACPowerInput = ACPowerInput;
            systemChecks.DCPowerSupply = DCPowerSupply;
            systemChecks.EmergencyStop = EmergencyStop;
            systemChecks.BeltTrack = BeltTrack;
            systemChecks.ConveyerSpeed = ConveyerSpeed;
            systemChecks.BeltSpeed = BeltSpeed;
            systemChecks.RezeroFunction = RezeroFunction;
            systemChecks.MinProductSpacing = MinProductSpacing;
            systemChecks.LightBarrier = LightBarrier;
            systemChecks.ControlInterface = ControlInterface;
            systemChecks.MetalDetector = MetalDetector;
            systemChecks.XRay = XRay;
            systemChecks.Printer = Printer;
            systemChecks.OtherEquipment = OtherEquipment;
            systemChecks.RemarkAndRecommendation = RemarkAndRecommendation;
            // The clone is taken after all values are written, so PreviousCopy reflects exactly
            // what was just saved.
            PreviousCopy = this.Clone();
        }

        /// <summary>
        /// The answers stored in the certificate (a resumed one's) are shown again, so that the next
        /// save keeps them.
        /// </summary>
        public override void Restore(PRIRONOR.Certificates.Common.Models.Options option)
        {
            // The base restore runs first, and then this screen's values overwrite the properties.
            // Only OtherEquipment raises notifications here, because the other properties are
            // plain auto-properties.
            base.Restore(option);
            var systemChecks = CurrentCertificate.SystemChecks;
            ACPowerInput = systemChecks.ACPowerInput;
            DCPowerSupply = systemChecks.DCPowerSupply;
            EmergencyStop = systemChecks.EmergencyStop;
            BeltTrack = systemChecks.BeltTrack;
            ConveyerSpeed = systemChecks.ConveyerSpeed;
            BeltSpeed = systemChecks.BeltSpeed;
            RezeroFunction = systemChecks.RezeroFunction;
            MinProductSpacing = systemChecks.MinProductSpacing;
            LightBarrier = systemChecks.LightBarrier;
            ControlInterface = systemChecks.ControlInterface;
            MetalDetector = systemChecks.MetalDetector;
            XRay = systemChecks.XRay;
            Printer = systemChecks.Printer;
            OtherEquipment = systemChecks.OtherEquipment;
            RemarkAndRecommendation = systemChecks.RemarkAndRecommendation;
        }

        #endregion

        #region Collections

        /// <summary>
        /// Filled once by the constructor with every SystemCheck value and settable only inside
        /// this class.
        /// </summary>
        public IList<SystemCheck> SystemChecks { get; private set; }

        /// <summary>
        /// Unlike SystemChecks, this list has a public setter, so outside code can replace it.
        /// </summary>
        public IList<ConfirmationCheck> ConfirmationChecks { get; set; }

        #endregion

        #region Error on tab unselect update

        /// <summary>
        /// Left empty: this screen pushes no errors to a parent when its tab is left.
        /// </summary>
        public override void UpdateParentErrors()
        {
         
        }

        /// <summary>
        /// Likewise reports no messages upward.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        #endregion

        /// <summary>
        /// The screen has no child view models, so it yields an empty sequence, never null.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Raises a notification on each set so validation bound to it can rerun.
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set { _isFocusValid = value; RaisePropertyChanged(() => IsFocusValid); }
        }

        /// <summary>
        /// Stored and announced only; nothing in this class assigns or runs the command.
        /// </summary>
        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set { _resetFocusCommand = value; RaisePropertyChanged(() => ResetFocusCommand); }
        }
    }

    /// <summary>
    /// Each rule reports a fixed identifier string as its message rather than readable text.
    /// </summary>
    public class SystemCheckViewModelValidation : MiraCalBaseValidator<SystemCheckViewModel>
    {
        public SystemCheckViewModelValidation()
        {
            // Fails whenever IsFocusValid is false, which includes a freshly built view model.
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .WithMessage("AllFieldsRequireVerification");

            // Each of the nine answer rules fails only while its value is PleaseSelect; any other
            // enum value passes.
            RuleFor(x => x.ACPowerInput)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyACPowerInput");

            RuleFor(x => x.DCPowerSupply)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyDCPowerSupply");

            RuleFor(x => x.EmergencyStop)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyEmergencyStop");

            RuleFor(x => x.BeltTrack)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyBeltTrack");

            RuleFor(x => x.ConveyerSpeed)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyConveyerSpeed");

            RuleFor(x => x.BeltSpeed)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyBeltSpeed");

            RuleFor(x => x.RezeroFunction)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyRezeroFunction");

            RuleFor(x => x.MinProductSpacing)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyMinProductSpacing");

            RuleFor(x => x.LightBarrier)
                .NotEqual(SystemCheck.PleaseSelect)
                .WithMessage("EmptyLightBarrier");

            // In FluentValidation the When condition applies by default to every validator before
            // it in the chain, so both NotNull and Length(1, 250) run only when OtherEquipment is
            // Yes. For example, Yes with an empty remark fails Length(1, 250), while No with an
            // empty remark passes.
            RuleFor(x => x.RemarkAndRecommendation)
                .NotNull()
                .WithMessage("RemarkAndRecommendationRequired")
                .Length(1, 250)
                .When(x => x.OtherEquipment == ConfirmationCheck.Yes)
                .WithMessage("RemarkAndRecommendationRequired");

            // Runs regardless of OtherEquipment. A 251-character remark fails here, and if
            // OtherEquipment is Yes it also fails the rule above, so both messages appear.
            RuleFor(x => x.RemarkAndRecommendation)
                .Length(0, 250)
                .WithMessage("RemarkAndRecommendationLength");
        }
    }
}
