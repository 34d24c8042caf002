/*
 * Loads AccTests from an XML source, either a file path or an open stream, and hands the data to
 * AccTestsDeserializer.DeserializeTests. The path overload checks its argument first: a null or
 * empty path throws ArgumentNullException and a path to a missing file throws ArgumentException.
 * The stream overload is static and leaves the stream open, so the caller keeps ownership of it.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml
{
    public class AccTestsLoadService : IAccTestsLoadService
    {
        public AccTests ExtractAccTests(string mainXmlPath)
        {
            if (string.IsNullOrEmpty(mainXmlPath))
            {
                throw new ArgumentNullException(nameof(mainXmlPath));
            }

            var mainXmlFileInfo = new FileInfo(mainXmlPath);

            if (!mainXmlFileInfo.Exists)
            {
                throw new ArgumentException($"File {mainXmlPath} does not exist", nameof(mainXmlPath));
            }

            // The file stream is opened read-only and disposed when the block exits, including
            // when deserialization throws.
            using (var xmlFileInfoStream = mainXmlFileInfo.OpenRead())
            {
                return AccTestsDeserializer.DeserializeTests(xmlFileInfoStream);
            }
        }

        public static AccTests ExtractAccTests(Stream xmlDataStream)
        {
            if (xmlDataStream == null)
            {
                throw new ArgumentNullException(nameof(xmlDataStream));
            }

            return AccTestsDeserializer.DeserializeTests(xmlDataStream);
        }
    }
}
