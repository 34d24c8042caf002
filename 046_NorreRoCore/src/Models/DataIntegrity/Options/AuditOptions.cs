using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.Core.Models.DataIntegrity.Options
{
    /// <summary>
    /// An option handed to an audit (as the audit command's parameter) that changes how it audits.
    /// </summary>
    public interface IAuditOption
    {
    }

    /// <summary>
    /// Several options handed on as one; audits may append more. Null options are left out.
    /// </summary>
    public class AuditOptions : IAuditOption, IEnumerable<IAuditOption>
    {
        public AuditOptions(params IAuditOption[] options)
            : this((IEnumerable<IAuditOption>)options)
        {
        }

        public AuditOptions(IEnumerable<IAuditOption> options)
        {
            Options = options.Where(x => x != null).ToList();
        }

        public List<IAuditOption> Options { get; }

        public IEnumerator<IAuditOption> GetEnumerator() => Options.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The reason for the change is already known, so the audit does not ask for it.</summary>
    public record WithAuditReasonProvided(ValueChangeReason Reason) : IAuditOption;

    /// <summary>The change is audited even when the value did not change.</summary>
    public record WithAuditRequired : IAuditOption;

    /// <summary>Leaving the field by navigation does not require the audit.</summary>
    public record WithNavigationNotRequired : IAuditOption;

    /// <summary>A confirmation time already set on the reading is kept.</summary>
    public record PreserveConfirmTimeWhenExists : IAuditOption;

    /// <summary>Audits only when an audit was already requested for the reading.</summary>
    public record WhenAuditAlreadyRequested : IAuditOption;

    /// <summary>The audits after the one that appends this are skipped.</summary>
    public record StopAudit : IAuditOption;

    /// <summary>The change is within the current change limit, so it is not counted against the limit.</summary>
    public record WithinCurrentChangeLimit : IAuditOption;
}
