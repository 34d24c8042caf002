namespace NorreRo.CLV.LookupFiles
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ApplicableTolerancesClassesClassTolerancesMultiplier {
        
        private double minMField;
        
        private bool minMFieldSpecified;
        
        private double maxMField;
        
        private bool maxMFieldSpecified;
        
        private bool minInclusiveField;
        
        private bool minInclusiveFieldSpecified;
        
        private bool maxInclusiveField;
        
        private bool maxInclusiveFieldSpecified;
        
        private double valueField;
        
        private bool valueFieldSpecified;
        
        private bool unboundedField;
        
        private bool unboundedFieldSpecified;
        
        private double incrementField;
        
        private bool incrementFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MinM {
            get {
                return this.minMField;
            }
            set {
                this.minMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinMSpecified {
            get {
                return this.minMFieldSpecified;
            }
            set {
                this.minMFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxM {
            get {
                return this.maxMField;
            }
            set {
                this.maxMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxMSpecified {
            get {
                return this.maxMFieldSpecified;
            }
            set {
                this.maxMFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool MinInclusive {
            get {
                return this.minInclusiveField;
            }
            set {
                this.minInclusiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinInclusiveSpecified {
            get {
                return this.minInclusiveFieldSpecified;
            }
            set {
                this.minInclusiveFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool MaxInclusive {
            get {
                return this.maxInclusiveField;
            }
            set {
                this.maxInclusiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxInclusiveSpecified {
            get {
                return this.maxInclusiveFieldSpecified;
            }
            set {
                this.maxInclusiveFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Unbounded {
            get {
                return this.unboundedField;
            }
            set {
                this.unboundedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnboundedSpecified {
            get {
                return this.unboundedFieldSpecified;
            }
            set {
                this.unboundedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Increment {
            get {
                return this.incrementField;
            }
            set {
                this.incrementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncrementSpecified {
            get {
                return this.incrementFieldSpecified;
            }
            set {
                this.incrementFieldSpecified = value;
            }
        }

        private static System.Xml.Serialization.XmlSerializer serializer;
        
        private static System.Xml.Serialization.XmlSerializer Serializer {
            get {
                if ((ApplicableTolerancesClassesClassTolerancesMultiplier.serializer == null)) {
                    ApplicableTolerancesClassesClassTolerancesMultiplier.serializer = new System.Xml.Serialization.XmlSerializer(typeof(ApplicableTolerancesClassesClassTolerancesMultiplier));
                }
                return ApplicableTolerancesClassesClassTolerancesMultiplier.serializer;
            }
        }
        
        /// <summary>Serializes current ApplicableTolerancesClassesClassTolerancesMultiplier object into an XML document</summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize(System.Text.Encoding encoding) {
            System.IO.StreamReader streamReader = null;
            System.IO.MemoryStream memoryStream = null;
            try {
                memoryStream = new System.IO.MemoryStream();
                System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
                xmlWriterSettings.Encoding = encoding;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(memoryStream, xmlWriterSettings);
                Serializer.Serialize(xmlWriter, this);
                memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                streamReader = new System.IO.StreamReader(memoryStream);
                return streamReader.ReadToEnd();
            }
            finally {
                if ((streamReader != null)) {
                    streamReader.Dispose();
                }
                if ((memoryStream != null)) {
                    memoryStream.Dispose();
                }
            }
        }
        
        /// <summary>Serializes current ApplicableTolerancesClassesClassTolerancesMultiplier object into an XML document</summary>
        /// <returns>string XML value</returns>
        public virtual string Serialize() {
            return this.Serialize(System.Text.Encoding.ASCII);
        }
        
        /// <summary>Deserializes workflow markup into an ApplicableTolerancesClassesClassTolerancesMultiplier object</summary>
        /// <param name="xml">string workflow markup to deserialize</param>
        /// <param name="obj">Output ApplicableTolerancesClassesClassTolerancesMultiplier object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool Deserialize(string xml, out ApplicableTolerancesClassesClassTolerancesMultiplier obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = Deserialize(xml);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool Deserialize(string xml, out ApplicableTolerancesClassesClassTolerancesMultiplier obj) {
            System.Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }
        
        public static ApplicableTolerancesClassesClassTolerancesMultiplier Deserialize(string xml) {
            System.IO.StringReader stringReader = null;
            try {
                stringReader = new System.IO.StringReader(xml);
                return ((ApplicableTolerancesClassesClassTolerancesMultiplier)(Serializer.Deserialize(System.Xml.XmlReader.Create(stringReader))));
            }
            finally {
                if ((stringReader != null)) {
                    stringReader.Dispose();
                }
            }
        }
        
        /// <summary>Serializes current ApplicableTolerancesClassesClassTolerancesMultiplier object into file</summary>
        /// <param name="fileName">full path of outupt xml file</param>
        /// <param name="exception">output Exception value if failed</param>
        /// <returns>true if can serialize and save into file; otherwise, false</returns>
        public virtual bool SaveToFile(string fileName, System.Text.Encoding encoding, out System.Exception exception) {
            exception = null;
            try {
                this.SaveToFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            return this.SaveToFile(fileName, System.Text.Encoding.ASCII, out exception);
        }
        
        public virtual void SaveToFile(string fileName) {
            this.SaveToFile(fileName, System.Text.Encoding.ASCII);
        }
        
        public virtual void SaveToFile(string fileName, System.Text.Encoding encoding) {
            System.IO.StreamWriter streamWriter = null;
            try {
                string xmlString = this.Serialize(encoding);
                streamWriter = new System.IO.StreamWriter(fileName, false, System.Text.Encoding.ASCII);
                streamWriter.WriteLine(xmlString);
                streamWriter.Close();
            }
            finally {
                if ((streamWriter != null)) {
                    streamWriter.Dispose();
                }
            }
        }
        
        /// <summary>Deserializes xml markup from file into an ApplicableTolerancesClassesClassTolerancesMultiplier object</summary>
        /// <param name="fileName">string xml file to load and deserialize</param>
        /// <param name="obj">Output ApplicableTolerancesClassesClassTolerancesMultiplier object</param>
        /// <param name="exception">output Exception value if deserialize failed</param>
        /// <returns>true if this XmlSerializer can deserialize the object; otherwise, false</returns>
        public static bool LoadFromFile(string fileName, System.Text.Encoding encoding, out ApplicableTolerancesClassesClassTolerancesMultiplier obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                obj = LoadFromFile(fileName, encoding);
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out ApplicableTolerancesClassesClassTolerancesMultiplier obj, out System.Exception exception) {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII, out obj, out exception);
        }
        
        public static bool LoadFromFile(string fileName, out ApplicableTolerancesClassesClassTolerancesMultiplier obj) {
            System.Exception exception = null;
            return LoadFromFile(fileName, out obj, out exception);
        }
        
        public static ApplicableTolerancesClassesClassTolerancesMultiplier LoadFromFile(string fileName) {
            return LoadFromFile(fileName, System.Text.Encoding.ASCII);
        }
        
        public static ApplicableTolerancesClassesClassTolerancesMultiplier LoadFromFile(string fileName, System.Text.Encoding encoding) {
            System.IO.FileStream file = null;
            System.IO.StreamReader sr = null;
            try {
                file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                sr = new System.IO.StreamReader(file, encoding);
                string xmlString = sr.ReadToEnd();
                sr.Close();
                file.Close();
                return Deserialize(xmlString);
            }
            finally {
                if ((file != null)) {
                    file.Dispose();
                }
                if ((sr != null)) {
                    sr.Dispose();
                }
            }
        }
    }
}
