namespace NorreRo.PPM.ViewModels.SystemDefinition.SystemParts
{
	using System;
	using NorreRo.Core;
	using NorreRo.Core.Common;
	using NorreRo.Core.Processes;
	using NorreRo.Core.ViewModels;
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Utils;
	using PRIRONOR.Certificates.PPM.Models.Contracts;
	using PRIRONOR.Certificates.PPM.Models.Factories;
	using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
	using PRIRONOR.TypeMapping;

	/// <summary>
	///     View model for a 5000TOC sensor under test system part (the same entries as the 5000TOCi's).
	/// </summary>
	public class SystemPartInfoSensorUnderTest5000TOCVM : SystemPartInfoBaseVM
	{
		private string _partNumber;
		private string _serialNumber;
		private string _tag;
		private DateTime? _lastCalibrated;
		private DateTime? _calibrationDue;
		private string _softwareVersion;

		public SystemPartInfoSensorUnderTest5000TOCVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
			ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper,
			ICertificateDataFactory certificateDataFactory, BaseVM<IPPMCertificate> parentVm)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, certificateDataFactory, parentVm)
		{
		}

		/// <summary>
		///     Adds the part to the system definition list of the screen that holds it.
		/// </summary>
		protected override void ParentSaved(object sender, SavedEventArgs<IPPMCertificate> args)
		{
			if (ParentVM is SystemDefinitionInformationVM)
				CurrentCertificate.SystemDefinition.Information.Add(ToModel());
			else if (ParentVM is SystemDefinitionInstrumentTypeVM)
				CurrentCertificate.SystemDefinition.InstrumentType.Add(ToModel());
		}

		private SystemPartInfoSensorUnderTest5000TOC ToModel()
		{
			return _mapper.Map<SystemPartInfoSensorUnderTest5000TOCVM, SystemPartInfoSensorUnderTest5000TOC>(this,
				_certificateDataFactory.CreateSystemPartInfoSensorUnderTest5000Toc());
		}

		public string PartNumber { get { return _partNumber; } set { if (_partNumber == value) return; _partNumber = value; RaisePropertyChanged("PartNumber"); } }
		public string SerialNumber { get { return _serialNumber; } set { if (_serialNumber == value) return; _serialNumber = value; RaisePropertyChanged("SerialNumber"); } }
		public string Tag { get { return _tag; } set { if (_tag == value) return; _tag = value; RaisePropertyChanged("Tag"); } }
		public DateTime? LastCalibrated { get { return _lastCalibrated; } set { if (_lastCalibrated == value) return; _lastCalibrated = value; RaisePropertyChanged("LastCalibrated"); } }
		public DateTime? CalibrationDue { get { return _calibrationDue; } set { if (_calibrationDue == value) return; _calibrationDue = value; RaisePropertyChanged("CalibrationDue"); } }
		public string SoftwareVersion { get { return _softwareVersion; } set { if (_softwareVersion == value) return; _softwareVersion = value; RaisePropertyChanged("SoftwareVersion"); } }
	}
}
