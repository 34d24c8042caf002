namespace NorreRo.Core.Models
{
    using System;
    using System.Text;
    using System.Xml;
    using Castle.Core;
    using PRIRONOR.Certificates.Common.Utils;
    using CommonServiceLocator;
    using PRIRONOR.Certificates.Common.ArmService;

    /// <summary>
    /// Settings for one named certificate. Create instances through Load so the backing record is
    /// attached before Save or Delete is called.
    /// </summary>
    [Serializable]
    public abstract class CertificateSpecificationData : ICertificateSpecData
	{
		/// <summary>
		/// Gets or sets the certificate spec data item.
		/// </summary>
		/// <value>
		/// The certificate spec data item.
		/// </value>
		[DoNotWire]
		protected CertificateSpecData CertificateSpecDataItem { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to [use inspection data].
		/// </summary>
		/// <value>
		///   <c>true</c> if [use inspection data]; otherwise, <c>false</c>.
		/// </value>
		public bool UseInspectionData { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateSpecificationData" /> class.
        /// </summary>
        protected CertificateSpecificationData()
        {

        }


        /// <summary>
        /// Loads the DataItemSpecificationData by name from the DataItemSpecificationData store as the specified type
        /// </summary>
        /// <param name="name">The DataItemSpecificationData name.</param>
        public static T Load<T>(string name) where T : CertificateSpecificationData, new()
		{
            CertificateSpecData dataItem = ServiceLocator.Current.GetInstance<IArmService>().GetCertificateSpecData(name);
		    T specData;

			if (dataItem != null)
			{
                try
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(dataItem.Data);
                    specData = xmlDocument.Deserialize<T>();
                }
                catch (Exception)
                {
                    // Unreadable stored XML is dropped, and the record is replaced along with it,
                    // so a later Save writes defaults rather than patching the bad data.
                    dataItem = new CertificateSpecData();
                    specData = new T();
                }
			}
			else
			{
                dataItem = new CertificateSpecData();
			    specData = new T();
			}

            // This is set on every path so that Save and Delete always target the requested
            // certificate, even when nothing was stored.
            dataItem.Certificate = name;
			specData.CertificateSpecDataItem = dataItem;
            // This is true only when the attached record has a nonzero Id.
            specData.UseInspectionData = dataItem.Id != 0;
			return specData;
		}

		/// <summary>
		/// Saves this DataItemSpecificationData to the DataItemSpecificationData store.
		/// </summary>
		public void Save()
		{
            // CertificateSpecDataItem is set only by Load, so an instance built directly with new
            // has no record here.
            CertificateSpecDataItem.Data = Serialize().InnerXml;
            ServiceLocator.Current.GetInstance<IArmService>().AddUpateCertificateSpecData(CertificateSpecDataItem);
		}

        /// <summary>
        /// Deletes the DataItemSpecificationData.
        /// </summary>
        public void Delete()
        {
            ServiceLocator.Current.GetInstance<IArmService>().DeleteCertificateSpecData(CertificateSpecDataItem.Certificate);
        }


        private XmlDocument Serialize()
		{
			// GetType() is used instead of this base type so the serializer includes the members
			// of the concrete derived class.
			using (ISerializer serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializer(GetType()))
			{
				var stringBuilder = new StringBuilder();
				using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder))
				{
					serializer.Serialize(xmlWriter, this);
					var xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(stringBuilder.ToString());
					return xmlDocument;
				}
			}
		}
    }
}
