/*
 * Abstract base carrying the TestId that every test log shares.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using System;

public abstract class TestLog {

    #region Simple Properties

    public Guid TestId { get; set; }

    #endregion

}
