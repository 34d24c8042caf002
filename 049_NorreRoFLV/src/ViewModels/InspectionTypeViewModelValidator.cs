/*
 * Declares the validation rules for the inspection-type screen, each reporting a message key
 * rather than display text. Most rules apply only when a condition on the view model holds, such
 * as editing being enabled, the chosen location or inspection type, or the repair contract details
 * being visible. Two rules are unconditional: the device class must be an allowed class, and the
 * first and last device ranges must have a verification value.
 */
using System;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.FLV.ViewModels
{
    public class InspectionTypeViewModelValidator : MiraCalBaseValidator<InspectionTypeViewModel>
    {
        /// <summary>
        /// The four roman-numeral device classes the device-class check accepts.
        /// </summary>
        private static string[] AllowableClasses = new[] { "I", "II", "III", "IIII" };

        public InspectionTypeViewModelValidator()
        {
            #region Truth Shall Win Messages
            #region Global Focus Message
            // The focus flag must be true, but only while editing is enabled, so a read-only
            // screen never reports AllFieldsRequireVerification.
            this.RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AllFieldsRequireVerification");
            #endregion

            #region Location
#pragma warning disable CS0612 // Type or member is obsolete
            this.RuleFor(x => x.Location).NotEmpty().WithMessage("InspectionLocationRequired")
                .When((x) => x.InspectionType != null && x.InspectionType.Value != TypeOfInspection.QuickRepairOrAdjustment);
#pragma warning restore CS0612 // Type or member is obsolete
            #endregion

            #region TypeofInspection
            // A missing inspection type gives TypeOfInspectionRequired. The Must check does not
            // look at the inspection type itself: it tests the current certificate's device class
            // against AllowableClasses, ignoring case under the invariant culture, and reports
            // VerifyDeviceConfig otherwise.
            this.RuleFor(x => x.InspectionType)
                .NotEmpty()
                .WithMessage("TypeOfInspectionRequired")
                .Must((vm,x) => AllowableClasses.Contains(vm.CurrentCertificate.Device.Class, StringComparison.InvariantCultureIgnoreCase))
                .WithMessage("VerifyDeviceConfig");
            #endregion            

            #region DeviceConfiguration
            this.RuleFor(x => x.DeviceConfiguration)
                .NotEmpty()
                .WithMessage("DeviceConfigurationRequired")
                .When(x => x.DoesInspectionTypeRequireDeviceConfiguration);
            #endregion


            #region Comments
            this.RuleFor(x => x.Comments)
              .NotEmpty().WithMessage("CommentsRequired")
              .When(x => x.IsCommentRequired);
            #endregion

            #region OtherLocation
            // OtherLocation is required only when the location is Other and the inspection type is
            // set and is not AdditionalInspection.
            this.RuleFor(x => x.OtherLocation)
                .NotEmpty().WithMessage("OtherLocationRequired")
                .When(x => x.InspectionType != null && x.InspectionType.Value != TypeOfInspection.AdditionalInspection &&
                           x.Location != null && x.Location.Value == InspectionLocation.Other);
            #endregion

            #region ContractIncludesRepair
            this.RuleFor(x => x.ContractIncludesRepair)
                .NotEmpty().WithMessage("ContractIncludesRepairRequired")
                .When(o => o.AreRepairContractDetailsVisible);               
            #endregion

            #region Order Number
            // The When sits before Length, so it limits only the NotEmpty check: the order number
            // is required when repair details are visible and ContractIncludesRepair is unanswered
            // or Yes. The 100-character limit always applies, so a 101-character number gives
            // OrderNumberTooLong even when the number is not required.
            this.RuleFor(x => x.OrderNumber)
                .NotEmpty()
                .When(x => x.AreRepairContractDetailsVisible && (x.ContractIncludesRepair == null || x.ContractIncludesRepair.Value == YesNo.Yes))
                .WithMessage("OrderNumberRequired")
                .Length(0, 100)
                .WithMessage("OrderNumberTooLong");
            #endregion
                        
            #region Verification
            // These two rules check the first and the last device range. When the device has a
            // single range, both rules check that same range and may each report EmptyEValue.
            this.RuleFor(x => x.CurrentCertificate.Device.Ranges.FirstOrDefault().Verification)
                .NotEmpty()
                .WithMessage("EmptyEValue");

            this.RuleFor(x => x.CurrentCertificate.Device.Ranges.LastOrDefault().Verification)
                .NotEmpty()
                .WithMessage("EmptyEValue");
            #endregion

            #region ChangedSparePartWithSerialNumber
            this.RuleFor(x => x.ChangedSparePartWithSerialNumber)
                .NotEmpty().WithMessage("ChangedSparePartWithSerialNumberRequired")
                .When(x => x.AreRepairContractDetailsVisible);
            #endregion

            #region ModelOfSparePartAndSerialNumber
            // This When comes after both validators, so the required and 500-character checks both
            // run only while the field is visible. The NotEmpty check has no custom message.
            this.RuleFor(x => x.ModelOfSparePartAndSerialNumber)
               .NotEmpty()
               .Length(0, 500).WithMessage("ModelOfSparePartAndSerialNumberIsTooLong")
               .When(x =>x.IsModelOfSparePartAndSerialNumberVisible);
            #endregion
            #region TypeOfRepair
            this.RuleFor(x => x.TypeOfRepair)
               .NotEmpty().WithMessage("TypeOfRepairIsRequired")
               .When(x => x.AreRepairContractDetailsVisible);
            #endregion

            #endregion
        }
    }
}
