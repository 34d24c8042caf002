namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels
{
  using System;
  using System.Collections.ObjectModel;
  using NorreRo.Common.Domain.Common.ValueObjects;
  using PRIRONOR.Certificates.Shared.Extensions;
  using PRIRONOR.Certificates.Shared.Types;

  /// <summary>
  ///   Correction factor read model.
  /// </summary>
  public class CorrectionFactorReadModel
  {
    /// <summary>
    ///   Gets or sets the global correction factor as found.
    /// </summary>
    public Numeric? GlobalCorrectionFactorAsFound { get; set; }

    /// <summary>
    ///   Gets or sets the Global Correction factor as left.
    /// </summary>
    public Numeric? GlobalCorrectionFactorAsLeft { get; set; }

    /// <summary>
    ///   Gets or sets the recommended Global Correction factor.
    /// </summary>
    public Numeric? RecommendedGlobalCorrectionFactor { get; set; }

    /// <summary>
    ///   Gets or sets the correction factor indications.
    /// </summary>
    public ReadOnlyCollection<CorrectionFactorIndicationReadModel> CorrectionFactorIndications { get; set; }

    /// <summary>
    ///   Gets or sets the Id.
    /// </summary>
    public CorrectionFactorIdentityReadModel Id { get; set; }
  }

  /// <summary>
  ///   Correction factor identity read model.
  /// </summary>
  public class CorrectionFactorIdentityReadModel
  {
    /// <summary>
    ///   Gets or sets the lane number.
    /// </summary>
    public int LaneNumber { get; set; }

    /// <summary>
    ///   Gets or sets the conveyor number.
    /// </summary>
    public int ConveyorNumber { get; set; }
  }

  /// <summary>
  ///   Correction factor indication read model.
  /// </summary>
  public class CorrectionFactorIndicationReadModel
  {
    /// <summary>
    ///   Gets or sets the Id.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    ///   Gets or sets the Article Id.
    /// </summary>
    public string ArticleId { get; set; }

    /// <summary>
    ///   Gets or sets the weight.
    /// </summary>
    public Numeric? Weight { get; set; }

    /// <summary>
    ///   Gets or sets the As Found.
    /// </summary>
    public Numeric? AsFound { get; set; }

    /// <summary>
    ///   Gets or sets the recommended correction factor.
    /// </summary>
    public Numeric? RecommendedCorrectionFactor { get; set; }

    /// <summary>
    ///   Gets or sets the As Left.
    /// </summary>
    public Numeric? AsLeft { get; set; }

    /// <summary>
    ///   Gets or sets a value indicating whether as left required.
    /// </summary>
    public bool AsLeftRequired { get; set; }
  }

  /// <summary>
  ///   Correction factor spec data read model.
  /// </summary>
  public class CorrectionFactorSpecDataReadModel
  {
    /// <summary>
    ///   Gets or sets the Lane number.
    /// </summary>
    public int LaneNumber { get; set; }

    /// <summary>
    ///   Gets or sets the Conveyor number.
    /// </summary>
    public int ConveyorNumber { get; set; }

    /// <summary>
    ///   Gets or sets the Global Correction Factor as found.
    /// </summary>
    public decimal? GlobalCorrectionFactorAsFound { get; set; }

    /// <summary>
    ///   Gets or sets the Global Correction Factor as left.
    /// </summary>
    public decimal? GlobalCorrectionFactorAsLeft { get; set; }

    /// <summary>
    ///   Gets or sets the Correction Factor Indications.
    /// </summary>
    public ReadOnlyCollection<CorrectionFactorIndicationSpecDataReadModel> CorrectionFactorIndications { get; set; }
  }

  /// <summary>
  ///   Correction Factor Indication Spec Data Read Model.
  /// </summary>
  public class CorrectionFactorIndicationSpecDataReadModel
  {
    /// <summary>
    ///   Gets or sets the Article Id.
    /// </summary>
    public string ArticleId { get; set; }

    /// <summary>
    ///   Gets or sets the weight.
    /// </summary>
    public decimal? Weight { get; set; }

    /// <summary>
    ///   Gets or sets the As Found Value.
    /// </summary>
    public decimal? AsFoundValue { get; set; }

    /// <summary>
    ///   Gets or sets the As Left Value.
    /// </summary>
    public decimal? AsLeftValue { get; set; }

    /// <summary>
    ///   Gets or sets a value indicating whether as left required.
    /// </summary>
    public bool AsLeftRequired { get; set; }
  }

  /// <summary>
  ///   Default Correction Factor Indication Read Model.
  /// </summary>
  public record DefaultCorrectionFactorIndicationReadModel(
    Numeric Weight,
    Numeric? AsFoundValue,
    Numeric RecommendedCorrectionFactor,
    Numeric? AsLeftValue,
    bool AsLeftRequired)
  {
    /// <summary>
    ///   Get the Default Correction Factor Indication.
    /// </summary>
    /// <param name="certStage">Certificate Stage.</param>
    /// <returns>Returns an instance of <see cref="DefaultCorrectionFactorIndicationReadModel"/>.</returns>
    public static DefaultCorrectionFactorIndicationReadModel GetDefaultCorrectionFactorIndication(string certStage)
    {
      // Weight and the recommended factor are the same for every stage; only the as-found value,
      // the as-left value and the required flag depend on it. For example, the AsFound stage gives
      // an as-found of 1, no as-left value and not required. The AsLeft stage gives no as-found
      // value, an as-left of 1 and required. Any other stage gives both values as 1 and not
      // required.
      return new DefaultCorrectionFactorIndicationReadModel(
        new Numeric(0, 1),
        GetAsFoundFactor(certStage),
        new Numeric(0, 7),
        GetAsLeftFactor(certStage),
        GetAsLeftRequired(certStage));
    }

    /// <summary>
    /// The as-found value is left empty only when the stage matches the AsLeft name exactly. The
    /// string comparison is ordinal and case-sensitive, so a null, differently cased or unknown
    /// stage still gets a value.
    /// </summary>
    private static Numeric? GetAsFoundFactor(string certificateStage) =>
      certificateStage != CertificateStage.AsLeft.Name ? new Numeric(1M, 7) : null;

    /// <summary>
    /// This mirrors the as-found rule. Only an exact match on the AsFound name leaves the as-left
    /// value empty, so unknown or null stages get a value here too.
    /// </summary>
    private static Numeric? GetAsLeftFactor(string certificateStage) =>
      certificateStage != CertificateStage.AsFound.Name ? new Numeric(1M, 7) : null;

    /// <summary>
    /// This flag is true only for an exact AsLeft match. A null or unknown stage therefore gets an
    /// as-left value without it being marked as required.
    /// </summary>
    private static bool GetAsLeftRequired(string certificateStage) =>
      certificateStage == CertificateStage.AsLeft.Name;
  }
}
