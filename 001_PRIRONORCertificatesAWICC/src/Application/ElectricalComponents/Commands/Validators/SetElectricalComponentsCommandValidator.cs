/*
 * Uses FluentValidation to check the set-electrical-components command. The DTO must be present,
 * and when it is, each of its five parts (Ipc, Loadcell, Motor, Rtc, Terminal) must also be
 * non-null.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Commands.Validators
{
    using FluentValidation;
    using PRIRONOR.Certificates.DDD.Core.Application.Validation;

    public class SetElectricalComponentsCommandValidator: FluentRequestValidator<SetElectricalComponentsCommand>
    {
        public SetElectricalComponentsCommandValidator()
        {
            RuleFor(x => x.ElectricalComponents)
                .NotNull();

            // Each When guard runs its nested rule only when the DTO exists, so a null DTO yields
            // just the single NotNull failure above and none for its parts.
            When(x => x.ElectricalComponents != null, () =>
            {
                RuleFor(x => x.ElectricalComponents.Ipc)
                    .NotNull();
            });

            When(x => x.ElectricalComponents != null, () =>
            {
                RuleFor(x => x.ElectricalComponents.Loadcell)
                    .NotNull();
            });

            When(x => x.ElectricalComponents != null, () =>
            {
                RuleFor(x => x.ElectricalComponents.Motor)
                    .NotNull();
            });

            When(x => x.ElectricalComponents != null, () =>
            {
                RuleFor(x => x.ElectricalComponents.Rtc)
                    .NotNull();
            });

            When(x => x.ElectricalComponents != null, () =>
            {
                RuleFor(x => x.ElectricalComponents.Terminal)
                    .NotNull();
            });
        }
    }
}
