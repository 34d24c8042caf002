/*
 * Holds the editable 6000 TOCi system-definition fields as a child of the customer view model and
 * moves them to and from the certificate. InitializeViewModel fills the fields from the
 * certificate's saved data when the certificate is resumed. Otherwise it copies them from the
 * specification, if that is in use, and then stamps today's date. When the parent raises its saved
 * event, ParentSaved maps the current fields into a new data object and stores it on the
 * certificate. Each setter raises property-changed notifications only when the value actually
 * changes.
 */
using System;
using PRIRONOR.Certificates.Common.IoC;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TypeMapping;
using NorreRo.Core.Processes;

namespace NorreRo.SSTR.ViewModels.Customer
{
	public class SystemDefinition6000TOCiVM : SSTRBaseChildVM<CustomerVM>
	{
		#region Variables
		/// <summary>
		/// Used only in ParentSaved, to build the empty data object that the fields are mapped
		/// into.
		/// </summary>
		readonly ICertificateDataFactory _certificateDataFactory;
		DateTime? _dateOfTest;
		string _tocSensorSerialNo;
		string _comments;
		string _tocSensorPartNo;
		string _tocSensorSoftwareVersion;
		string _tocSensorHardwareVersion;
		string _tocSensorID;
		string _transmitterModel;
		string _transmitterSerialNo;
		string _transmitterPartNo;
		string _transmitterSoftwareVersion;
		string _transmitterHardwareVersion;
		string _localReference;
		#endregion

		public SystemDefinition6000TOCiVM(ISSTRCertificate certificate, IProxy proxy, NorreRo.Core.ICertificateNavigation navigation,
										  ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
										  ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, CustomerVM parentVm)
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
		{
			_certificateDataFactory = certificateDataFactory;

		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			// A resumed certificate keeps its stored values, including the stored DateOfTest,
			// because the date stamp below runs only on the fresh path.
			if (CurrentCertificate.IsResumed)
			{
				_mapper.Map(CurrentCertificate.SystemDefinitionData, this);
			}
			else
			{
				if (CurrentCertificate.Specification.ShouldUse)
				{
					// The "as" cast gives null when the specification holds a different
					// system-definition type, and in that case nothing is copied.
					var currentSpecificationData = CurrentCertificate.Specification.SystemDefinition as SystemDefinition6000TOCi;
					if (currentSpecificationData != null)
					{
						_mapper.Map(currentSpecificationData, this);
						// Comments are cleared after the mapping, so specification comments are
						// never carried into a new certificate.
						Comments = null;
					}
				}
				// This overwrites any date mapped from the specification. SpecifyKind relabels the
				// local time as Unspecified without shifting the clock value.
				DateOfTest = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
			}
		}

		protected override void ParentSaved(object sender, SavedEventArgs args)
		{
			base.ParentSaved(sender, args);

			// A new object is built on every save, so the certificate never shares an instance
			// with an earlier save, and every mapped field reflects the current screen values.
			SystemDefinition6000TOCi systemDefinitionData = _certificateDataFactory.CreateSystemDefinitionFor6000TOCi();
			CurrentCertificate.SystemDefinitionData = _mapper.Map(this, systemDefinitionData);
		}


		public DateTime? DateOfTest
		{
			get { return _dateOfTest; }
			set
			{
				// Assigning the same value does nothing, so no notification fires and no redundant
				// UI refresh happens.
				if (_dateOfTest != value)
				{
					_dateOfTest = value;
					RaisePropertyChanged(() => DateOfTest);
				}
			}
		}

		public string TOCSensorSerialNo
		{
			get { return _tocSensorSerialNo; }
			set
			{
				// For strings, != compares by value, so reassigning equal text raises no
				// notification.
				if (_tocSensorSerialNo != value)
				{
					_tocSensorSerialNo = value;
					RaisePropertyChanged(() => TOCSensorSerialNo);
				}
			}
		}

		public string Comments
		{
			get { return _comments; }
			set
			{
				if (_comments != value)
				{
					_comments = value;
					RaisePropertyChanged(() => Comments);
					// CommentsLength is derived from Comments, so it must be re-announced here or
					// the character counter would show a stale value.
					RaisePropertyChanged(() => CommentsLength);
				}
			}
		}

		public string CommentsLength
		{
			// For Comments "abc" this gives "3/500", and for null or empty comments it gives
			// "0/500". The 500 matches the validator's Comments limit.
			get { return string.Format("{0}/{1}", Comments.IsNotNullOrEmpty() ? Comments.Length : 0, 500); }
		}

		public string TOCSensorPartNo
		{
			get { return _tocSensorPartNo; }
			set
			{
				if (_tocSensorPartNo != value)
				{
					_tocSensorPartNo = value;
					RaisePropertyChanged(() => TOCSensorPartNo);
				}
			}
		}

		public string TOCSensorSoftwareVersion
		{
			get { return _tocSensorSoftwareVersion; }
			set
			{
				if (_tocSensorSoftwareVersion != value)
				{
					_tocSensorSoftwareVersion = value;
					RaisePropertyChanged(() => TOCSensorSoftwareVersion);
				}
			}
		}

		public string TOCSensorHardwareVersion
		{
			get { return _tocSensorHardwareVersion; }
			set
			{
				if (_tocSensorHardwareVersion != value)
				{
					_tocSensorHardwareVersion = value;
					RaisePropertyChanged(() => TOCSensorHardwareVersion);
				}
			}
		}

		public string TOCSensorID
		{
			get { return _tocSensorID; }
			set
			{
				if (_tocSensorID != value)
				{
					_tocSensorID = value;
					RaisePropertyChanged(() => TOCSensorID);
				}
			}
		}

		public string TransmitterModel
		{
			get { return _transmitterModel; }
			set
			{
				if (_transmitterModel != value)
				{
					_transmitterModel = value;
					RaisePropertyChanged(() => TransmitterModel);
				}
			}
		}

		public string TransmitterSerialNo
		{
			get { return _transmitterSerialNo; }
			set
			{
				if (_transmitterSerialNo != value)
				{
					_transmitterSerialNo = value;
					RaisePropertyChanged(() => TransmitterSerialNo);
				}
			}
		}

		public string TransmitterPartNo
		{
			get { return _transmitterPartNo; }
			set
			{
				if (_transmitterPartNo != value)
				{
					_transmitterPartNo = value;
					RaisePropertyChanged(() => TransmitterPartNo);
				}
			}
		}

		public string TransmitterSoftwareVersion
		{
			get { return _transmitterSoftwareVersion; }
			set
			{
				if (_transmitterSoftwareVersion != value)
				{
					_transmitterSoftwareVersion = value;
					RaisePropertyChanged(() => TransmitterSoftwareVersion);
				}
			}
		}

		public string TransmitterHardwareVersion
		{
			get { return _transmitterHardwareVersion; }
			set
			{
				if (_transmitterHardwareVersion != value)
				{
					_transmitterHardwareVersion = value;
					RaisePropertyChanged(() => TransmitterHardwareVersion);
				}
			}
		}

		public string LocalReference
		{
			get { return _localReference; }
			set
			{
				if (_localReference != value)
				{
					_localReference = value;
					RaisePropertyChanged(() => LocalReference);
				}
			}
		}

	}
}
