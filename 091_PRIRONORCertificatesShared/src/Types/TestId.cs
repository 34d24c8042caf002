/*
 * Identifies a test by a Guid and a certificate stage as an immutable value object. Instances come
 * only from Create, which runs Validate and yields either the TestId or the validation errors.
 * Equality and ordering use Id, then Stage. A TestId also equals a bare CertificateStage that
 * matches its Stage.
 */
namespace PRIRONOR.Certificates.Shared.Types;

using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;

public class TestId : ValueObject,
    IEquatable<TestId>,
    IEquatable<CertificateStage>,
    IComparable<TestId>
{
    public Guid Id { get; }

    public CertificateStage Stage { get; }

    private TestId(Guid id, CertificateStage stage)
    {
        this.Id = id;
        this.Stage = stage;
    }

    public override string ToString()
    {
        return $"TestId:({this.Id}, {this.Stage})";
    }

    /// <summary>
    /// When either check fails, the validation state is returned as the error; the constructor runs
    /// only on success.
    /// </summary>
    public static Result<TestId, IValidationState> Create(Guid id, CertificateStage stage)
    {
        return Validate(id, stage)
            .Map(() => new TestId(id, stage));
    }

    public static Result<Unit, IValidationState> Validate(Guid id, CertificateStage stage)
    {
        // Both checks run and add their errors to one state, so an empty Guid and a None stage can
        // be reported together.
        return ValidationStateBuilder.Pure()
            .AppendErrors(id.AutoRequireArgument(nameof(id)).MustNot(x => x == Guid.Empty, "Id must not be empty").Errors)
            .AppendErrors(stage.AutoRequireArgument(nameof(stage)).MustNot(x => x == CertificateStage.None, "Certificate stage must not be set").Errors);
    }

    #region ValueObject members

    /// <summary>
    /// Orders by Id and uses Stage only when the Ids tie; any instance sorts after null.
    /// </summary>
    public int CompareTo(TestId other)
    {
        if (other is null) return 1;
        var byId = this.Id.CompareTo(other.Id);
        return byId != 0 ? byId : this.Stage.CompareTo(other.Stage);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.Id;
        yield return this.Stage;
    }

    /// <summary>
    /// A boxed CertificateStage is compared with Stage alone, ignoring Id.
    /// </summary>
    public override bool Equals(object? obj) =>
        obj is TestId test ? this.Equals(test) :
            obj is CertificateStage stage ? this.Equals(stage) :
            base.Equals(obj);
    public override int GetHashCode() => base.GetHashCode();

    #endregion

    #region IEquatable members

    public bool Equals(TestId? other) => base.Equals(other);
    /// <summary>
    /// Matches on Stage only, so TestId(g, s) equals s for any g.
    /// </summary>
    public bool Equals(CertificateStage other) => other == this.Stage;
    
    /// <summary>
    /// Goes through object.Equals, which gives false for a null TestId and otherwise reaches
    /// Equals(object) and then Equals(CertificateStage).
    /// </summary>
    public static bool operator ==(CertificateStage left, TestId? right) => Equals(right, left);
    public static bool operator !=(CertificateStage left, TestId? right) => !Equals(right, left);
    public static bool operator ==(TestId? left, CertificateStage right) => Equals(left, right);
    public static bool operator !=(TestId? left, CertificateStage right) => !Equals(left, right);
    
    #endregion
}
