/*
 * Translates electrical component data between a nested DTO and flat component/attribute/value
 * rows for storage. Decompose turns an ElectricalComponentsDto into twenty rows across five
 * sections (IPC, RTC, TERMINAL, MOTOR, LOADCELL). Compose regroups such rows by section and
 * attribute name and builds an ElectricalComponentsModel, not a DTO. The name constants are the
 * keys both directions share, so renaming one breaks reading of rows written under the old name.
 * The boolean RTC flags are stored as "Y"/"N" text and read back through PropToBool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
    public class ElectricComponentsComposer : IElectricComponentsComposer
    {
        /// <summary>
        /// Section names are written to CompName. Compose looks up all five directly, so a stored
        /// set that lacks any one of them cannot be read back.
        /// </summary>
        private const string IpcSectionName = "IPC";
        private const string RtcSectionName = "RTC";
        private const string TerminalSectionName = "TERMINAL";
        private const string MotorSectionName = "MOTOR";
        private const string LoadcellSectionName = "LOADCELL";

        /// <summary>
        /// Attribute names are written to AttribName. Not every section uses every name: LOADCELL
        /// stores Type but no SerialNo, and RTC and TERMINAL store Version where the others store
        /// Model.
        /// </summary>
        private const string ManufacturerPropName = "Manufacturer";
        private const string ModelPropName = "Model";
        private const string SerialNoPropName = "SerialNo";

        private const string OsPropName = "OS";
        private const string VersionPropName = "Version";
        private const string TypePropName = "Type";

        private const string OsRevisionPropName = "OSRevision";
        private const string AsvPropName = "AppSoftVersion";
        private const string IoExtensionPropName = "IOExtension";
        private const string FimModulePropName = "FIMModule";
        /// <summary>
        /// Builds one row per attribute and returns them as an array: 6 for IPC, 5 for RTC and 3
        /// each for TERMINAL, MOTOR and LOADCELL. Only dto itself is checked for null. A null Ipc,
        /// Rtc, Terminal, Motor or Loadcell member fails with a NullReferenceException when its row
        /// is built. String values are copied as they are, null included.
        /// </summary>
        public IEnumerable<ElectricComps> Decompose(ElectricalComponentsDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }
            
            return new[]
            {
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = ManufacturerPropName,
                    Value      = dto.Ipc.Manufacturer
                },
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = ModelPropName,
                    Value      = dto.Ipc.Model
                },
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = SerialNoPropName,
                    Value      = dto.Ipc.SerialNumber
                },
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = OsPropName,
                    Value      = dto.Ipc.OperatingSystem
                },
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = OsRevisionPropName,
                    Value      = dto.Ipc.OsRevision
                },
                new ElectricComps 
                {
                    CompName   = IpcSectionName,
                    AttribName = AsvPropName,
                    Value      = dto.Ipc.AppSoftwareVersion
                },
                // RTC
                new ElectricComps 
                {
                    CompName   = RtcSectionName,
                    AttribName = ManufacturerPropName,
                    Value      = dto.Rtc.Manufacturer
                },
                new ElectricComps 
                {
                    CompName   = RtcSectionName,
                    AttribName = VersionPropName,
                    Value      = dto.Rtc.Version
                },
                new ElectricComps 
                {
                    CompName   = RtcSectionName,
                    AttribName = SerialNoPropName,
                    Value      = dto.Rtc.SerialNumber
                },
                new ElectricComps 
                {
                    CompName   = RtcSectionName,
                    AttribName = IoExtensionPropName,
                    Value      = BoolToProp(dto.Rtc.IoExtension)
                },
                new ElectricComps 
                {
                    CompName   = RtcSectionName,
                    AttribName = FimModulePropName,
                    Value      = BoolToProp(dto.Rtc.FimModule)
                },
                // Terminal
                new ElectricComps 
                {
                    CompName   = TerminalSectionName,
                    AttribName = ManufacturerPropName,
                    Value      = dto.Terminal.Manufacturer
                },
                new ElectricComps 
                {
                    CompName   = TerminalSectionName,
                    AttribName = VersionPropName,
                    Value      = dto.Terminal.Version
                },
                new ElectricComps 
                {
                    CompName   = TerminalSectionName,
                    AttribName = SerialNoPropName,
                    Value      = dto.Terminal.SerialNumber
                },
                // Motor
                new ElectricComps 
                {
                    CompName   = MotorSectionName,
                    AttribName = ManufacturerPropName,
                    Value      = dto.Motor.Manufacturer
                },
                new ElectricComps 
                {
                    CompName   = MotorSectionName,
                    AttribName = ModelPropName,
                    Value      = dto.Motor.Model
                },
                new ElectricComps 
                {
                    CompName   = MotorSectionName,
                    AttribName = SerialNoPropName,
                    Value      = dto.Motor.SerialNumber
                },
                // LoadCell
                new ElectricComps 
                {
                    CompName   = LoadcellSectionName,
                    AttribName = ManufacturerPropName,
                    Value      = dto.Loadcell.Manufacturer
                },
                new ElectricComps 
                {
                    CompName   = LoadcellSectionName,
                    AttribName = ModelPropName,
                    Value      = dto.Loadcell.Model
                },
                new ElectricComps 
                {
                    CompName   = LoadcellSectionName,
                    AttribName = TypePropName,
                    Value      = dto.Loadcell.Type
                },
            };
        }
        
        /// <summary>
        /// Rows are grouped by CompName and then keyed by AttribName. If the same attribute appears
        /// twice in one section, ToDictionary throws an ArgumentException. An empty sequence yields
        /// null rather than a model.
        /// </summary>
        public ElectricalComponentsModel Compose(IEnumerable<ElectricComps> attributes)
        {
            var wrapperDict = attributes.GroupBy(x => x.CompName)
                .ToDictionary(x => x.Key, 
                    x => x.ToDictionary(
                        y => y.AttribName, 
                        y => y.Value));
            
            // Only the fully empty case is tolerated. If some rows exist but a section or an
            // attribute is absent, the indexers below throw KeyNotFoundException. For example,
            // rows for IPC alone give a Count of 1, and the RTC lookup then fails.
            if (wrapperDict.Count == 0)
            {
                return null;
            }
            
            var ipc = wrapperDict[IpcSectionName];
            var rtc = wrapperDict[RtcSectionName];
            var term = wrapperDict[TerminalSectionName];
            var motor = wrapperDict[MotorSectionName];
            var cell = wrapperDict[LoadcellSectionName];

            // Arguments are positional. The section order here (IPC, load cell, motor, RTC,
            // terminal) and each attribute's place inside a section must follow the constructors'
            // parameter lists, not the order in which Decompose writes the rows.
            return new ElectricalComponentsModel(
                                    new IpcElectricalComponents(
                                        ipc[ManufacturerPropName], 
                                        ipc[ModelPropName], 
                                        ipc[SerialNoPropName], 
                                        ipc[OsPropName],
                                        ipc[OsRevisionPropName], 
                                        ipc[AsvPropName]),

                                    new LoadcellElectricalComponents(
                                        cell[ManufacturerPropName], 
                                        cell[ModelPropName],
                                        cell[TypePropName]),

                                    new MotorElectricalComponents(
                                        motor[ManufacturerPropName], 
                                        motor[ModelPropName],
                                        motor[SerialNoPropName]),

                                    new RtcElectricalComponents(
                                        rtc[ManufacturerPropName], 
                                        rtc[VersionPropName], 
                                        rtc[SerialNoPropName],
                                        PropToBool(rtc[IoExtensionPropName]),
                                        PropToBool(rtc[FimModulePropName])),


                                    new TerminalElectricalComponents(
                                        term[ManufacturerPropName], 
                                        term[VersionPropName],
                                        term[SerialNoPropName])
            );
        }
        
        /// <summary>
        /// Encodes a flag as "Y" for true and "N" for false, the two values PropToBool reads back.
        /// </summary>
        private static string BoolToProp(bool boolValue) => boolValue ? "Y" : "N"; 
        
        /// <summary>
        /// Any value other than "Y" after trimming and upper-casing reads as false: " y " gives
        /// true, while "N", "" or "yes" give false. A null value throws instead of defaulting to
        /// false.
        /// </summary>
        private static bool PropToBool(string strValue)
        {
            if (strValue == null) throw new ArgumentNullException(nameof(strValue));
            return strValue.Trim().ToUpper() == "Y";
        }
    }
}
