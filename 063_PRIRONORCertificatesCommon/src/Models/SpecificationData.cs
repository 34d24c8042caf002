/*
 * Loads and saves settings for one device and one certificate name, stored as an XML string in the
 * Data of a Specification record fetched through IArmService. Load fetches the record,
 * deserializes its Data into the concrete subclass T, and stamps the record with the device id and
 * certificate name. The object keeps that record in Specification. Save serializes the object back
 * into the record's Data and hands the record to the service. ShouldUse is true only when the
 * record carries a nonzero Id.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Utils;

    using CommonServiceLocator;

    [Serializable]
    public abstract class SpecificationData : ISpecificationData
    {
        /// <summary>
        /// The factory is resolved from the service locator on the first read of SerializerFactory
        /// and cached for all later reads.
        /// </summary>
        private static ISerializerFactory _serializerFactory;

        public static ISerializerFactory SerializerFactory {
            get {
                return _serializerFactory ?? (_serializerFactory = ServiceLocator.Current.GetInstance<ISerializerFactory>());
            }
        }

        /// <summary>
        /// ShouldUse is not written to XML. Load and InitializeSpecificationData recompute it from
        /// the record's Id.
        /// </summary>
        [XmlIgnore]
        public bool ShouldUse { get; set; }

        public string DeviceClass { get; set; }

        public string DeviceUnitOfMeasure { get; set; }

        public abstract string Version { get; }

        public abstract void VerifyChanges(INotifyPropertyChanged viewModel);

        protected Specification Specification { get; set; }

        /// <summary>
        /// Checks its arguments, then defers to the id-based overload using the device's stored Id.
        /// </summary>
        public static T Load<T>(ICertificateDevice device, string name) where T : SpecificationData, new()
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            return Load<T>(device.StoredDevice.Id, name);
        }

        public static T Load<T>(long deviceId, string name) where T : SpecificationData, new()
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            Specification specification;
            T result;

            specification = ServiceLocator.Current.GetInstance<IArmService>().GetSpecification(deviceId, name, null);
            // The specification is read back from the result because InitializeSpecificationData
            // swaps in a fresh record when the stored Data cannot be parsed.
            if (specification != null)
            {
                result = InitializeSpecificationData<T>(specification);
                specification = result.Specification;
            }
            else
            {
                specification = new Specification();
                result = new T();
            }

            // The device id and certificate name are stamped on found and new records alike, so a
            // later Save writes to this device and certificate.
            specification.DeviceId = deviceId;
            specification.Certificate = name;

            // A zero Id marks a record that has not been stored yet, for example the new
            // Specification created above.
            result.ShouldUse = specification.Id != 0;
            result.Specification = specification;

            return result;
        }

        /// <summary>
        /// Parses specification.Data as XML and deserializes it into T.
        /// </summary>
        public static T InitializeSpecificationData<T>(Specification specification) where T : SpecificationData, new()
        {
            T data;

            try
            {
                XmlDocument specificationData = new XmlDocument();
                specificationData.LoadXml(specification.Data);

                data = specificationData.Deserialize<T>();
            }
            catch (Exception)
            {
                specification = new Specification();
                data = new T();
            }

            data.ShouldUse = specification.Id != 0;
            data.Specification = specification;

            return data;
        }

        /// <summary>
        /// Requires Specification to be set, which Load and InitializeSpecificationData do. The
        /// record's Data is overwritten before the service call, so the saved XML reflects the
        /// object's current property values.
        /// </summary>
        public void Save()
        {
            Specification.Data = Serialize().InnerXml;

            ServiceLocator.Current.GetInstance<IArmService>().SaveSpecification(Specification);
        }

        /// <summary>
        /// Serializes the runtime subclass, not SpecificationData, into a string. The string is
        /// then reparsed into an XmlDocument, and Save takes that document's InnerXml.
        /// </summary>
        protected virtual XmlDocument Serialize()
        {
            var ser = ServiceLocator.Current.GetInstance<ISerializerFactory>();

            using (var serializer = ser.CreateSerializer(GetType()))
            {
                StringBuilder sb = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    serializer.Serialize(writer, this);

                    XmlDocument specificationDocument = new XmlDocument();
                    specificationDocument.LoadXml(sb.ToString());

                    return specificationDocument;
                }
            }
        }
    }
}
