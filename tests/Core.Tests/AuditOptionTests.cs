using NorreRo.Core.Models.DataIntegrity.Options;
using Xunit;

namespace Core.Tests
{
    public class AuditOptionTests
    {
        [Fact]
        public void An_option_is_found_at_any_depth_of_bundled_options()
        {
            var options = new AuditOptions(new AuditOptions(new WithNavigationNotRequired()), null);

            Assert.True(options.HasOption<WithNavigationNotRequired>());
            Assert.False(options.HasOption<WithAuditRequired>());
            Assert.False(((IAuditOption)null).HasOption<WithAuditRequired>());
        }

        [Fact]
        public void Only_bundled_options_grow_and_nulls_are_skipped()
        {
            var options = new AuditOptions();
            options.Append(new WithAuditRequired(), null);
            var single = new PreserveConfirmTimeWhenExists();

            Assert.Single(options.Options);
            Assert.Same(single, single.Append(new WithAuditRequired()));
            Assert.False(single.HasOption<WithAuditRequired>());
        }
    }
}
