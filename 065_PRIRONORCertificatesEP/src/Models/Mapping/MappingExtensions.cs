/*
 * Translates between the shared enumerations and their EP-specific spec counterparts in both
 * directions, and flattens an EpCertificateModel into an EpSpecData record. Flag enumerations are
 * translated bit by bit, while single-value enumerations go through switches that throw on any
 * value they do not list. ToSpecData fills the header fields of the record and then passes the
 * tests of one certificate stage to MapTests. MapTests appends one TestSetupSpec per test to
 * spec.Tests. The private ToDisplayModeSpec is used only inside ToSpecData; FromDisplayModeSpec is
 * its public reverse.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Models.Mapping
{
    /// <summary>
    /// Helper class that provides mapping extensions for certificate mapping.
    /// </summary>
    public static class MappingExtensions
    {
        /// <summary>
        /// Maps shared <see cref="TestTypes"/> flags to EP-specific enumeration (that should be long living)
        /// </summary>
        /// <param name="types"><see cref="TestTypes"/> flags to map</param>
        /// <returns>Mapped EP-specific enumeration</returns>
        public static TestTypesSpec ToTestTypesSpec(this TestTypes types)
        {
            // Starts from None, so an input with none of the four recognised flags maps to None,
            // and any other bits set in the input are dropped. For example, Repeatability |
            // Linearity gives TestTypesSpec.Repeatability | TestTypesSpec.Linearity.
            var res = TestTypesSpec.None;

            if (types.HasFlag(TestTypes.Repeatability))
            {
                res |= TestTypesSpec.Repeatability;
            }

            if (types.HasFlag(TestTypes.Eccentricity))
            {
                res |= TestTypesSpec.Eccentricity;
            }

            if (types.HasFlag(TestTypes.Linearity))
            {
                res |= TestTypesSpec.Linearity;
            }

            if (types.HasFlag(TestTypes.Sensitivity))
            {
                res |= TestTypesSpec.Sensitivity;
            }

            return res;
        }

        /// <summary>
        /// Maps EP-specific enumeration (that should be long living) to shared <see cref="TestTypes"/> flags
        /// </summary>
        /// <param name="types">EP-specific enumeration of test types to map</param>
        /// <returns>Mapped <see cref="TestTypes"/> flags</returns>
        public static TestTypes ToTestTypes(this TestTypesSpec types)
        {
            // Mirrors ToTestTypesSpec flag for flag, so a round trip through both methods keeps
            // exactly the Repeatability, Eccentricity, Linearity and Sensitivity bits and drops
            // all others.
            var res = TestTypes.None;

            if (types.HasFlag(TestTypesSpec.Repeatability))
            {
                res |= TestTypes.Repeatability;
            }

            if (types.HasFlag(TestTypesSpec.Eccentricity))
            {
                res |= TestTypes.Eccentricity;
            }

            if (types.HasFlag(TestTypesSpec.Linearity))
            {
                res |= TestTypes.Linearity;
            }

            if (types.HasFlag(TestTypesSpec.Sensitivity))
            {
                res |= TestTypes.Sensitivity;
            }

            return res;
        }

        /// <summary>
        /// Maps shared <see cref="PlatformShape"/> to EP-specific enumeration <see cref="PlatformShapeSpec"/>
        /// </summary>
        /// <param name="platformShape">Shared input enumeration <see cref="PlatformShape"/></param>
        /// <returns>EP-specific enumeration <see cref="PlatformShapeSpec"/></returns>
        public static PlatformShapeSpec ToShapeSpec(this PlatformShape platformShape)
        {
            // Maps each shape one-to-one by name. Any value not listed, such as an integer cast to
            // PlatformShape that is not a named member, reaches the default branch and throws
            // ArgumentOutOfRangeException naming the parameter and the value.
            switch (platformShape)
            {
                case PlatformShape.Long:
                    return PlatformShapeSpec.Long;
                case PlatformShape.Custom:
                    return PlatformShapeSpec.Custom;
                case PlatformShape.Rectangular:
                    return PlatformShapeSpec.Rectangular;
                case PlatformShape.Triangular:
                    return PlatformShapeSpec.Triangular;
                case PlatformShape.Round:
                    return PlatformShapeSpec.Round;
                default:
                    throw new ArgumentOutOfRangeException(nameof(platformShape), $"Not expected {nameof(PlatformShape)} value: {platformShape}");
            }
        }

        /// <summary>
        /// Maps EP-specific enumeration <see cref="PlatformShapeSpec"/> to shared <see cref="PlatformShape"/>
        /// </summary>
        /// <param name="platformShapeSpec">EP-specific enumeration <see cref="PlatformShapeSpec"/></param>
        /// <returns>Shared output enumeration <see cref="PlatformShape"/></returns>
        public static PlatformShape ToShape(this PlatformShapeSpec platformShapeSpec)
        {
            // Reverse of ToShapeSpec with the same five cases. An unlisted PlatformShapeSpec value
            // throws rather than falling back to a default shape.
            switch (platformShapeSpec)
            {
                case PlatformShapeSpec.Long:
                    return PlatformShape.Long;
                case PlatformShapeSpec.Custom:
                    return PlatformShape.Custom;
                case PlatformShapeSpec.Rectangular:
                    return PlatformShape.Rectangular;
                case PlatformShapeSpec.Triangular:
                    return PlatformShape.Triangular;
                case PlatformShapeSpec.Round:
                    return PlatformShape.Round;
                default:
                    throw new ArgumentOutOfRangeException(nameof(platformShapeSpec), $"Not expected {nameof(PlatformShapeSpec)} value: {platformShapeSpec}");
            }
        }

        /// <summary>
        /// Maps shared <see cref="Position"/> to EP-specific enumeration <see cref="PositionSpec"/>
        /// </summary>
        /// <param name="position">Shared input enumeration <see cref="Position"/></param>
        /// <returns>EP-specific enumeration <see cref="PositionSpec"/></returns>
        public static PositionSpec ToPositionSpec(this Position position)
        {
            // None is mapped explicitly, so an absent position passes through as
            // PositionSpec.None; only a value outside the five listed cases throws.
            switch (position)
            {
                case Position.Back:
                    return PositionSpec.Back;
                case Position.Front:
                    return PositionSpec.Front;
                case Position.Left:
                    return PositionSpec.Left;
                case Position.Right:
                    return PositionSpec.Right;
                case Position.None:
                    return PositionSpec.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(position), $"Not expected {nameof(Position)} value: {position}");
            }
        }

        /// <summary>
        /// Maps EP-specific enumeration <see cref="PositionSpec"/> to shared <see cref="Position"/>
        /// </summary>
        /// <param name="positionSpec">EP-specific enumeration <see cref="PositionSpec"/></param>
        /// <returns>Shared output enumeration <see cref="Position"/></returns>
        public static Position ToPosition(this PositionSpec positionSpec)
        {
            // Reverse of ToPositionSpec, including the explicit None case.
            switch (positionSpec)
            {
                case PositionSpec.Back:
                    return Position.Back;
                case PositionSpec.Front:
                    return Position.Front;
                case PositionSpec.Left:
                    return Position.Left;
                case PositionSpec.Right:
                    return Position.Right;
                case PositionSpec.None:
                    return Position.None;
                default:
                    throw new ArgumentOutOfRangeException(nameof(positionSpec), $"Not expected {nameof(PositionSpec)} value: {positionSpec}");
            }
        }

        /// <summary>
        /// Maps shared <see cref="CertificateStage"/> to EP-specific enumeration <see cref="CertificateStageSpec"/>
        /// </summary>
        /// <param name="stage">Shared input enumeration <see cref="CertificateStage"/></param>
        /// <returns>EP-specific enumeration <see cref="CertificateStageSpec"/></returns>
        public static CertificateStageSpec ToStateSpec(this CertificateStage stage)
        {
            // Only AsFound and AsLeft are accepted. Any other stage value throws
            // ArgumentOutOfRangeException.
            switch (stage)
            {
                case CertificateStage.AsFound:
                    return CertificateStageSpec.AsFound;
                case CertificateStage.AsLeft:
                    return CertificateStageSpec.AsLeft;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stage), $"Not expected {nameof(CertificateStage)} value: {stage}");
            }
        }

        /// <summary>
        /// Maps EP-specific enumeration <see cref="CertificateStageSpec"/> to shared <see cref="CertificateStage"/>
        /// </summary>
        /// <param name="stageSpec">EP-specific enumeration <see cref="CertificateStageSpec"/></param>
        /// <returns>Shared output enumeration <see cref="CertificateStage"/></returns>
        public static CertificateStage ToStage(this CertificateStageSpec stageSpec)
        {
            // Reverse of ToStateSpec; the same two stages are accepted and anything else throws.
            switch (stageSpec)
            {
                case CertificateStageSpec.AsFound:
                    return CertificateStage.AsFound;
                case CertificateStageSpec.AsLeft:
                    return CertificateStage.AsLeft;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stageSpec), $"Not expected {nameof(CertificateStageSpec)} value: {stageSpec}");
            }
        }

        /// <summary>
        /// Maps EP domain model <see cref="EpCertificateModel"/> to EP-specific specification format <see cref="EpSpecData"/>
        /// </summary>
        /// <param name="certificate"><see cref="EpCertificateModel"/> model to map</param>
        /// <param name="storeWeights"><c>true</c> if weight sets should be stored; <c>false</c> otherwise</param>
        /// <returns>Mapped specification</returns>
        public static EpSpecData ToSpecData(this EpCertificateModel certificate, bool storeWeights)
        {
            // Only the certificate itself is null-checked. Device, Tests, Customer,
            // Customer.CustomerContact and Tests.DisplayMode are dereferenced directly, so they
            // must be present. Terminal and HighResolutionValue are read with ?., so when they are
            // absent the matching spec fields are null.
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            // When storeWeights is false, SelectedWeightSets is null rather than an empty array.
            // When it is true, the id of every weight set in AvailableWeightSets is copied.
            // DisplayMode.Mode is cast to the shared DeviceDisplayMode before ToDisplayModeSpec,
            // so a mode other than Normal or HighResolution throws NotSupportedException here.
            var spec = new EpSpecData
            {
                DeviceId = certificate.Device.DeviceId,
                CertificateCode = "PHARMA",
                TestsPerformed = certificate.Tests.SelectedTests.ToTestTypesSpec(),
                SelectedWeightSets = storeWeights ? certificate.Tests.AvailableWeightSets.WeightSets
                    .Select(w => new WeightSetIdSpec {EquipNo = w.WeightSet.Id.Value})
                    .ToArray()
                    : null,
                CustomerContact = new CustomerContactSpec
                {
                    Email = certificate.Customer.CustomerContact.Email,
                    Name = certificate.Customer.CustomerContact.Name,
                    Phone = certificate.Customer.CustomerContact.Phone
                },
                TestDisplayMode = new DisplayDetailsSpec
                {
                    DisplayMode = ((PRIRONOR.Certificates.Shared.Domain.Device.DeviceDisplayMode)certificate.Tests.DisplayMode.Mode).ToDisplayModeSpec(),
                    HighResValue = certificate.Tests.DisplayMode.HighResolutionValue?.OriginalValue
                },
                TerminalDetails = new TerminalDetailsSpec
                {
                    AssetNo = certificate.Device.Terminal?.TerminalAssetNumber,
                    Model = certificate.Device.Terminal?.TerminalModel,
                    SerialNo = certificate.Device.Terminal?.TerminalSerialNumber
                },
                Memo = certificate.Memo
            };

            // Only one stage's tests are written into the record. AsLeft wins when both stages
            // exist, AsFound is used only when AsLeft is null, and if both are null the record is
            // returned without any tests.
            if (certificate.Tests.AsLeft != null)
            {
                MapTests(certificate.Tests.AsLeft, spec, CertificateStageSpec.AsLeft);
            }
            else if (certificate.Tests.AsFound != null)
            {
                MapTests(certificate.Tests.AsFound, spec, CertificateStageSpec.AsFound);
            }

            return spec;
        }

        /// <summary>
        /// Maps <see cref="TestsModel"/> to specific <see cref="EpSpecData"/> structure
        /// </summary>
        /// <param name="model">Source EP test model</param>
        /// <param name="spec">Destination EP specific structure</param>
        /// <param name="stage">Stage of test model</param>
        private static void MapTests(TestsModel model, EpSpecData spec, CertificateStageSpec stage)
        {
            // These guards cannot fire when MapTests is called from ToSpecData, because that
            // method passes a non-null stage model and the spec it has just created.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            if (spec == null)
            {
                throw new ArgumentNullException(nameof(spec));
            }

            // Each repeatability entry becomes its own TestSetupSpec with exactly one test point.
            // A null RepeatabilityTests collection simply adds no repeatability tests.
            if (model.RepeatabilityTests != null)
            {
                foreach (var repeat in model.RepeatabilityTests.Values)
                {
                    // Guid.NewGuid gives every test a fresh Id on each call, so mapping the same
                    // certificate twice produces records whose test ids differ.
                    var test = new TestSetupSpec
                    {
                        Stage = stage,
                        Id = Guid.NewGuid(),
                        Type = TestTypeSpec.Repeatability
                    };

                    // A missing TareVessel stays null in the record. A missing SmallestNetWeight
                    // becomes 0 through GetValueOrDefault before the cast to decimal, so in the
                    // output a missing value cannot be told apart from an explicit zero. Position
                    // comes from the point's PointId.PointNo.
                    test.TestPoints.Add(new RepeatabilityTestPointSpec
                    {
                        Title = repeat.Title,
                        TareVessel = 
                            repeat.Point.TareVessel == null 
                                ? null
                                : new TareVesselSpec
                                {
                                    Id = repeat.Point.TareVessel.Id,
                                    Desc = repeat.Point.TareVessel.Description
                                },
                        SmallestNetWeight = (decimal)repeat.Point.SmallestNetWeight.GetValueOrDefault(),
                        Load = new TestLoadSpec
                        {
                            Load = repeat.Point.TestLoad.TestLoadValue,
                            Cmv = repeat.Point.TestLoad.Cmv
                        },
                        Position  = repeat.Point.PointId.PointNo,
                        Tare = repeat.Point.Tare
                    });

                    // The test is added after its point is filled, and tests are appended in model
                    // enumeration order, so the position of each test in spec.Tests follows the
                    // order of RepeatabilityTests.Values.
                    spec.Tests.Add(test);
                }
            }

            // Eccentricity is a single test with one point whose Position is fixed at 1. Shape and
            // Receptor go through ToShapeSpec and ToPositionSpec, so an unmapped value throws and
            // aborts the whole ToSpecData call.
            if (model.Eccentricity != null)
            {
                var e = model.Eccentricity;

                var test = new TestSetupSpec
                {
                    Stage = stage,
                    Id = Guid.NewGuid(),
                    Type = TestTypeSpec.Eccentricity
                };

                // UseTare is copied as a flag here, whereas the repeatability, linearity and
                // sensitivity points copy a Tare value instead.
                test.TestPoints.Add(new EccentricityTestPointSpec
                {
                    Shape = e.Point.Shape.ToShapeSpec(),
                    LoadReceptor = e.Point.Receptor.ToPositionSpec(),
                    Load = new TestLoadSpec
                    {
                        Load = e.Point.TestLoad.TestLoadValue,
                        Cmv = e.Point.TestLoad.Cmv
                    },
                    Position = 1,
                    UseTare = e.Point.UseTare
                });

                spec.Tests.Add(test);
            }

            // Unlike repeatability, linearity produces one TestSetupSpec that holds all of its
            // points. The points keep the enumeration order of Points.Values, and each point's
            // Position comes from its own PointId.PointNo.
            if (model.Linearity != null)
            {
                var l = model.Linearity;

                var test = new TestSetupSpec
                {
                    Stage = stage,
                    Id = Guid.NewGuid(),
                    Type = TestTypeSpec.Linearity

                };

                // If Points is empty, the linearity test is still added but with no test points.
                foreach (var point in l.Points.Values)
                {
                    test.TestPoints.Add(new TestPointSetupSpec
                    {
                        Load = new TestLoadSpec
                        {
                            Load = point.TestLoad.TestLoadValue,
                            Cmv = point.TestLoad.Cmv
                        },
                        Position = point.PointId.PointNo,
                        Tare = point.Tare
                    });
                }

                spec.Tests.Add(test);
            }

            // Sensitivity, like eccentricity, is one test with a single point at fixed Position 1.
            // It uses the plain TestPointSetupSpec with load, CMV and tare.
            if (model.Sensitivity != null)
            {
                var s = model.Sensitivity;

                var test = new TestSetupSpec
                {
                    Stage = stage,
                    Id = Guid.NewGuid(),
                    Type = TestTypeSpec.Sensitivity

                };

                test.TestPoints.Add(new TestPointSetupSpec
                {
                    Load = new TestLoadSpec
                    {
                        Load = s.Point.TestLoad.TestLoadValue,
                        Cmv = s.Point.TestLoad.Cmv
                    },
                    Position = 1,
                    Tare = s.Point.Tare
                });

                spec.Tests.Add(test);
            }

        }

        /// <summary>
        /// Maps shared <see cref="DeviceDisplayMode"/> to its EP-specific representation (<see cref="DeviceDisplayModeSpec"/>)
        /// </summary>
        /// <param name="mode">Source <see cref="DeviceDisplayMode"/></param>
        /// <returns>EP-specific representation (<see cref="DeviceDisplayModeSpec"/>)</returns>
        private static DeviceDisplayModeSpec ToDisplayModeSpec(this DeviceDisplayMode mode)
        {
            // Private, so it can only be called inside this class. Just Normal and HighResolution
            // are supported. Other values throw NotSupportedException with no message, unlike the
            // other mappers, which throw ArgumentOutOfRangeException with the offending value.
            switch (mode)
            {
                case DeviceDisplayMode.Normal:
                    return DeviceDisplayModeSpec.Normal;
                case DeviceDisplayMode.HighResolution:
                    return DeviceDisplayModeSpec.HighRes;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Maps specification <see cref="DeviceDisplayModeSpec"/> back to shared <see cref="DeviceDisplayMode"/>
        /// </summary>
        /// <param name="mode">Source <see cref="DeviceDisplayModeSpec"/></param>
        /// <returns>Shared representation (<see cref="DeviceDisplayMode"/>)</returns>
        public static DeviceDisplayMode FromDisplayModeSpec(this DeviceDisplayModeSpec mode)
        {
            // Public reverse of ToDisplayModeSpec: HighRes maps back to HighResolution, and any
            // other unlisted value throws NotSupportedException without a message.
            switch (mode)
            {
                case DeviceDisplayModeSpec.Normal:
                    return DeviceDisplayMode.Normal;
                case DeviceDisplayModeSpec.HighRes:
                    return DeviceDisplayMode.HighResolution;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
