/*
 * Builds the view models for certificate screens and for the parts, groups and reading entries
 * shown inside them. Every product is built from the same injected services held in readonly
 * fields, plus the parent view model's screen name and the parent itself. CreateScreen picks a
 * top-level screen by its name, and several screens receive this factory so they can call back for
 * their children. The CreateSystemPart overloads that take a setting name look up a definition in
 * PCCSettings by part name for the device model. When none matches, they build a definition from
 * the part's runtime type, then switch on the part type to construct the view model and copy the
 * definition onto it with the type mapper.
 */
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using NorreRo.PCC.ViewModels.Conductivity.UniCond;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.MeasurementUnits;
using NorreRo.PCC.ViewModels.MeasurementUnits.Parts;
using NorreRo.PCC.ViewModels.Reference;
using NorreRo.PCC.ViewModels.SystemDefinition;
using NorreRo.PCC.ViewModels.SystemDefinition.SystemParts;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.Factories
{
	/// <summary>
	/// Serves both as the screen factory and as the child factory that screens use for their parts.
	/// All fields are assigned once in the constructor, so one instance can be called repeatedly.
	/// </summary>
	public class ScreenFactory : IScreenFactory, IScreenChildFactory
	{
		private readonly ICalibrationDisplayModelFactory _calibrationDisplayModelFactory;
		/// <summary>
		/// The same certificate instance goes into every view model this factory creates, so they
		/// all work on one shared certificate.
		/// </summary>
		private readonly IPCCCertificate _certificate;
		private readonly ICertificateCounterAccess _certificateCounterAccess;
		private readonly ICertificateDataFactory _certificateDataFactory;
		private readonly IConductivityDisplayModelFactory _conductivityDisplayModelFactory;
		private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
		private readonly IDsmUtilitiesWrapper _dsmUtilities;

		private readonly ILanguageInstance _language;
		private readonly ITypeMapper _mapper;
		private readonly ICertificateNavigation _navigation;
		private readonly IProxy _proxy;

		/// <summary>
		/// Stores the dependencies without null checks, so a null service only fails later, when a
		/// created view model uses it.
		/// </summary>
		public ScreenFactory(
			IPCCCertificate certificate,
			IProxy proxy,
			ICertificateNavigation navigation,
			ILanguageInstance language,
			IDateTimeFormatProvider dateTimeFormatProvider,
			ICertificateCounterAccess certificateCounterAccess,
			IDsmUtilitiesWrapper dsmUtilities,
			ICertificateDataFactory certificateDataFactory,
			ITypeMapper mapper,
			ICalibrationDisplayModelFactory calibrationDisplayModelFactory,
			IConductivityDisplayModelFactory conductivityDisplayModelFactory)
		{
			_certificate = certificate;
			_proxy = proxy;
			_navigation = navigation;
			_language = language;
			_dateTimeFormatProvider = dateTimeFormatProvider;
			_certificateCounterAccess = certificateCounterAccess;
			_dsmUtilities = dsmUtilities;
			_certificateDataFactory = certificateDataFactory;
			_mapper = mapper;
			_calibrationDisplayModelFactory = calibrationDisplayModelFactory;
			_conductivityDisplayModelFactory = conductivityDisplayModelFactory;
		}

		/// <summary>
		/// Resolves a reading part through the reading settings for the parent's device model. This
		/// overload has no null check on parentVm, so a null parent fails on the settings lookup
		/// before the inner overload's ArgumentNullException is reached.
		/// </summary>
		public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, ReadingPartBase systemPart,
			SettingName settingName)
		{
			if (systemPart == null)
				throw new ArgumentNullException(nameof(systemPart));

			// Availability definition
			var systemPartDefinitionList = PCCSettings.GetReadings(settingName, SettingType.General,  parentVm.CurrentCertificate.Device.Model);
			// The match is by name and ignores case. With duplicate names the first definition
			// wins. A null settings list makes this null through the null-conditional operator, so
			// the fallback below is used.
			var systemPartDefinition = systemPartDefinitionList?.FirstOrDefault(
				opt => string.Equals(opt.Name, systemPart.Name, StringComparison.InvariantCultureIgnoreCase));

			// The fallback keeps only the name and derives the type from the runtime class. For
			// example, a MeasurementReadingPartReading named X with no setting gets
			// PART_MEASUREUNIT_READING and becomes a MeasurementPartReadingVM. Any other class
			// gets BASE, which the inner switch does not handle, so the result is null.
			return CreateSystemPart(parentVm, systemPartDefinition ?? new ReadingPart
			{
				Name = systemPart.Name,
				PartType = GetPartType(systemPart)
			});
		}

		/// <summary>
		/// Works like the reading overload, but looks in the part settings (GetParts) and builds a
		/// Part fallback. As there, a null parentVm fails during the lookup.
		/// </summary>
		public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, SystemPartInfoBase systemPart,
			SettingName settingName)
		{
			if (systemPart == null)
				throw new ArgumentNullException(nameof(systemPart));

			// Availability definition
			var systemPartDefinitionList = PCCSettings.GetParts(settingName, SettingType.General,
				parentVm.CurrentCertificate.Device.Model);
			var systemPartDefinition = systemPartDefinitionList?.FirstOrDefault(
				opt => string.Equals(opt.Name, systemPart.Name, StringComparison.InvariantCultureIgnoreCase));

			// Example: a SystemPartLot with no matching setting becomes a Part with PART_LOT,
			// which the inner overload turns into a SystemPartLotVM. An unrecognised class gets
			// BASE and so yields a plain SystemPartInfoBaseVM, not null.
			return CreateSystemPart(parentVm, systemPartDefinition ?? new Part
			{
				Name = systemPart.Name,
				PartType = GetPartType(systemPart)
			});
		}

		/// <summary>
		/// Handles only the two measurement-unit part types. Every other ReadingPartType, including
		/// BASE, leaves the result null, and null is returned without mapping.
		/// </summary>
		public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, ReadingPart systemPart)
		{
			if (parentVm == null)
				throw new ArgumentNullException(nameof(parentVm));
			if (systemPart == null)
				throw new ArgumentNullException(nameof(systemPart));

			SystemPartInfoBaseVM result = null;
			switch (systemPart.PartType)
			{
				case ReadingPartType.PART_MEASUREUNIT_MODEL:
					result = new MeasurementPartModelVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case ReadingPartType.PART_MEASUREUNIT_READING:
					result = new MeasurementPartReadingVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
			}
			// The mapper copies the definition's values onto the view model after construction. A
			// null result would be passed to Map, so mapping is skipped when no case matched.
			if (result != null)
				_mapper.Map(systemPart, result);

			return result;
		}

		/// <summary>
		/// Each case creates the view model that matches the part type, all sharing the factory's
		/// services and the parent. A type with no case returns null straight from the default
		/// branch, so callers must expect null.
		/// </summary>
		public SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPCCCertificate> parentVm, Part systemPart)
		{
			if (parentVm == null)
				throw new ArgumentNullException(nameof(parentVm));
			if (systemPart == null)
				throw new ArgumentNullException(nameof(systemPart));

			SystemPartInfoBaseVM result = null;
			switch (systemPart.PartType)
			{
				case PartType.BASE:
					result = new SystemPartInfoBaseVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_DATE2:
					result = new SystemPartDate2VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_LOT:
					result = new SystemPartLotVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN:
					result = new SystemPartManVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_SERIAL:
					result = new SystemPartManSerialVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_DATE:
					result = new SystemPartManDateVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_DATE2:
					result = new SystemPartManDate2VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_TAG:
					result = new SystemPartManTagVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				// This type, SystemPartManUnitDate and SystemPartSensor take the part name as an
				// extra first constructor argument. The other cases only receive a name through
				// the mapping below.
				case PartType.PART_MAN_TAG_UNIT_DATE:
					result = new SystemPartManTagUnitDateVM(systemPart.Name, _certificate, _proxy, _navigation, _language,
						parentVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_UNIT_DATE:
					result = new SystemPartManUnitDateVM(systemPart.Name, _certificate, _proxy, _navigation, _language,
						parentVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_REV_TAG:
					result = new SystemPartRevTagVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_SENSOR:
					result = new SystemPartSensorVM(systemPart.Name, _certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_SOFT_TAG:
					result = new SystemPartSoftTagVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_SOFT_TAG_DATE2:
					result = new SystemPartSoftTagDate2VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_TAG_DATE2:
					result = new SystemPartTagDate2VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_TAG_VER_DATE2:
					result = new SystemPartTagVerDate2VM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_CAT_LOT_DATE:
					result = new SystemPartCatLotDateVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_PART_SERIAL:
					result = new SystemPartPartSerialVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_SERIAL_SOFT_TAG_DATE2:
					result = new SystemPartSerialSoftTagDate2VM(_certificate, _proxy, _navigation, _language,parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				case PartType.PART_MAN_PART_DATE:
					result = new SystemPartManPartDateVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
					break;
				// Returning here skips the mapping step, which is only valid on a constructed view
				// model.
				default:
					return null;
			}
			if (result != null)
				_mapper.Map(systemPart, result);

			return result;
		}

		/// <summary>
		/// Picks the row-based group when at least one part has RowVisualization set, and the plain
		/// group otherwise. For example, parts with flags false and true give a
		/// GroupedRowSystemPartInfoBaseVM, while an empty or null sequence gives a
		/// GroupedSystemPartInfoBaseVM. A lazily built sequence is enumerated once by Any and again
		/// by ToList below.
		/// </summary>
		public GroupedSystemPartInfoBaseVM CreateSystemPartGroup(BaseVM<IPCCCertificate> parentVm, string groupName,
			IEnumerable<SystemPartInfoBaseVM> systemParts)
		{
			GroupedSystemPartInfoBaseVM result;
			if (systemParts == null || !systemParts.Any(sp => sp.RowVisualization))
			{
				result = new GroupedSystemPartInfoBaseVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
					_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
				result.Section = groupName;
			}
			else
			{
				result = new GroupedRowSystemPartInfoBaseVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
					_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
				result.Section = groupName;
			}
			// A null sequence becomes an empty list, so the group is returned with no parts
			// instead of failing in AddRange. The parts are added in their given order after the
			// section name is set.
			result.SystemParts.AddRange(systemParts?.ToList() ?? Enumerable.Empty<SystemPartInfoBaseVM>().ToList());

			return result;
		}

		/// <summary>
		/// Applies the same RowVisualization rule as CreateSystemPartGroup, but the row-based
		/// variant here is the measurement-part group, while the non-row case uses the same plain
		/// group class.
		/// </summary>
		public GroupedSystemPartInfoBaseVM CreateMeasurementPartGroup(BaseVM<IPCCCertificate> parentVm, string groupName,
			IEnumerable<SystemPartInfoBaseVM> systemParts)
		{
			GroupedSystemPartInfoBaseVM result;
			if (systemParts == null || !systemParts.Any(sp => sp.RowVisualization))
			{
				result = new GroupedSystemPartInfoBaseVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
					_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
				result.Section = groupName;
			}
			else
			{
				result = new GroupedRowMeasurementPartInfoBaseVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
					_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
				result.Section = groupName;
			}

			result.SystemParts.AddRange(systemParts?.ToList() ?? Enumerable.Empty<SystemPartInfoBaseVM>().ToList());

			return result;
		}

		/// <summary>
		/// Builds an empty relay group with only the section name set. Unlike the part groups, it
		/// takes no mapper or data factory, and the caller adds the entries.
		/// </summary>
		public RelayReadingGroupVM CreateRelayReadingGroup(BaseVM<IPCCCertificate> parentVm, string groupName)
		{
			var result = new RelayReadingGroupVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
				_dateTimeFormatProvider, parentVm);
			result.Section = groupName;

			return result;
		}
		/// <summary>
		/// Builds an empty channel group the same way as the relay group. Only Section is set.
		/// </summary>
		public ChannelReadingGroupVM CreateChannelReadingGroup(BaseVM<IPCCCertificate> parentVm, string groupName)
		{
			var result = new ChannelReadingGroupVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
				_dateTimeFormatProvider, parentVm);
			result.Section = groupName;

			return result;
		}

		/// <summary>
		/// Returns a fresh entry with no mapping applied, so any data must be set by the caller or
		/// by the entry itself.
		/// </summary>
		public ChannelReadingEntryVM CreateChannelReading(BaseVM<IPCCCertificate> parentVm)
		{
			var result = new ChannelReadingEntryVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
				_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
			return result;
		}

		/// <summary>
		/// Like CreateChannelReading, this creates a new relay entry each call with no data copied
		/// into it.
		/// </summary>
		public RelayReadingEntryVM CreateRelayReading(BaseVM<IPCCCertificate> parentVm)
		{
			var result = new RelayReadingEntryVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
				_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
			return result;
		}

		/// <summary>
		/// Creates a new point-channel entry with the same services as the reading entries and no
		/// mapping.
		/// </summary>
		public PointChannelEntryVM CreatePointChannel(BaseVM<IPCCCertificate> parentVm)
		{
			var result = new PointChannelEntryVM(_certificate, _proxy, _navigation, _language, parentVm.ScreenName,
				_dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);
			return result;
		}

		/// <summary>
		/// Matches the screen name without regard to case, so "Calibration" and "CALIBRATION" both
		/// select CalibrationVM. The name is passed on to the screen unchanged as given. A null
		/// Name throws NullReferenceException from ToUpperInvariant, and any name not listed throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public MiraCalBaseViewModel CreateScreen(Screen screenInfo)
		{
			if (screenInfo == null)
				throw new ArgumentNullException(nameof(screenInfo));

			switch (screenInfo.Name.ToUpperInvariant())
			{
				case "CUSTOMER":
					// Customer, system definition, measurement units, conductivity, reference and
					// confirmation screens get this factory so they can create their child parts
					// and groups through it.
					return new CustomerVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, this, _certificateCounterAccess, _dsmUtilities);
				case "SYSTEMDEFINITION":
					return new SystemDefinitionVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
				case "MEASUREMENTUNITS":
					return new MeasurementUnitsVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
				case "CALIBRATION":
					// Calibration and conductivity also get the screen's options converted to an
					// enum, together with their own display model factory.
					return new CalibrationVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _calibrationDisplayModelFactory, screenInfo.GetOptionsAsEnum());
				case "CONDUCTIVITY":
					return new ConductivityVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, _conductivityDisplayModelFactory, _certificateDataFactory,this, 
						screenInfo.GetOptionsAsEnum());
				case "DECISION":
					// The decision screen gets only the shared base services: no mapper, data
					// factory or child factory.
					return new DecisionVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider);
				case "REFERENCE":
					return new ReferenceVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
				case "CONFIRMATION":
					return new ConfirmationVM(_certificate, _proxy, _navigation, _language, screenInfo.Name,
						_dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
				default:
					throw new ArgumentOutOfRangeException("screenInfo.Name");
			}
		}

		/// <summary>
		/// Compares exact runtime types, so a subclass of either measurement reading class falls
		/// through to BASE. A null part also gives BASE, which CreateSystemPart(ReadingPart) turns
		/// into a null result.
		/// </summary>
		private static ReadingPartType GetPartType(ReadingPartBase systemPartBase)
		{
			if (systemPartBase == null)
				return ReadingPartType.BASE;

			if (systemPartBase.GetType() == typeof(MeasurementReadingPartModel))
				return ReadingPartType.PART_MEASUREUNIT_MODEL;
			if (systemPartBase.GetType() == typeof(MeasurementReadingPartReading))
				return ReadingPartType.PART_MEASUREUNIT_READING;
			return ReadingPartType.BASE;
		}

		/// <summary>
		/// Each check requires an exact type match, so the order of the checks does not change the
		/// result, and subclasses of these classes map to BASE. Null and unknown classes also give
		/// BASE, which CreateSystemPart(Part) builds as a plain SystemPartInfoBaseVM. A new part
		/// class needs a line here and a case in that switch, or it silently appears as a base
		/// part.
		/// </summary>
		private static PartType GetPartType(SystemPartInfoBase systemPartBase)
		{
			if (systemPartBase == null)
				return PartType.BASE;

			if (systemPartBase.GetType() == typeof(SystemPartInfoBase))
				return PartType.BASE;
			if (systemPartBase.GetType() == typeof(SystemPartDate2))
				return PartType.PART_DATE2;
			if (systemPartBase.GetType() == typeof(SystemPartLot))
				return PartType.PART_LOT;
			if (systemPartBase.GetType() == typeof(SystemPartMan))
				return PartType.PART_MAN;
			if (systemPartBase.GetType() == typeof(SystemPartManSerial))
				return PartType.PART_MAN_SERIAL;
			if (systemPartBase.GetType() == typeof(SystemPartManDate))
				return PartType.PART_MAN_DATE;
			if (systemPartBase.GetType() == typeof(SystemPartManDate2))
				return PartType.PART_MAN_DATE2;
			if (systemPartBase.GetType() == typeof(SystemPartManTag))
				return PartType.PART_MAN_TAG;
			if (systemPartBase.GetType() == typeof(SystemPartManTagUnitDate))
				return PartType.PART_MAN_TAG_UNIT_DATE;
			if (systemPartBase.GetType() == typeof(SystemPartManUnitDate))
				return PartType.PART_MAN_UNIT_DATE;
			if (systemPartBase.GetType() == typeof(SystemPartRevTag))
				return PartType.PART_REV_TAG;
			if (systemPartBase.GetType() == typeof(SystemPartSensor))
				return PartType.PART_SENSOR;
			if (systemPartBase.GetType() == typeof(SystemPartSoftTag))
				return PartType.PART_SOFT_TAG;
			if (systemPartBase.GetType() == typeof(SystemPartSoftTagDate2))
				return PartType.PART_SOFT_TAG_DATE2;
			if (systemPartBase.GetType() == typeof(SystemPartTagDate2))
				return PartType.PART_TAG_DATE2;
			if (systemPartBase.GetType() == typeof(SystemPartSerialSoftTagDate2))
				return PartType.PART_SERIAL_SOFT_TAG_DATE2;
			if (systemPartBase.GetType() == typeof(SystemPartCatLotDate))
				return PartType.PART_CAT_LOT_DATE;
			if (systemPartBase.GetType() == typeof(SystemPartPartSerial))
				return PartType.PART_PART_SERIAL;
			if (systemPartBase.GetType() == typeof(SystemPartManPartDate))
				return PartType.PART_MAN_PART_DATE;
			if (systemPartBase.GetType() == typeof(SystemPartTagVerDate2))
				return PartType.PART_TAG_VER_DATE2;
			return PartType.BASE;
		}
	}
}
