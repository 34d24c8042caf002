namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
	using FluentValidation;
	using NorreRo.Core.Common;

	/// <summary>
	///     Validator for the SystemPartInfoSensorUnderTest450TOCVM class.
	/// </summary>
	public class SystemPartInfoSensorUnderTest450TOCVMValidator :
		MiraCalBaseValidator<SystemPartInfoSensorUnderTest450TOCVM>
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="SystemPartInfoSensorUnderTest450TOCVMValidator" /> class.
		/// </summary>
		public SystemPartInfoSensorUnderTest450TOCVMValidator()
		{
			// Each text rule pairs a required check with a length check. The length rule's lower
			// bound is zero, so an empty value gets only the required message. A null value also
			// passes the length check, so it too gets only the required message.
			RuleFor(x => x.PartNumber)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_PartNumber)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_PartNumber);

			RuleFor(x => x.SerialNumber)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_SerialNumber)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_SerialNumber);

			// Tag follows the same required-plus-fifteen-character pattern as the part and serial
			// numbers, so one limit change has to be copied to every rule here.
			RuleFor(x => x.Tag)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_Tag)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_Tag);

			// The dates have only a required rule. For a nullable date, NotEmpty rejects null and
			// also the default DateTime value, so an unset picker fails here.
			RuleFor(x => x.LastCalibrated).NotEmpty()
				.WithMessage((string) Prompts.RuleReq_LastCalibrated);

			RuleFor(x => x.CalibrationDue).NotEmpty()
				.WithMessage((string) Prompts.RuleReq_CalibrationDue);

			// All five firmware and hardware version fields share the fifteen-character ceiling.
			// Each has its own prompt pair, so the messages can differ while the limits match.
			RuleFor(x => x.ControlFirmwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_ControlFirmwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_ControlFirmwareVersion);

			RuleFor(x => x.CommFirmwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_CommFirmwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_CommFirmwareVersion);

			RuleFor(x => x.TOCFirmwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_TOCFirmwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_TOCFirmwareVersion);

			RuleFor(x => x.TOCHardwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_TOCHardwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_TOCHardwareVersion);

			RuleFor(x => x.DCSFirmwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_DCSFirmwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_DCSFirmwareVersion);

			RuleFor(x => x.USBFirmwareVersion)
				.NotEmpty().WithMessage((string) Prompts.RuleReq_USBFirmwareVersion)
				.Length(Constants.Zero, Constants.FIFTEEN).WithMessage((string) Prompts.RuleMaxLen_USBFirmwareVersion);
		}
	}
}
