namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
	using System;
	using FluentValidation;
	using ISFS.WPF.Core.DataModels;
	using NorreRo.Core;
	using NorreRo.Core.Common;
	using NorreRo.Core.Processes;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PPM.Models.Contracts;
	using PRIRONOR.Certificates.PPM.Models.Factories;
	using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
	using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
	using PRIRONOR.TypeMapping;

	/// <summary>
	///     View model for a 5000TOCe sensor under test system part.
	/// </summary>
	public class SystemPartInfoSensorUnderTest5000TOCeVM : SystemPartInfoBaseVM
	{
		#region Fields

		private string _partNumber;
		private string _serialNumber;
		private string _tag;
		private DateTime? _lastCalibrated;
		private DateTime? _calibrationDue;
		private string _softwareVersion;

		#endregion

		#region Constructors/Destructors

		/// <summary>
		///     Initializes a new instance of the
		///     <see cref="SystemPartInfoSensorUnderTest5000TOCeVM" /> class.
		/// </summary>
		/// <param name="certificate">
		///     The certificate.
		/// </param>
		/// <param name="proxy">
		///     The proxy.
		/// </param>
		/// <param name="navigation">
		///     The navigation.
		/// </param>
		/// <param name="language">
		///     The language.
		/// </param>
		/// <param name="screenName">
		///     Name of the screen.
		/// </param>
		/// <param name="dateTimeFormatProvider">
		///     The date time format
		///     provider.
		/// </param>
		/// <param name="mapper">
		///     When implemented in inheriting classes, maps one type
		///     to another
		/// </param>
		/// <param name="certificateDataFactory">
		///     The certificate data factory.
		/// </param>
		/// <param name="parentVm">
		///     A reference to the properties parent.
		/// </param>
		public SystemPartInfoSensorUnderTest5000TOCeVM(
			IPPMCertificate certificate,
			IProxy proxy,
			ICertificateNavigation navigation,
			ILanguageInstance language,
			string screenName,
			IDateTimeFormatProvider dateTimeFormatProvider,
			ITypeMapper mapper,
			ICertificateDataFactory certificateDataFactory,
			BaseVM<IPPMCertificate> parentVm
		)
			: base(
					certificate,
					proxy,
					navigation,
					language,
					screenName,
					dateTimeFormatProvider,
					mapper,
					certificateDataFactory,
					parentVm
				)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		///     Saves the data from this view model to its associated certificate
		///     instance.
		/// </summary>
		/// <param name="sender">
		///     The sender.
		/// </param>
		/// <param name="args">
		///     The <see cref="NorreRo.Core.ViewModels.SavedEventArgs`1" /> instance
		///     containing the event data.
		/// </param>
		protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
		{
			// The parent screen type decides which certificate collection receives this part. A
			// parent that is neither type makes this handler add nothing, and it raises no error.
			if (ParentVM is SystemDefinitionInformationVM)
			{
				// Each save builds a new model from the factory and lets the mapper fill it from
				// this view model. The certificate then holds its own object rather than a
				// reference to the screen.
				this.CurrentCertificate.SystemDefinition.Information.Add(
					this._mapper
					    .Map<SystemPartInfoSensorUnderTest5000TOCeVM, SystemPartInfoSensorUnderTest5000TOCe>(
						    this,
						    this._certificateDataFactory
						        .CreateSystemPartInfoSensorUnderTest5000ToCe()
					    )
				);
			}
			else if (ParentVM is SystemDefinitionInstrumentTypeVM)
			{
				// This is the same mapping as the information branch, but the result goes into the
				// instrument type collection. The two branches must stay in step if the model type
				// or the factory call changes.
				this.CurrentCertificate.SystemDefinition.InstrumentType.Add(
					this._mapper
					    .Map<SystemPartInfoSensorUnderTest5000TOCeVM, SystemPartInfoSensorUnderTest5000TOCe>(
						    this,
						    this._certificateDataFactory.CreateSystemPartInfoSensorUnderTest5000ToCe()
					    )
				);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		///     Gets or sets the PartNumber value object.
		/// </summary>
		/// <value>
		///     The PartNumber value object.
		/// </value>
		public string PartNumber
		{
			get
			{
				return _partNumber;
			}
			set
			{
				// This equality guard stops a change notification when the value does not change.
				// Without it, bindings and validation would run again on every write of the same
				// text.
				if (_partNumber == value)
				{
					return;
				}
				_partNumber = value;
				RaisePropertyChanged(
					"PartNumber"
				);
			}
		}

		/// <summary>
		///     Gets or sets the SerialNumber value object.
		/// </summary>
		/// <value>
		///     The SerialNumber value object.
		/// </value>
		public string SerialNumber
		{
			get
			{
				return _serialNumber;
			}
			set
			{
				if (_serialNumber == value)
				{
					return;
				}
				_serialNumber = value;
				RaisePropertyChanged(
					"SerialNumber"
				);
			}
		}

		/// <summary>
		///     Gets or sets the Tag value object.
		/// </summary>
		/// <value>
		///     The Tag value object.
		/// </value>
		public string Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				if (_tag == value)
				{
					return;
				}
				_tag = value;
				RaisePropertyChanged(
					"Tag"
				);
			}
		}

		/// <summary>
		///     Gets or sets the LastCalibrated value object.
		/// </summary>
		/// <value>
		///     The LastCalibrated value object.
		/// </value>
		public DateTime? LastCalibrated
		{
			get
			{
				return _lastCalibrated;
			}
			set
			{
				// For nullable dates, == treats two nulls as equal and compares set values
				// directly. Clearing an already empty date therefore raises no notification.
				if (_lastCalibrated == value)
				{
					return;
				}
				// The field has to be set before the notification is raised, because listeners
				// read the property back when they handle the event.
				_lastCalibrated = value;
				RaisePropertyChanged(
					"LastCalibrated"
				);
			}
		}

		/// <summary>
		///     Gets or sets the CalibrationDue value object.
		/// </summary>
		/// <value>
		///     The CalibrationDue value object.
		/// </value>
		public DateTime? CalibrationDue
		{
			get
			{
				return _calibrationDue;
			}
			set
			{
				if (_calibrationDue == value)
				{
					return;
				}
				_calibrationDue = value;
				RaisePropertyChanged(
					"CalibrationDue"
				);
			}
		}

		/// <summary>
		///     Gets or sets the SoftwareVersion value object.
		/// </summary>
		/// <value>
		///     The SoftwareVersion value object.
		/// </value>
		public string SoftwareVersion
		{
			get
			{
				return _softwareVersion;
			}
			set
			{
				if (_softwareVersion == value)
				{
					return;
				}
				_softwareVersion = value;
				// The string passed here must match the property name exactly, or bound views and
				// validation will not see the change.
				RaisePropertyChanged(
					"SoftwareVersion"
				);
			}
		}

		#endregion
	}

	/// <summary>
	///     Validator for the SystemPartInfoSensorUnderTest5000TOCeVM class.
	/// </summary>
	public class SystemPartInfoSensorUnderTest5000TOCeVMValidator : MiraCalBaseValidator<SystemPartInfoSensorUnderTest5000TOCeVM>
	{
		#region Constructors/Destructors

		/// <summary>
		///     Initializes a new instance of the
		///     <see cref="SystemPartInfoSensorUnderTest5000TOCeVMValidator" /> class.
		/// </summary>
		public SystemPartInfoSensorUnderTest5000TOCeVMValidator()
		{
			// Only six fields are checked here, unlike the separate firmware fields of the 450TOC.
			// The software version carries the same required and fifteen-character rules as the
			// other text fields.
			RuleFor(x => x.PartNumber)
				.NotEmpty().WithMessage("RuleReq_PartNumber")
				.Length(0, 15).WithMessage("RuleMaxLen_PartNumber");
			RuleFor(x => x.SerialNumber)
				.NotEmpty().WithMessage("RuleReq_SerialNumber")
				.Length(0, 15).WithMessage("RuleMaxLen_SerialNumber");
			RuleFor(x => x.Tag)
				.NotEmpty().WithMessage("RuleReq_Tag")
				.Length(0, 15).WithMessage("RuleMaxLen_Tag");
			// A null date or the default DateTime value fails this required rule. No rule compares
			// the last calibration date with the due date.
			RuleFor(x => x.LastCalibrated).NotEmpty()
				.WithMessage("RuleReq_LastCalibrated");
			RuleFor(x => x.CalibrationDue).NotEmpty()
				.WithMessage("RuleReq_CalibrationDue");
			RuleFor(x => x.SoftwareVersion)
				.NotEmpty().WithMessage("RuleReq_SoftwareVersion")
				.Length(0, 15).WithMessage("RuleMaxLen_SoftwareVersion");
		}
		#endregion
	}
}
