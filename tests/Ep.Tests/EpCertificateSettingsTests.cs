using System.IO;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// An EP certificate's settings written to its file and read back as the storage resolver does it: the reference
    /// guideline a code other than EP or USP gets (empty text) stays empty text, a setting without a value stays null.
    /// </summary>
    public class EpCertificateSettingsTests
    {
        [Fact]
        public void An_empty_text_setting_loads_back_as_empty_text()
        {
            var certificate = new EpCertificate { CertificateId = "C-18EP", Code = "GWP" };
            certificate.Settings[SettingKeys.ReferenceGuidelineKey] = string.Empty;
            certificate.Settings[SettingKeys.FormNumberKey] = null;
            var serializer = new SafeXmlSerializer(typeof(EpCertificate));
            using var stream = new MemoryStream();
            serializer.Serialize(stream, certificate);
            stream.Position = 0;

            var loaded = (EpCertificate)serializer.Deserialize(stream);

            Assert.Equal(string.Empty, loaded.Settings[SettingKeys.ReferenceGuidelineKey]);
            Assert.Null(loaded.Settings[SettingKeys.FormNumberKey]);
        }
    }
}
