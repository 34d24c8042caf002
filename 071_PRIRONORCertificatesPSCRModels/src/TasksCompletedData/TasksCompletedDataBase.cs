/*
 * Per-model task-completion records kept by a PSCR certificate: an abstract base holding a list of
 * OptionInfo tasks, with one concrete subclass per model. Three of the subclasses add only a
 * free-text Comments string, the GPRO500 variant adds backup purge flow text and decimal readings,
 * and the GPRO500CUSTOM variant adds nothing. The certificate holds the record in a property typed
 * as this base, so the base's XmlInclude attributes are what let the XmlSerializer write and read
 * the concrete subclass.
 */
using Castle.Core;
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PSCR.Models.TasksCompletedData
{
    [Serializable]
    [XmlInclude(typeof(TasksCompletedData_2300NA))]
    [XmlInclude(typeof(TasksCompletedData_2800SI))]
    [XmlInclude(typeof(TasksCompletedData_3000CS))]
    [XmlInclude(typeof(TasksCompletedData_GPRO500))]
    [XmlInclude(typeof(TasksCompletedData_GPRO500CUSTOM))]
    public abstract class TasksCompletedDataBase
    {
        protected TasksCompletedDataBase()
        {
        }

        /// <summary>
        /// Serialized as a Tasks element with one Task child per OptionInfo; it starts as an empty
        /// list, so callers can add tasks without first checking for null.
        /// </summary>
        [DoNotWire]
        [XmlArray(nameof(Tasks))]
        [XmlArrayItem("Task")]
        public List<OptionInfo> Tasks { get; set; } = new List<OptionInfo>();
    }

    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class TasksCompletedData_2300NA : TasksCompletedDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public string Comments { get; set; }
    }

    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class TasksCompletedData_2800SI : TasksCompletedDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public string Comments { get; set; }
    }

    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class TasksCompletedData_3000CS : TasksCompletedDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
        public string Comments { get; set; }
    }

    /// <summary>
    /// Keeps its backup purge flow entries as strings and its backup OPL and 4 mA / 20 mA sensor
    /// readings as DecimalNumberDisplay values; unlike three of its siblings it has no Comments
    /// field.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class TasksCompletedData_GPRO500 : TasksCompletedDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public string BackupPurgeFlowInstrument { get; set; }

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public string BackupPurgeFlowProcess { get; set; }

        /// <summary>
        /// Each decimal reading starts as a new DecimalNumberDisplay instance rather than null, so
        /// it can be read before any value is entered.
        /// </summary>
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public Common.Models.DecimalNumberDisplay BackupOplValue { get; set; } = new Common.Models.DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public Common.Models.DecimalNumberDisplay BackupTemperatureInputSensor4mA { get; set; } = new Common.Models.DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public Common.Models.DecimalNumberDisplay BackupTemperatureInputSensor20mA { get; set; } = new Common.Models.DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public Common.Models.DecimalNumberDisplay BackupPressureInputSensor4mA { get; set; } = new Common.Models.DecimalNumberDisplay();

        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public Common.Models.DecimalNumberDisplay BackupPressureInputSensor20mA { get; set; } = new Common.Models.DecimalNumberDisplay();
    }

    /// <summary>
    /// Adds no fields of its own, so a serialized record of this type carries only the base task
    /// list.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class TasksCompletedData_GPRO500CUSTOM : TasksCompletedDataBase
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    }
}
