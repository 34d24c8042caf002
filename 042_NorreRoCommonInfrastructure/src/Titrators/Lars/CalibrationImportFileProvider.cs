using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;

namespace NorreRo.Common.Infrastructure.Titrators.Lars
{
    /// <summary>
    /// Builds the test-order file that a titrator calibration sends to the device: one record of
    /// typed, named parameters. Values are written with the invariant culture; a missing value
    /// leaves the parameter empty for the device to fill.
    /// </summary>
    public abstract class CalibrationImportFileProvider<TConfig>
    {
        public abstract PdkRoot GetImportFile(TConfig config);

        protected static PdkRoot CreatePdkRoot(string module, params Parameter[] parameters)
            => new PdkRoot { Resources = new Resources { Records = { CreateRecord(module, parameters) } } };

        protected static Parameter CreateString(string name, string value = null) => Create(name, "string", value);

        protected static Parameter CreateEnum(string name, string enumType, int value) => Create(name, enumType, Format(value));

        protected static Parameter CreateDateTime(string name) => Create(name, "datetime", null);

        protected static Parameter CreateBoolean(string name, bool value = false) => Create(name, "bool", Format(value));

        protected static Parameter CreateInt(string name, int value = 0) => Create(name, "int", Format(value));

        protected static Parameter CreateLong(string name, long value = 0) => Create(name, "long", Format(value));

        protected static Parameter CreateFloat(string name, double? value = null) => Create(name, "float", Format(value));

        protected static Parameter CreateDecFloat(string name, decimal? value = null, string format = null)
            => Create(name, "decfloat", value?.ToString(format, CultureInfo.InvariantCulture));

        protected static Parameter CreateRecordParameter(string name, string module, params Parameter[] parameters)
        {
            var parameter = Create(name, "record", null);
            parameter.Record = CreateRecord(module, parameters);
            return parameter;
        }

        protected static Parameter CreateEmptyRecordParameter(string name) => Create(name, "record", null);

        protected static Parameter CreateSequenceParameter(string name, params Item[] items)
        {
            var parameter = Create(name, "sequence", null);
            parameter.Items = items.ToList();
            return parameter;
        }

        protected static Parameter CreateEmptySequence(string name) => CreateSequenceParameter(name);

        protected static Item CreateItem(string module, params Parameter[] parameters)
            => new Item { Record = CreateRecord(module, parameters) };

        private static Record CreateRecord(string module, IEnumerable<Parameter> parameters)
            => new Record { Type = module, Parameters = new ParametersContainer { Collection = parameters.ToList() } };

        private static Parameter Create(string name, string type, string value)
            => new Parameter { Name = name, Type = type, Value = value };

        private static string Format<T>(T value) => value == null ? null : string.Format(CultureInfo.InvariantCulture, "{0}", value);
    }
}
