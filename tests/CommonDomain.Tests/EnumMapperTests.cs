using System;
using System.Collections.Generic;
using Castle.MicroKernel.Registration;
using NorreRo.Common.Application.EnumConverters;
using PRIRONOR.Certificates.EP.Storage.Mapping;
using PRIRONOR.ValueMap.EnumConverting;
using Xunit;

namespace CommonDomain.Tests
{
    [Flags] public enum Seen { None = 0, AsFound = 1, AsLeft = 2 }
    [Flags] public enum Stored { None = 0, First = 4, Second = 8 }
    public enum Unmapped { One }

    public class SeenToStoredMapper : DictionaryBasedFlagEnumMapper<Seen, Stored>
    {
        public SeenToStoredMapper() => SetMap(new Dictionary<Seen, Stored> { [Seen.AsFound] = Stored.First, [Seen.AsLeft] = Stored.Second });
    }

    public class EnumMapperTests
    {
        [Fact]
        public void Enum_mapper_uses_the_registered_mapper_forward_or_backward_and_refuses_unknown_pairs()
        {
            using var container = Containers.New();
            container.Register(Component.For<IEnumMapper<Seen, Stored>>().ImplementedBy<SeenToStoredMapper>());
            var mapper = container.Resolve<IEnumMapper>();

            Assert.Equal(Stored.First | Stored.Second, mapper.Convert<Seen, Stored>(Seen.AsFound | Seen.AsLeft));
            Assert.Equal(Seen.AsLeft, mapper.Convert<Stored, Seen>(Stored.Second));
            Assert.Throws<ArgumentException>(() => mapper.Convert<Seen, Unmapped>(Seen.AsFound));
        }
    }
}
