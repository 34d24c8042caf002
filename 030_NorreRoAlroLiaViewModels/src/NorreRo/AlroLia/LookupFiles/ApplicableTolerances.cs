using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using PRIRONOR.Certificates.ALROLIA.Models;
namespace NorreRo.AlroLia.LookupFiles
{
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class ApplicableTolerances {

        private List<ApplicableTolerancesClasses> itemsField;
        public const string XmlFileLocation = "LookupFiles/ApplicableTolerances.xml";

        public ApplicableTolerances()
        {
            this.itemsField = new List<ApplicableTolerancesClasses>();
        }

        /// <remarks/>
        [XmlElementAttribute("Classes", Form=XmlSchemaForm.Unqualified, Order=0)]
        public List<ApplicableTolerancesClasses> Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        private static ApplicableTolerances Get()
        {
            return LoadFromFile(XmlFileLocation);
        }

        private static ApplicableTolerances _current;
        private static ApplicableTolerances Current
        {
            get
            {
                if (_current == null)
                {
                    lock (LockObject)
                    {
                        //check available again
                        if (_current == null)
                        {
                            _current = Get();
                        }
                    }
                }
                return _current;
            }
        }

        public static readonly object LockObject = new object();

        public static double GetMultiplier(double m, string className, VehicleScaleCertificateTypes specification)
        {
            var classes = Current.Items.FirstOrDefault(x => x.Specification.Equals(specification.ToString(), StringComparison.InvariantCultureIgnoreCase));

            if (classes != null)
            {
                var classList = classes.Class.FirstOrDefault(x => x.Name.Equals(className, StringComparison.InvariantCultureIgnoreCase));
                if (classList != null)
                {
                    var multipliers = classList.Tolerances.SelectMany(x => x.Multiplier);

                    foreach (var mult in multipliers)
                    {
                        if (
                                (mult.MinMSpecified && mult.MinInclusive && mult.MinM    > m) ||
                                (mult.MinMSpecified &&!mult.MinInclusive && mult.MinM   >= m) ||
                                (mult.MaxMSpecified && mult.MaxInclusive && mult.MaxM    < m) ||
                                (mult.MaxMSpecified &&!mult.MaxInclusive && mult.MaxM   <= m)
                                )
                        {
                            continue;
                        }

                        if (mult.Unbounded)
                        {
                            var calcM = m - mult.MinM;
                            if (mult.MaxInclusive)
                            {
                                calcM -= 1;
                            }

                            return mult.Value + (Math.Floor(calcM / mult.Increment));
                        }

                        return mult.Value;
                    }
                }
            }

            throw new Exception(string.Format("No Tolerance Specification found for {0}, class {1}, and load {2}", specification.ToString(), className, m));
        }


        private static XmlSerializer serializer;
        
        /// <remarks/>
        public virtual string Serialize(System.Text.Encoding encoding)
        {
            StreamReader reader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(memoryStream);
                return reader.ReadToEnd();
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual string Serialize()
        {
            return this.Serialize(System.Text.Encoding.ASCII);
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out ApplicableTolerances obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out ApplicableTolerances obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <remarks/>
        public static ApplicableTolerances Deserialize(string xml)
        {
            StringReader reader = null;
            try
            {
                reader = new StringReader(xml);
                return ((ApplicableTolerances)(Serializer.Deserialize(System.Xml.XmlReader.Create(reader))));
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            return SaveToFile(fileName, System.Text.Encoding.ASCII, out exception);
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, System.Text.Encoding.ASCII);
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding)
        {
            StreamWriter sw = null;
            try
            {
                string xml = this.Serialize(encoding);
                sw = new StreamWriter(fileName, false, System.Text.Encoding.ASCII);
                sw.WriteLine(xml);
                sw.Close();
            }
            finally
            {
                if ((sw != null))
                {
                    sw.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out ApplicableTolerances obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out ApplicableTolerances obj, out System.Exception exception)
        {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII, out obj, out exception);
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out ApplicableTolerances obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static ApplicableTolerances LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII);
        }

        /// <remarks/>
        public static ApplicableTolerances LoadFromFile(string fileName, System.Text.Encoding encoding)
        {
            FileStream stream = null;
            StreamReader sr = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(stream, encoding);
                string xml = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                return Deserialize(xml);
            }
            finally
            {
                if ((stream != null))
                {
                    stream.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }
        
        /// <remarks/>
        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new XmlSerializer(typeof(ApplicableTolerances));
                }
                return serializer;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class ApplicableTolerancesClasses {
        
        private List<ApplicableTolerancesClassesClass> classField;

        private string specificationField;

        public ApplicableTolerancesClasses()
        {
            this.classField = new List<ApplicableTolerancesClassesClass>();
        }

        /// <remarks/>
        [XmlElementAttribute("Class", Form=XmlSchemaForm.Unqualified, Order=0)]
        public List<ApplicableTolerancesClassesClass> Class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string Specification {
            get {
                return this.specificationField;
            }
            set {
                this.specificationField = value;
            }
        }

        private static XmlSerializer serializer;

        /// <remarks/>
        private static XmlSerializer Serializer
        {
            get
            {
                if ((serializer == null))
                {
                    serializer = new XmlSerializer(typeof(ApplicableTolerancesClasses));
                }
                return serializer;
            }
        }
        
        /// <remarks/>
        public virtual string Serialize(System.Text.Encoding encoding)
        {
            StreamReader reader = null;
            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, SeekOrigin.Begin);
                reader = new StreamReader(memoryStream);
                return reader.ReadToEnd();
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
                if ((memoryStream != null))
                {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual string Serialize()
        {
            return this.Serialize(System.Text.Encoding.ASCII);
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out ApplicableTolerancesClasses obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool Deserialize(string xml, out ApplicableTolerancesClasses obj)
        {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        /// <remarks/>
        public static ApplicableTolerancesClasses Deserialize(string xml)
        {
            StringReader reader = null;
            try
            {
                reader = new StringReader(xml);
                return ((ApplicableTolerancesClasses)(Serializer.Deserialize(System.Xml.XmlReader.Create(reader))));
            }
            finally
            {
                if ((reader != null))
                {
                    reader.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception)
        {
            exception = null;
            try
            {
                SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception e)
            {
                exception = e;
                return false;
            }
        }
        
        /// <remarks/>
        public virtual bool SaveToFile(string fileName, out System.Exception exception)
        {
            return SaveToFile(fileName, System.Text.Encoding.ASCII, out exception);
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName)
        {
            SaveToFile(fileName, System.Text.Encoding.ASCII);
        }
        
        /// <remarks/>
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding)
        {
            StreamWriter sw = null;
            try
            {
                string xml = this.Serialize(encoding);
                sw = new StreamWriter(fileName, false, System.Text.Encoding.ASCII);
                sw.WriteLine(xml);
                sw.Close();
            }
            finally
            {
                if ((sw != null))
                {
                    sw.Dispose();
                }
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out ApplicableTolerancesClasses obj, out System.Exception exception)
        {
            exception = null;
            obj = null;
            try
            {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return false;
            }
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out ApplicableTolerancesClasses obj, out System.Exception exception)
        {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII, out obj, out exception);
        }
        
        /// <remarks/>
        public static bool LoadFromFile(string fileName, out ApplicableTolerancesClasses obj)
        {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        /// <remarks/>
        public static ApplicableTolerancesClasses LoadFromFile(string fileName)
        {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII);
        }

        /// <remarks/>
        public static ApplicableTolerancesClasses LoadFromFile(string fileName, System.Text.Encoding encoding)
        {
            FileStream stream = null;
            StreamReader sr = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(stream, encoding);
                string xml = sr.ReadToEnd();
                sr.Close();
                stream.Close();
                return Deserialize(xml);
            }
            finally
            {
                if ((stream != null))
                {
                    stream.Dispose();
                }
                if ((sr != null))
                {
                    sr.Dispose();
                }
            }
        }
        
    }

}
