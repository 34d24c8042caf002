/*
 * Specification record for the DCSR certificate that adds device type and customer contact. It
 * compares itself with a view model through a comparer taken from the service locator, and turns
 * itself into an XmlDocument through a serializer from the same locator.
 */
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DCSR.Interfaces;
using System.ComponentModel;
using System.Text;
using System.Xml;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public class DcsrSpecificationData : SpecificationData, IDcsrSpecificationData
    {
        public DeviceType DeviceType { get; set; }
        public CustomerContactInfo CustomerContactInfo { get; set; }
        #region SpecificationData

        public override string Version => "1.0.0.0";

        /// <summary>
        /// When the comparer returns true for the view model against this data, ShouldUse is
        /// cleared; the comparer is handed back to its factory afterwards.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
            var factory = ServiceLocator.Current.GetInstance<IChangeComparerFactory>();
            var comparer = factory.CreateComparer<INotifyPropertyChanged, DcsrSpecificationData>();
            if (comparer.Compare(viewModel, this) == true)
                ShouldUse = false;
            factory.ReleaseComparer(comparer);
        }
        protected override XmlDocument Serialize()
        {
            var factory = ServiceLocator.Current.GetInstance<ISerializerFactory>();
            using (var serializer = factory.CreateSerializerFor<DcsrSpecificationData>())
            {
                StringBuilder builder = new StringBuilder();

                // The serializer writes into the StringBuilder, whose text is then parsed into a
                // new XmlDocument.
                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    serializer.Serialize(writer, this);

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(builder.ToString());
                    return xmlDoc;
                }
            }
        }

        #endregion
    }
}
