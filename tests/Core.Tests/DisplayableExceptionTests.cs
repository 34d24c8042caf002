using System.Collections.Generic;
using NorreRo.Core.Common;
using Xunit;

namespace Core.Tests
{
    public class DisplayableExceptionTests
    {
        [Fact]
        public void Translated_message_comes_from_the_given_translations_then_from_the_source_ones()
        {
            var source = new Dictionary<string, string> { ["DeviceDoesNotExist"] = "No such device" };
            var exception = new DisplayableException("DeviceDoesNotExist", source);

            Assert.Equal("Gerät fehlt", exception.GetTranslatedMessage(new Dictionary<string, string> { ["DeviceDoesNotExist"] = "Gerät fehlt" }));
            Assert.Equal("No such device", exception.GetTranslatedMessage(new Dictionary<string, string>()));
            Assert.Equal("DeviceDoesNotExist", exception.Message);
        }

        [Fact]
        public void A_key_that_no_translations_hold_throws()
        {
            Assert.Throws<TranslationsNotFoundException>(() => new DisplayableException("DeviceDoesNotExist").GetTranslatedMessage(null));
        }
    }
}
