using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValidationErrors.Errors;
using NorreRo.Common.Domain.Common.ValueObjects;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Xunit;

namespace CommonDomain.Tests
{
    public class DataValidatorTests
    {
        [Fact]
        public async Task Object_is_checked_against_the_specification_registered_for_its_type()
        {
            using var container = Containers.New();
            var validator = container.Resolve<IDataValidator<Form>>();

            var failure = await validator.ValidateAsync(new Form(), CancellationToken.None);
            var success = await validator.ValidateAsync(new Form { Name = "x" }, CancellationToken.None);

            Assert.Equal("name.required", Assert.Single(failure.Error.ToErrors()).ErrorCode);
            Assert.True(success.IsSuccess);
            await Assert.ThrowsAsync<ArgumentNullException>(() => validator.ValidateAsync(null, CancellationToken.None));
        }
    }

    public class CertificateStageTests
    {
        [Fact]
        public void Stages_combine_only_into_a_declared_stage()
        {
            Assert.Same(CertificateStage.AsLeft, CertificateStage.Initial | CertificateStage.AsLeft);
            Assert.Throws<KeyNotFoundException>(() => CertificateStage.AsFound | CertificateStage.AsLeft);
        }

        [Fact]
        public void Stage_is_created_from_a_known_name_only()
        {
            Assert.Same(CertificateStage.Final, CertificateStage.Create("Final").Value);
            var unknown = CertificateStage.Create("Repaired");
            Assert.Equal(GeneralErrors.ValueNotSupportedErrorCode, Assert.Single(unknown.Error.ToErrors()).ErrorCode);
        }
    }

    public class Balance : EquipmentEntity
    {
        public Balance(long id) { Id = EquipmentId.Create(id).Value; }
    }

    public class BalanceMapper : ITypeMapper<long, Result<Balance, IValidationState>>
    {
        public Result<Balance, IValidationState> Map(long source) => EquipmentId.Validate(source).Map(_ => new Balance(source));
        public Result<Balance, IValidationState> Map(long source, Result<Balance, IValidationState> initial) => Map(source);
    }

    public class EquipmentHolder : EquipmentHolder<long, Balance>
    {
        public EquipmentHolder() : base(new BalanceMapper()) { }
        public Balance Held => Item;
    }

    public class TitratorRuleTests
    {
        [Fact]
        public void Equipment_that_fails_validation_leaves_the_held_equipment_in_place()
        {
            var holder = new EquipmentHolder();

            Assert.True(holder.SetEquipment(7).IsSuccess);
            Assert.True(holder.SetEquipment(0).IsFailure);

            Assert.Equal(7, holder.Held.Id.Value);
        }


        [Fact]
        public void Component_id_refuses_the_empty_guid()
        {
            var id = Guid.NewGuid();

            Assert.Equal(id, ComponentId.Create(id).Value.Value);
            Assert.True(ComponentId.Create(Guid.Empty).IsFailure);
        }
    }
}
