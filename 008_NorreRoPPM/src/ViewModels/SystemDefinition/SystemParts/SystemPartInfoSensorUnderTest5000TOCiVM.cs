namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
	using System;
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
	///     View model for a 5000TOCi sensor under test system part.
	/// </summary>
	public class SystemPartInfoSensorUnderTest5000TOCiVM : SystemPartInfoBaseVM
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
		///     <see cref="SystemPartInfoSensorUnderTest5000TOCiVM" /> class.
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
		public SystemPartInfoSensorUnderTest5000TOCiVM(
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
			// The parent type picks the target collection, the same as for the 5000TOCe. Any other
			// parent leaves the certificate unchanged on save.
			if (ParentVM is SystemDefinitionInformationVM)
			{
				// The factory supplies a fresh 5000TOCi model, and the mapper copies this view
				// model's values into it before it is appended.
				this.CurrentCertificate.SystemDefinition.Information.Add(
					this._mapper
					    .Map<SystemPartInfoSensorUnderTest5000TOCiVM, SystemPartInfoSensorUnderTest5000TOCi>(
						    this,
						    this._certificateDataFactory
						        .CreateSystemPartInfoSensorUnderTest5000ToCi()
					    )
				);
			}
			else if (ParentVM is SystemDefinitionInstrumentTypeVM)
			{
				// This branch differs from the information branch only in the target collection.
				// Both must use the same model type and factory method.
				this.CurrentCertificate.SystemDefinition.InstrumentType.Add(
					this._mapper
					    .Map<SystemPartInfoSensorUnderTest5000TOCiVM, SystemPartInfoSensorUnderTest5000TOCi>(
						    this,
						    this._certificateDataFactory.CreateSystemPartInfoSensorUnderTest5000ToCi()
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
				// The guard skips the assignment and the notification when the value is unchanged,
				// so redundant writes from bindings cause no re-validation.
				if (_partNumber == value)
				{
					return;
				}
				_partNumber = value;
				// This name has to match the property name, since bindings and validation look
				// changes up by that string.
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
				// Nullable comparison treats null as equal to null, so repeatedly clearing the
				// date stays silent.
				if (_lastCalibrated == value)
				{
					return;
				}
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
				// Unlike the 450TOC, this part keeps a single software version rather than several
				// firmware versions.
				if (_softwareVersion == value)
				{
					return;
				}
				_softwareVersion = value;
				RaisePropertyChanged(
					"SoftwareVersion"
				);
			}
		}

		#endregion
	}
}
