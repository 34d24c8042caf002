/*
 * Sets the FluentValidation rules for the 450TOC sensor-under-test view model. Each text field
 * must be non-blank and at most 15 characters, and both calibration dates must be set. Each
 * WithMessage attaches its key only to the rule just before it, so a failure reports the required
 * key or the length key.
 */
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
			// Example: a 16-character part number passes NotEmpty but fails Length, giving
			// RuleMaxLen_PartNumber. An empty string fails only NotEmpty, because Length(0, 15)
			// accepts zero characters.
			RuleFor(x => x.PartNumber)
				.NotEmpty().WithMessage("RuleReq_PartNumber")
				.Length(0, 15).WithMessage("RuleMaxLen_PartNumber");

			RuleFor(x => x.SerialNumber)
				.NotEmpty().WithMessage("RuleReq_SerialNumber")
				.Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");

			RuleFor(x => x.Tag)
				.NotEmpty().WithMessage("RuleReq_Tag")
				.Length(0, 15).WithMessage("RuleMaxLen_Tag");

			// On a nullable date, NotEmpty fails on null and on default(DateTime), so an unset
			// date is rejected.
			RuleFor(x => x.LastCalibrated).NotEmpty()
				.WithMessage("RuleReq_LastCalibrated");

			RuleFor(x => x.CalibrationDue).NotEmpty()
				.WithMessage("RuleReq_CalibrationDue");

			RuleFor(x => x.ControlFirmwareVersion)
				.NotEmpty().WithMessage("RuleReq_ControlFirmwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_ControlFirmwareVersion");

			RuleFor(x => x.CommFirmwareVersion)
				.NotEmpty().WithMessage("RuleReq_CommFirmwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_CommFirmwareVersion");

			RuleFor(x => x.TOCFirmwareVersion)
				.NotEmpty().WithMessage("RuleReq_TOCFirmwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_TOCFirmwareVersion");

			RuleFor(x => x.TOCHardwareVersion)
				.NotEmpty().WithMessage("RuleReq_TOCHardwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_TOCHardwareVersion");

			RuleFor(x => x.DCSFirmwareVersion)
				.NotEmpty().WithMessage("RuleReq_DCSFirmwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_DCSFirmwareVersion");

			// This rule follows the same required, at-most-15-characters pattern as the part
			// number.
			RuleFor(x => x.USBFirmwareVersion)
				.NotEmpty().WithMessage("RuleReq_USBFirmwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_USBFirmwareVersion");
		}
	}
}
