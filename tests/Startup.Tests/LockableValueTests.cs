using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Xunit;

namespace Startup.Tests
{
    /// <summary> AWICC's electrical components hand a field back with the lock it was populated with. </summary>
    public class LockableValueTests
    {
        [Fact]
        public void A_field_populated_locked_is_handed_back_locked_with_its_value()
        {
            var field = new ViewModelProperty<string>();
            field.Populate(new Lockable<string>("RTC-7", true));

            var back = field.ValueAsLockable();

            Assert.Equal("RTC-7", back.Value);
            Assert.True(back.Locked);
        }
    }
}
