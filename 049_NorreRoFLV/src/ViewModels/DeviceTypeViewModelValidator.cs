/*
 * Validates a DeviceTypeViewModel with FluentValidation rules declared once in the constructor,
 * each reporting its own message text on failure. Some fields are always checked, and others only
 * when a flag on the model holds, such as editing being enabled, the European CE fields being
 * visible or the inspection being initial. The model's flags therefore decide which rules run on
 * each validation.
 */
using FluentValidation;
using PRIRONOR.Certificates.FLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using System.Linq;
using System.Text.RegularExpressions;

namespace NorreRo.FLV.ViewModels
{
	public class DeviceTypeViewModelValidator : MiraCalBaseValidator<DeviceTypeViewModel>
	{
		public DeviceTypeViewModelValidator()
		{
			// The focus check applies only while editing is enabled, so a read-only model passes
			// even when IsFocusValid is false.
			this.RuleFor((DeviceTypeViewModel x) => x.IsFocusValid).Equal(true)
				.When((DeviceTypeViewModel x) => x.IsEditingEnabled)
				.WithMessage("AllFieldsRequireVerification");
			this.RuleFor((DeviceTypeViewModel x) => x.DeviceType).NotEmpty()
				.WithMessage("DeviceTypeRequired");
			this.RuleFor((DeviceTypeViewModel x) => x.PerformPeriodicRevision).NotEmpty()
				.When((DeviceTypeViewModel x) => x.IsPerformPeriodicVisible)
				.WithMessage("PerformPeriodicRequired");
			this.RuleFor((DeviceTypeViewModel x) => x.NationalOrEuropeanSelection).NotEmpty()
				.WithMessage("NationalOrEuropeanRequired");
			this.RuleFor((DeviceTypeViewModel x) => x.CEMarkYear).NotEmpty()
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("CEMarkYearRequired");
			this.RuleFor((DeviceTypeViewModel x) => x.NotifiedBodyCE).NotEmpty()
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("NotifiedBodyCERequired");
			this.RuleFor((DeviceTypeViewModel x) => x.TypeApproval).NotEmpty()
				.WithMessage("TypeApprovalRequired");
			this.RuleFor((DeviceTypeViewModel x) => x.RevisionOfTypeApproval).NotEmpty()
				.WithMessage("RevisionOfTypeApprovalRequired");
			// A blank value passes this rule, so an empty revision is reported once, by the rule
			// above; "3.1" passes and "3a" fails.
			this.RuleFor((DeviceTypeViewModel x) => x.RevisionOfTypeApproval)
				.Must((string x) => string.IsNullOrWhiteSpace(x) || x.All((char c) => !char.IsLetter(c)))
				.WithMessage("RevisionOfTypeApprovalNoLetters");
			// Each WithMessage belongs to the validator just before it, so an empty checksum and
			// one longer than 80 characters give different messages.
			this.RuleFor((DeviceTypeViewModel x) => x.SoftwareChecksum).NotEmpty()
				.WithMessage("RuleReqChecksumOfSoftwareOfInstrument")
				.Length(0, 80)
				.WithMessage("RuleLengthChecksumOfSoftwareOfInstrument");
			this.RuleFor((DeviceTypeViewModel x) => x.SoftwareVersion).NotEmpty()
				.WithMessage("RuleReqVersionOfSoftwareOfInstrument")
				.Length(0, 50)
				.WithMessage("RuleLengthVersionOfSoftwareOfInstrument");
			// These Must checks also fail on a blank value, so a blank CE year can add these
			// messages to the required one; "2x" fails here, "7" fails only the two-digit check,
			// and "23" passes both.
			this.RuleFor((DeviceTypeViewModel x) => x.CEMarkYear)
				.Must((string x) => !string.IsNullOrWhiteSpace(x) && Regex.IsMatch(x, "^\\d+$"))
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("CEMarkYearNumeric");
			this.RuleFor((DeviceTypeViewModel x) => x.CEMarkYear)
				.Must((string x) => !string.IsNullOrWhiteSpace(x) && x.Length == 2)
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("CEMarkYearTwoDigits");
			// As with the year, "0123" passes both checks, while "123" fails only the four-digit
			// check.
			this.RuleFor((DeviceTypeViewModel x) => x.NotifiedBodyCE)
				.Must((string x) => !string.IsNullOrWhiteSpace(x) && Regex.IsMatch(x, "^\\d+$"))
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("NotifiedBodyNumeric");
			this.RuleFor((DeviceTypeViewModel x) => x.NotifiedBodyCE)
				.Must((string x) => !string.IsNullOrWhiteSpace(x) && x.Length == 4)
				.When((DeviceTypeViewModel x) => x.IsEuropeanCEVisible)
				.WithMessage("NotifiedBodyFourDigits");
			// WithState attaches MessageType.ExtendedValidation to this failure's state, setting
			// it apart from the other failures.
			this.RuleFor((DeviceTypeViewModel x) => x.DepartmentNumber).NotEmpty()
				.When((DeviceTypeViewModel x) => x.IsInitialInspection)
				.WithState((DeviceTypeViewModel _) => MessageType.ExtendedValidation)
				.WithMessage("AddressNotInDepartment");
			// A null model passes, and so does any value up to 100 characters.
			this.RuleFor((DeviceTypeViewModel x) => x.ModelOfIndicator)
				.Must((string x) => x == null || x.Length <= 100)
				.When((DeviceTypeViewModel x) => x.IsEditingEnabled)
				.WithMessage("ModelOfIndicatorReqMaxLen");
			this.RuleFor((DeviceTypeViewModel x) => x.SerialNumberOfIndicator)
				.Must((string x) => x == null || x.Length <= 100)
				.When((DeviceTypeViewModel x) => x.IsEditingEnabled)
				.WithMessage("SerialNumberOfIndicatorReqMaxLen");
		}
	}
}
