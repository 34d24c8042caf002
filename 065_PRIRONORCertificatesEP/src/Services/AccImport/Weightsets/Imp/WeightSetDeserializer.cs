#nullable disable
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	internal static class WeightSetDeserializer
	{
		// Load XSD definition for WeightSetDto and create schema set for validation
		private static readonly Lazy<XmlSchemaSet> Schema = new Lazy<XmlSchemaSet>(() => LoadSchema());
		private static readonly XmlSerializer WeightSetSerializer = new XmlSerializer(typeof(WeightSetDtoCollection));

		private static XmlSchemaSet LoadSchema()
		{
			var schemaSet = new XmlSchemaSet();
			var type = typeof(WeightSetDeserializer);
			var resourceName = type.Namespace + ".WeightSetImportModel.xsd";
			using (Stream resourceStream = type.Assembly.GetManifestResourceStream(resourceName))
			{
				if (resourceStream == null)
				{
					throw new InvalidOperationException("Unable to load embedded resource " + resourceName);
				}
				using (var resourceReader = XmlReader.Create(resourceStream))
				{
					var xmlSchema = XmlSchema.Read(resourceReader, (s, e) => throw e.Exception);
					schemaSet.Add(xmlSchema);
					return schemaSet;
				}
			}
		}

		// Uses XSD to unmarshal WeightSetDTO from XML document with validation against XSD before unmarshalling
		internal static WeightSetDtoCollection DeserializeWeightsets(Stream serviceDocumentDataStream)
		{
			if (serviceDocumentDataStream == null)
			{
				throw new ArgumentNullException(nameof(serviceDocumentDataStream));
			}

			var readerSettings = new XmlReaderSettings
			{
				Schemas = WeightSetDeserializer.Schema.Value,
				ValidationType = ValidationType.Schema
			};

			readerSettings.ValidationEventHandler += (s, e) => throw e.Exception;

			try
			{
				var xmlText = WeighSetTransformer.ExtractAndTransformWeightsets(serviceDocumentDataStream);
				using (var xmlReader = XmlReader.Create(new StringReader(xmlText), readerSettings))
				{
					var weightSetDtos = (WeightSetDtoCollection)WeightSetSerializer.Deserialize(xmlReader);
					return weightSetDtos;
				}
			}
			catch (WeightSetImportException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new WeightSetImportException("Error deserializing Weight Set DTOs from source XML document.", e);
			}
		}
	}
}

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class WeightSetDtoCollection
	{
		private WeightSetDto[] weightSetDtoField;

		private bool useCmvField;

		private bool useCmvFieldSpecified;

		private string modelVersionField;

		private bool fromCompletedField;

		private bool fromCompletedFieldSpecified;

		[XmlElement("WeightSetDto")]
		public WeightSetDto[] WeightSetDto
		{
			get
			{
				return this.weightSetDtoField;
			}
			set
			{
				this.weightSetDtoField = value;
			}
		}

		[XmlAttribute]
		public bool UseCmv
		{
			get
			{
				return this.useCmvField;
			}
			set
			{
				this.useCmvField = value;
			}
		}

		[XmlIgnore]
		public bool UseCmvSpecified
		{
			get
			{
				return this.useCmvFieldSpecified;
			}
			set
			{
				this.useCmvFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public string ModelVersion
		{
			get
			{
				return this.modelVersionField;
			}
			set
			{
				this.modelVersionField = value;
			}
		}

		[XmlAttribute]
		public bool FromCompleted
		{
			get
			{
				return this.fromCompletedField;
			}
			set
			{
				this.fromCompletedField = value;
			}
		}

		[XmlIgnore]
		public bool FromCompletedSpecified
		{
			get
			{
				return this.fromCompletedFieldSpecified;
			}
			set
			{
				this.fromCompletedFieldSpecified = value;
			}
		}
	}
}

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class WeightSetDto
	{
		private WeightSetDtoWeight[] weightsField;

		private string numberField;

		private string typeField;

		private string weightSystemField;

		private string classField;

		private DateTime issuedField;

		private DateTime calibrationDueField;

		private string certNoField;

		private string labField;

		private string descr1Field;

		private string descr2Field;

		private bool primaryField;

		[XmlArrayItem("Weight", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
		[XmlArray(Form = XmlSchemaForm.Unqualified)]
		public WeightSetDtoWeight[] Weights
		{
			get
			{
				return this.weightsField;
			}
			set
			{
				this.weightsField = value;
			}
		}

		[XmlAttribute]
		public string number
		{
			get
			{
				return this.numberField;
			}
			set
			{
				this.numberField = value;
			}
		}

		[XmlAttribute]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		[XmlAttribute]
		public string weightSystem
		{
			get
			{
				return this.weightSystemField;
			}
			set
			{
				this.weightSystemField = value;
			}
		}

		[XmlAttribute]
		public string @class
		{
			get
			{
				return this.classField;
			}
			set
			{
				this.classField = value;
			}
		}

		[XmlAttribute]
		public DateTime issued
		{
			get
			{
				return this.issuedField;
			}
			set
			{
				this.issuedField = value;
			}
		}

		[XmlAttribute]
		public DateTime calibrationDue
		{
			get
			{
				return this.calibrationDueField;
			}
			set
			{
				this.calibrationDueField = value;
			}
		}

		[XmlAttribute]
		public string certNo
		{
			get
			{
				return this.certNoField;
			}
			set
			{
				this.certNoField = value;
			}
		}

		[XmlAttribute]
		public string lab
		{
			get
			{
				return this.labField;
			}
			set
			{
				this.labField = value;
			}
		}

		[XmlAttribute]
		public string descr1
		{
			get
			{
				return this.descr1Field;
			}
			set
			{
				this.descr1Field = value;
			}
		}

		[XmlAttribute]
		public string descr2
		{
			get
			{
				return this.descr2Field;
			}
			set
			{
				this.descr2Field = value;
			}
		}

		[XmlAttribute]
		public bool primary
		{
			get
			{
				return this.primaryField;
			}
			set
			{
				this.primaryField = value;
			}
		}
	}
}

namespace PRIRONOR.Certificates.EP.Services.AccImport.Weightsets.Imp
{
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.8.3928.0")]
	[XmlType(AnonymousType = true)]
	public class WeightSetDtoWeight
	{
		private int orderField;

		private bool orderFieldSpecified;

		private string descriptionField;

		private double nominalField;

		private string uomField;

		private double conventionalField;

		private bool conventionalFieldSpecified;

		private double uncertaintyField;

		private double toleranceField;

		private bool weightBasketField;

		[XmlAttribute]
		public int order
		{
			get
			{
				return this.orderField;
			}
			set
			{
				this.orderField = value;
			}
		}

		[XmlIgnore]
		public bool orderSpecified
		{
			get
			{
				return this.orderFieldSpecified;
			}
			set
			{
				this.orderFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public string description
		{
			get
			{
				return this.descriptionField;
			}
			set
			{
				this.descriptionField = value;
			}
		}

		[XmlAttribute]
		public double nominal
		{
			get
			{
				return this.nominalField;
			}
			set
			{
				this.nominalField = value;
			}
		}

		[XmlAttribute]
		public string uom
		{
			get
			{
				return this.uomField;
			}
			set
			{
				this.uomField = value;
			}
		}

		[XmlAttribute]
		public double conventional
		{
			get
			{
				return this.conventionalField;
			}
			set
			{
				this.conventionalField = value;
			}
		}

		[XmlIgnore]
		public bool conventionalSpecified
		{
			get
			{
				return this.conventionalFieldSpecified;
			}
			set
			{
				this.conventionalFieldSpecified = value;
			}
		}

		[XmlAttribute]
		public double uncertainty
		{
			get
			{
				return this.uncertaintyField;
			}
			set
			{
				this.uncertaintyField = value;
			}
		}

		[XmlAttribute]
		public double tolerance
		{
			get
			{
				return this.toleranceField;
			}
			set
			{
				this.toleranceField = value;
			}
		}

		[XmlAttribute]
		public bool weightBasket
		{
			get
			{
				return this.weightBasketField;
			}
			set
			{
				this.weightBasketField = value;
			}
		}
	}
}
