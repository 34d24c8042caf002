/*
 * Collects a certificate's function-test answers: fourteen SystemCheck answers, an OtherEquipment
 * choice and a free-text remark. The constructor fills the option lists from the enums and starts
 * every answer at PleaseSelect with an empty remark. Restore copies the stored answers from
 * CurrentCertificate.SystemFunctionalTest into the properties, and Save writes the same sixteen
 * values back field for field, so the two must be kept in step when a field is added.
 * InitializeViewModel reads the certificate's metal detector and X-ray answers and clears the
 * matching answers for any system that is not integrated.
 */
namespace NorreRo.CwPv.ViewModels
{
    using Core.Models;
    using Core.ViewModels;
    using Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    public class FunctionTestsViewModel : CwPvBaseViewModel
    {
        /// <summary>
        /// Backing field for OtherEquipment, written only through the property so that its change
        /// notifications are raised.
        /// </summary>
        private EmptyConfirmationCheck _otherEquipment;
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;
        /// <summary>
        /// Builds header and footer for this screen and leaves every answer unanswered until
        /// Restore or user input sets it.
        /// </summary>
        public FunctionTestsViewModel(ICwPvCertificate certificate, string screenName) : base(certificate, screenName)
        {
            this.Header = new CwPvCertificateHeaderViewModel(this, screenName);
            this.Footer = new CwPvGenericFooterViewModel(this);
            this.SystemChecks = new List<SystemCheck>();
            this.EmptyConfirmationChecks = new List<EmptyConfirmationCheck>();

            // Every member of the enum, in declaration order and including PleaseSelect itself,
            // becomes an entry in the list the view offers.
            Enum.GetValues(typeof(SystemCheck)).Cast<SystemCheck>().ToList().ForEach(x =>
            {
                this.SystemChecks.Add(x);
            });

            Enum.GetValues(typeof(EmptyConfirmationCheck)).Cast<EmptyConfirmationCheck>().ToList().ForEach(x =>
            {
                this.EmptyConfirmationChecks.Add(x);
            });

            // PleaseSelect is the starting state of each answer, so an untouched answer is saved
            // as PleaseSelect.
            this.ChangesReceivedByMD = SystemCheck.PleaseSelect;
            this.ChangesReceivedByXRay = SystemCheck.PleaseSelect;
            this.LearningProductByMD = SystemCheck.PleaseSelect;
            this.LearningProductByXRay = SystemCheck.PleaseSelect;
            this.Feedback = SystemCheck.PleaseSelect;
            this.MeanValueMonitor = SystemCheck.PleaseSelect;
            this.AskewDetection = SystemCheck.PleaseSelect;
            this.LightBarriers = SystemCheck.PleaseSelect;
            this.ProductLengthCheck = SystemCheck.PleaseSelect;
            this.Interface = SystemCheck.PleaseSelect;
            this.AirPressureMonitoring = SystemCheck.PleaseSelect;
            this.SuccessiveErrorDetection = SystemCheck.PleaseSelect;
            this.RezeroFaultyOutput = SystemCheck.PleaseSelect;
            this.Rejection = SystemCheck.PleaseSelect;

            this.OtherEquipment = EmptyConfirmationCheck.PleaseSelect;
            this.RemarkAndRecommendation = string.Empty;
        }

        public bool IsMetalDetectorIntegrated
        {
            get
            {
                // True only when the certificate's MetalDetector answer is Yes; any other value
                // gives false.
                return CurrentCertificate.SystemChecks.MetalDetector.Equals(ConfirmationCheck.Yes);
            }
        }

        public bool IsXRayIntegrated
        {
            get
            {
                // Same rule as IsMetalDetectorIntegrated, applied to the certificate's XRay
                // answer.
                return CurrentCertificate.SystemChecks.XRay.Equals(ConfirmationCheck.Yes);
            }
        }

        /// <summary>
        /// These answer properties are plain auto-properties and raise no change notification when
        /// set; where the view must see a change, the code raises it explicitly, as
        /// InitializeViewModel does.
        /// </summary>
        public SystemCheck ChangesReceivedByMD { get; set; }

        public SystemCheck ChangesReceivedByXRay { get; set; }

        public SystemCheck LearningProductByMD { get; set; }

        public SystemCheck LearningProductByXRay { get; set; }

        public SystemCheck Feedback { get; set; }

        public SystemCheck MeanValueMonitor { get; set; }

        public SystemCheck AskewDetection { get; set; }

        public SystemCheck LightBarriers { get; set; }

        public SystemCheck ProductLengthCheck { get; set; }

        public SystemCheck Interface { get; set; }

        public SystemCheck AirPressureMonitoring { get; set; }

        public SystemCheck SuccessiveErrorDetection { get; set; }

        public SystemCheck RezeroFaultyOutput { get; set; }

        public SystemCheck Rejection { get; set; }

        public EmptyConfirmationCheck OtherEquipment
        {
            get
            {
                return _otherEquipment;
            }
            set
            {
                _otherEquipment = value;
                // Both notifications fire on every set, even when the value is unchanged.
                RaisePropertyChanged(() => OtherEquipment);
                // The remark itself is not changed here; the notification only makes anything
                // bound to the remark read it again whenever the equipment choice changes.
                RaisePropertyChanged(() => RemarkAndRecommendation);
            }
        }
        public string RemarkAndRecommendation { get; set; }

        /// <summary>
        /// Overwrites the certificate's stored answers with the current ones, including answers
        /// that InitializeViewModel has just reset to PleaseSelect.
        /// </summary>
        protected override void Save()
        {
            SystemFunctionalTest systemFunctionalTest = this.CurrentCertificate.SystemFunctionalTest;
            systemFunctionalTest.ChangesReceivedByMD = this.ChangesReceivedByMD;
            systemFunctionalTest.ChangesReceivedByXRay = this.ChangesReceivedByXRay;
            systemFunctionalTest.LearningProductByMD = this.LearningProductByMD;
            systemFunctionalTest.LearningProductByXRay = this.LearningProductByXRay;
            systemFunctionalTest.Feedback = this.Feedback;
            systemFunctionalTest.MeanValueMonitor = this.MeanValueMonitor;
            systemFunctionalTest.AskewDetection = this.AskewDetection;
            systemFunctionalTest.LightBarriers = this.LightBarriers;
            systemFunctionalTest.ProductLengthCheck = this.ProductLengthCheck;
            systemFunctionalTest.Interface = this.Interface;
            systemFunctionalTest.AirPressureMonitoring = this.AirPressureMonitoring;
            systemFunctionalTest.SuccessiveErrorDetection = this.SuccessiveErrorDetection;
            systemFunctionalTest.RezeroFaultyOutput = this.RezeroFaultyOutput;
            systemFunctionalTest.Rejection = this.Rejection;
            systemFunctionalTest.OtherEquipment = this.OtherEquipment;
            systemFunctionalTest.RemarkAndRecommendation = this.RemarkAndRecommendation;
        }

        /// <summary>
        /// The answers stored in the certificate (a resumed one's) are shown again, so that the next
        /// save keeps them.
        /// </summary>
        public override void Restore(PRIRONOR.Certificates.Common.Models.Options option)
        {
            // The base restore runs first; the answers are read from the certificate after it.
            base.Restore(option);
            var systemFunctionalTest = this.CurrentCertificate.SystemFunctionalTest;
            this.ChangesReceivedByMD = systemFunctionalTest.ChangesReceivedByMD;
            this.ChangesReceivedByXRay = systemFunctionalTest.ChangesReceivedByXRay;
            this.LearningProductByMD = systemFunctionalTest.LearningProductByMD;
            this.LearningProductByXRay = systemFunctionalTest.LearningProductByXRay;
            this.Feedback = systemFunctionalTest.Feedback;
            this.MeanValueMonitor = systemFunctionalTest.MeanValueMonitor;
            this.AskewDetection = systemFunctionalTest.AskewDetection;
            this.LightBarriers = systemFunctionalTest.LightBarriers;
            this.ProductLengthCheck = systemFunctionalTest.ProductLengthCheck;
            this.Interface = systemFunctionalTest.Interface;
            this.AirPressureMonitoring = systemFunctionalTest.AirPressureMonitoring;
            this.SuccessiveErrorDetection = systemFunctionalTest.SuccessiveErrorDetection;
            this.RezeroFaultyOutput = systemFunctionalTest.RezeroFaultyOutput;
            this.Rejection = systemFunctionalTest.Rejection;
            // Unlike the other answers, this one goes through a notifying setter, so the view is
            // told of the restored choice.
            this.OtherEquipment = systemFunctionalTest.OtherEquipment;
            this.RemarkAndRecommendation = systemFunctionalTest.RemarkAndRecommendation;
        }

        /// <summary>
        /// The setter is private, so this list is filled once, in the constructor.
        /// </summary>
        public IList<SystemCheck> SystemChecks { get; private set; }

        /// <summary>
        /// Unlike SystemChecks, this list has a public setter and can be replaced from outside.
        /// </summary>
        public IList<EmptyConfirmationCheck> EmptyConfirmationChecks { get; set; }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The two computed properties raise nothing on their own, so the view is told to read
            // them again here, in case the certificate's system checks have changed since the
            // screen was built.
            this.RaisePropertyChanged(() => this.IsMetalDetectorIntegrated);
            this.RaisePropertyChanged(() => this.IsXRayIntegrated);

            // Example: if MetalDetector is not Yes, a restored ChangesReceivedByMD of any value
            // becomes PleaseSelect, and the next Save stores PleaseSelect.
            if (!this.IsMetalDetectorIntegrated)
            {
                this.ChangesReceivedByMD = SystemCheck.PleaseSelect;
                this.LearningProductByMD = SystemCheck.PleaseSelect;
                this.RaisePropertyChanged(() => this.ChangesReceivedByMD);
                this.RaisePropertyChanged(() => this.LearningProductByMD);
            }

            // Same reset as for the metal detector, applied to the two X-ray answers.
            if (!this.IsXRayIntegrated)
            {
                this.ChangesReceivedByXRay = SystemCheck.PleaseSelect;
                this.LearningProductByXRay = SystemCheck.PleaseSelect;
                this.RaisePropertyChanged(() => this.ChangesReceivedByXRay);
                this.RaisePropertyChanged(() => this.LearningProductByXRay);
            }
        }

        /// <summary>
        /// This screen reports no errors or messages to its parent; all three overrides do nothing
        /// or return nothing.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }


        /// <summary>
        /// In this class the value is only stored and announced; nothing here reads it.
        /// </summary>
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }


        /// <summary>
        /// No command is assigned in this class, so the property stays null until something outside
        /// sets it.
        /// </summary>
        public ICommand ResetFocusCommand
        {
            get
            {
                return _resetFocusCommand;
            }
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }
    }
}
