using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Engine.Integration
{
    /// <summary>
    /// Keeps a workflow state as a JSON file (named after the current certificate's id, where the
    /// modules keep it, and the state type) in the folder the module's
    /// IWorkflowStateStoragePathProvider gives. The Try forms log a failure and go on: TryRestore
    /// answers null when the file is missing or unreadable.
    /// </summary>
    public class FileWorkflowStateStorageResolver<T> : IWorkflowStateStorageResolver<T> where T : ICertificateWorkflowState
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new StateContractResolver(),
            Converters = { new DeviceIdConverter() },
            Formatting = Formatting.Indented
        };

        private readonly IWorkflowStateStoragePathProvider _pathProvider;

        public FileWorkflowStateStorageResolver(IWorkflowStateStoragePathProvider pathProvider)
        {
            _pathProvider = pathProvider ?? throw new ArgumentNullException(nameof(pathProvider));
        }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary> The current certificate's id (the modules' shared installer keeps it). </summary>
        public ICertificateIdStorage CertificateIds { get; set; }

        public string Location => GetLocation(CancellationToken.None).GetAwaiter().GetResult();

        public async Task<T> Restore(CancellationToken cancellationToken)
        {
            var location = await GetLocation(cancellationToken).ConfigureAwait(false);
            var json = File.ReadAllText(location);
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public async Task<T> TryRestore(CancellationToken cancellationToken)
        {
            try
            {
                return await Restore(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                Logger.Warn($"Workflow state {typeof(T).Name} could not be restored", e);
                return default;
            }
        }

        public async Task Store(T model, CancellationToken cancellationToken)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            var location = await GetLocation(cancellationToken).ConfigureAwait(false);
            Directory.CreateDirectory(Path.GetDirectoryName(location));
            File.WriteAllText(location, JsonConvert.SerializeObject(model, Settings));
        }

        public async Task TryStore(T model, CancellationToken cancellationToken)
        {
            try
            {
                await Store(model, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                Logger.Warn($"Workflow state {typeof(T).Name} could not be stored", e);
            }
        }

        public async Task Delete(CancellationToken cancellationToken)
        {
            var location = await GetLocation(cancellationToken).ConfigureAwait(false);
            if (!File.Exists(location))
                throw new FileNotFoundException("No workflow state is stored", location);
            File.Delete(location);
        }

        public async Task TryDelete(CancellationToken cancellationToken)
        {
            try
            {
                await Delete(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                Logger.Warn($"Workflow state {typeof(T).Name} could not be deleted", e);
            }
        }

        private async Task<string> GetLocation(CancellationToken cancellationToken)
        {
            var folder = await _pathProvider.GetStoragePath(cancellationToken).ConfigureAwait(false);
            return Path.Combine(folder, (CertificateIds == null ? "" : CertificateIds.GetCertificateId() + "_") + typeof(T).Name + ".json");
        }

        /// <summary>
        /// Leaves out members typed by interfaces (e.g. a validation outcome): they are the
        /// results of a run, not state that can be read back.
        /// </summary>
        private sealed class StateContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                var type = property.PropertyType;
                if (type.IsInterface || (type.IsGenericType && type.GetGenericArguments().Any(a => a.IsInterface)))
                    property.Ignored = true;
                return property;
            }
        }

        /// <summary>A device id is kept as its number and read back through DeviceId.Create.</summary>
        private sealed class DeviceIdConverter : JsonConverter<DeviceId>
        {
            public override void WriteJson(JsonWriter writer, DeviceId value, JsonSerializer serializer)
            {
                writer.WriteValue(value.Value);
            }

            public override DeviceId ReadJson(JsonReader reader, Type objectType, DeviceId existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.Null ? null : DeviceId.Create(Convert.ToInt32(reader.Value)).Value;
            }
        }
    }
}
