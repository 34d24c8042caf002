/*
 * Converts between shared domain values and the stored model, and looks up tests inside stored
 * test details. A Numeric or RangedNumeric becomes a DecimalDisplay whose Value keeps the
 * unrounded original and whose Display list holds rounded, formatted entries; ToNumeric rebuilds a
 * Numeric from the entry marked as default. Nullable overloads return null for null and otherwise
 * delegate to the non-nullable ones. The enum mappers throw on any value they do not list.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.ISFS.Drawings.Contracts.Input;


namespace PRIRONOR.Certificates.EP.Storage.Extensions {
    public static class StorageExtensions {
        /// <summary>
        /// Maps each shared value source to the stored one of the same name; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ValueSource ToValueSource(this Shared.Enums.ValueSource mode) {
            switch (mode) {
                case Shared.Enums.ValueSource.ManualInput:
                    return ValueSource.ManualInput;
                case Shared.Enums.ValueSource.DirectConn:
                    return ValueSource.DirectConn;
                case Shared.Enums.ValueSource.Import:
                    return ValueSource.Import;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), $"Not expected {nameof(Shared.Enums.ValueSource)} value: {mode}");
            }
        }

        /// <summary>
        /// Maps the shared display mode onto the stored one; any value other than Normal or
        /// HighResolution throws rather than being stored silently.
        /// </summary>
        public static DeviceDisplayMode ToDisplayMode(this Shared.Domain.Device.DeviceDisplayMode mode) {
            switch (mode) {
                case Shared.Domain.Device.DeviceDisplayMode.Normal:
                    return DeviceDisplayMode.Normal;
                case Shared.Domain.Device.DeviceDisplayMode.HighResolution:
                    return DeviceDisplayMode.HighRes;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), $"Not expected {nameof(Shared.Domain.Device.DeviceDisplayMode)} value: {mode}");
            }
        }

        public static DecimalDisplay ToDisplay(this Numeric? numeric) {
            if (numeric == null) {
                return null;
            }
            return numeric.Value.ToDisplay();
        }

        /// <summary>
        /// The display list gets one unnamed entry holding the rounded value, format and formatted
        /// text, while Value keeps the unrounded original.
        /// </summary>
        public static DecimalDisplay ToDisplay(this Numeric numeric) {
            return new DecimalDisplay {
                Value = numeric.OriginalValue,
                Display = {
                    new DisplayValueInfo {
                        Value = numeric.RoundedValue,
                        FormattedValue = numeric.FormattedValue,
                        Format = numeric.Format,
                        Name = null,
                    },
                }
            };
        }

        /// <summary>
        /// Goes through the private generic builder so that the plain display and the indication
        /// share one construction path.
        /// </summary>
        public static DecimalDisplay ToDisplay(this RangedNumeric? numeric) {
            if (numeric == null) {
                return null;
            }
            return numeric.Value.ToDisplay<DecimalDisplay>();
        }

        public static DecimalDisplay ToDisplay(this RangedNumeric numeric) {
            return numeric.ToDisplay<DecimalDisplay>();
        }

        public static Indication ToIndication(this RangedNumeric? numeric, int number) {
            if (numeric == null) {
                return null;
            }
            return numeric.Value.ToIndication(number);
        }

        /// <summary>
        /// Builds the common display shape and then adds the indication number and range number;
        /// RangeNo stays null when the numeric has no RangeId.
        /// </summary>
        public static Indication ToIndication(this RangedNumeric numeric, int number) {
            var result = numeric.ToDisplay<Indication>();
            result.IndicationNumber = number;
            result.RangeNo = numeric.RangeId?.RangeNo;
            return result;
        }

        /// <summary>
        /// Zero becomes null, null stays null, and any other value is returned as a decimal, e.g. 0
        /// gives null and 2.5 gives 2.5.
        /// </summary>
        public static decimal? GetNonZeroOrDefaultValue(this RangedNumeric? numeric) {
            return numeric != 0m ? numeric : null;
        }

        private static T ToDisplay<T>(this RangedNumeric? numeric)
            where T : DecimalDisplay, new() {
            if (numeric == null) {
                return null;
            }
            return numeric.Value.ToDisplay<T>();
        }

        /// <summary>
        /// The new() constraint lets the same initializer produce either a DecimalDisplay or an
        /// Indication with an identical single unnamed display entry.
        /// </summary>
        private static T ToDisplay<T>(this RangedNumeric numeric)
            where T : DecimalDisplay, new() {
            var result = new T {
                Value = numeric.OriginalValue,
                Display = {
                    new DisplayValueInfo {
                        Value = numeric.RoundedValue,
                        FormattedValue = numeric.FormattedValue,
                        Format = numeric.Format,
                        Name = null,
                    },
                }
            };
            return result;
        }

        public static RangedNumeric? ToRangedNumeric(this Indication display) {
            if (display == null) {
                return null;
            }
            // The ! is sound because ToNumeric returns null only for a null display, which was
            // ruled out above; the range id is set only when RangeNo has a value.
            return RangedNumeric.Create(display.ToNumeric()!.Value, rangeId: display.RangeNo.HasValue ? WeighingRangeId.Create(display.RangeNo.Value).Value : null);
        }

        public static RangedNumeric? ToRangedNumeric(this DecimalDisplay display) {
            if (display == null) {
                return null;
            }
            return RangedNumeric.Create(display.ToNumeric()!.Value);
        }

        public static Numeric? ToNumeric(this DecimalDisplay display) {
            if (display == null) {
                return null;
            }
            // With a non-empty list, exactly one entry must be marked default, because Single
            // throws when none or more than one is marked. The Numeric is rebuilt from the
            // original value plus that entry's rounded value, the position of its last significant
            // fractional digit, its format and its formatted text. A null or empty list gives a
            // Numeric built from the original value alone.
            if (display.Display?.Any() ?? false) {
                var defaultDisplay = display.Display.Single(d => d.IsDefault);
                return new Numeric(display.Value, defaultDisplay.Value, defaultDisplay.Value.GetLastSignificantFractionalDigitPosition(), defaultDisplay.Format, defaultDisplay.FormattedValue);
            } else {
                return Numeric.Create(display.Value);
            }
        }

        /// <summary>
        /// A null numeric leaves the display unchanged and returns it as is.
        /// </summary>
        public static DecimalDisplay AddDisplay(this DecimalDisplay display, Numeric? numeric, string name) {
            if (numeric == null) {
                return display;
            }
            return display.AddDisplay(numeric.Value, name);
        }

        public static DecimalDisplay AddDisplay(this DecimalDisplay display, Numeric numeric, string name) {
            if (display == null) {
                throw new ArgumentNullException(nameof(display));
            }
            // Every entry must describe the same raw number, so a numeric whose original value
            // differs from display.Value is rejected instead of being added.
            if (display.Value != numeric.OriginalValue) {
                throw new ArgumentException($"Numeric value ({numeric.OriginalValue}) differs from display original value ({display.Value})", nameof(numeric));
            }
            // Names match ignoring case, so "Gross" updates an entry named "gross". A null name
            // also matches an entry whose Name is null, so passing null overwrites the unnamed
            // entry that ToDisplay creates.
            var defaultDisplayValue = display.Display.FirstOrDefault(d => String.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
            if (defaultDisplayValue != null) {
                defaultDisplayValue.Value = numeric.RoundedValue;
                defaultDisplayValue.Format = numeric.Format;
                defaultDisplayValue.FormattedValue = numeric.FormattedValue;
            } else {
                // The new entry is added under the name passed in.
                display.Display.Add(new DisplayValueInfo {
                    Value = numeric.RoundedValue,
                    FormattedValue = numeric.FormattedValue,
                    Format = numeric.Format,
                    Name = name,
                });
            }
            // The same instance is returned so calls can be chained.
            return display;
        }

        public static decimal GetReadability(this WeighingDevice device, decimal load, decimal tare) {
            if (device == null) {
                throw new ArgumentNullException(nameof(device));
            }

            // For a weighbridge the capacity check uses load plus tare, and for other instruments
            // the load alone.
            var checkLoad = device.InstrumentType == InstrumentType.Weighbridge ? load + tare : load;
            // Last takes the final range in list order whose capacity is at least the check load.
            // For example, with capacities 60, 150 and 300, a weighbridge load of 100 and a tare
            // of 20 give 120; ranges 150 and 300 match, and the d value of the 300 range is
            // returned. If no range is large enough, Last throws InvalidOperationException.
            return device.Ranges.Last(x => checkLoad <= x.Capacity.Value).DValue.Value;
        }

        public static decimal GetRounded(this DecimalDisplay display) {
            if (display == null) {
                throw new ArgumentNullException(nameof(display));
            }
            // Uses the default entry's rounded value and falls back to the unrounded Value when
            // there is no list or no default entry.
            var rounded = display.Display?.FirstOrDefault(d => d.IsDefault)?.Value;
            return rounded ?? display.Value;
        }

        public static decimal GetUnrounded(this DecimalDisplay display) {
            if (display == null) {
                throw new ArgumentNullException(nameof(display));
            }
            return display.Value;
        }

        public static decimal GetRounded(this TestLoad load) {
            if (load == null) {
                throw new ArgumentNullException(nameof(load));
            }
            // A null Load reaches the DecimalDisplay overload, which throws ArgumentNullException.
            return load.Load.GetRounded();
        }

        public static decimal GetUnrounded(this TestLoad load) {
            if (load == null) {
                throw new ArgumentNullException(nameof(load));
            }
            return load.Load.GetUnrounded();
        }

        /// <summary>
        /// ToPlatter and ToPlatform are exact inverses over the five listed shapes, e.g. Octangle
        /// gives Square and Square gives Octangle; any other value throws NotSupportedException.
        /// </summary>
        public static PlatterShape ToPlatter(this PlatformShape shape) {
            switch (shape) {
                case PlatformShape.Rectangle: return PlatterShape.Rectangle;
                case PlatformShape.Octangle: return PlatterShape.Square;
                case PlatformShape.Circle: return PlatterShape.Oval;
                case PlatformShape.Hexangle: return PlatterShape.Round;
                case PlatformShape.Freeform: return PlatterShape.Free;
                default: throw new NotSupportedException($"{shape}");
            }
        }

        public static PlatformShape ToPlatform(this PlatterShape shape) {
            switch (shape) {
                case PlatterShape.Rectangle: return PlatformShape.Rectangle;
                case PlatterShape.Square: return PlatformShape.Octangle;
                case PlatterShape.Oval: return PlatformShape.Circle;
                case PlatterShape.Round: return PlatformShape.Hexangle;
                case PlatterShape.Free: return PlatformShape.Freeform;
                default: throw new NotSupportedException($"{shape}");
            }
        }

        /// <summary>
        /// ToPosition and ToFrontOfReceptor are inverses over the four sides; any other value
        /// throws NotSupportedException.
        /// </summary>
        public static Position ToPosition(this FrontOfLoadReceptor position) {
            switch (position) {
                case FrontOfLoadReceptor.Back: return Position.Back;
                case FrontOfLoadReceptor.Right: return Position.Right;
                case FrontOfLoadReceptor.Left: return Position.Left;
                case FrontOfLoadReceptor.Front: return Position.Front;
                default: throw new NotSupportedException($"{position}");
            }
        }

        public static FrontOfLoadReceptor ToFrontOfReceptor(this Position position) {
            switch (position) {
                case Position.Back: return FrontOfLoadReceptor.Back;
                case Position.Left: return FrontOfLoadReceptor.Left;
                case Position.Right: return FrontOfLoadReceptor.Right;
                case Position.Front: return FrontOfLoadReceptor.Front;
                default: throw new NotSupportedException($"{position}");
            }
        }

        public static LinearityTestPoint FindLinearityPoint(this TestsDetails testsDetails, Shared.Types.TestPointId pointId) {
            if (testsDetails == null) {
                throw new ArgumentNullException(nameof(testsDetails));
            }
            if (pointId == null) {
                throw new ArgumentNullException(nameof(pointId));
            }

            // Sections are tried in a fixed order: AsFound linearity, AsLeft linearity, AsFound
            // sensitivity, AsLeft sensitivity. Both the test id and the stage must match. Once a
            // section matches, a missing point number returns null without trying the later
            // sections.
            if (testsDetails.AsFound?.Linearity?.TestId == pointId.TestId.Id && pointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound) {
                return testsDetails.AsFound.Linearity.Points.FirstOrDefault(x => x.PointNumber == pointId.PointNo);
            }
            if (testsDetails.AsLeft?.Linearity?.TestId == pointId.TestId.Id && pointId.TestId.Stage == Shared.Enums.CertificateStage.AsLeft) {
                return testsDetails.AsLeft.Linearity.Points.FirstOrDefault(x => x.PointNumber == pointId.PointNo);
            }
            if (testsDetails.AsFound?.Sensitivity?.TestId == pointId.TestId.Id && pointId.TestId.Stage == Shared.Enums.CertificateStage.AsFound) {
                return testsDetails.AsFound.Sensitivity.Points.FirstOrDefault(x => x.PointNumber == pointId.PointNo);
            }
            if (testsDetails.AsLeft?.Sensitivity?.TestId == pointId.TestId.Id && pointId.TestId.Stage == Shared.Enums.CertificateStage.AsLeft) {
                return testsDetails.AsLeft.Sensitivity.Points.FirstOrDefault(x => x.PointNumber == pointId.PointNo);
            }
            return null;
        }

        public static LinearityTest FindTest(this TestsDetails testsDetails, Shared.Types.TestId testId) {
            if (testsDetails == null) {
                throw new ArgumentNullException(nameof(testsDetails));
            }
            if (testId == null) {
                throw new ArgumentNullException(nameof(testId));
            }
            // The stage is not checked here, so if AsFound and AsLeft hold tests with the same id,
            // the AsFound test is returned. Sensitivity tests are returned through the same
            // LinearityTest type.
            if (testsDetails.AsFound?.Linearity?.TestId == testId.Id) {
                return testsDetails.AsFound.Linearity;
            }
            if (testsDetails.AsLeft?.Linearity?.TestId == testId.Id) {
                return testsDetails.AsLeft.Linearity;
            }
            if (testsDetails.AsFound?.Sensitivity?.TestId == testId.Id) {
                return testsDetails.AsFound.Sensitivity;
            }
            if (testsDetails.AsLeft?.Sensitivity?.TestId == testId.Id) {
                return testsDetails.AsLeft.Sensitivity;
            }
            return null;
        }

        public static RepeatabilityTest FindRepeatabilityTest(this TestsDetails testsDetails, Shared.Types.TestId testId) {
            if (testsDetails == null) {
                throw new ArgumentNullException(nameof(testsDetails));
            }
            if (testId == null) {
                throw new ArgumentNullException(nameof(testId));
            }
            // The stage picks the list, and the first repeatability test with a matching id is
            // returned; a missing section or list, or any other stage, gives null.
            if (testId.Stage == Shared.Enums.CertificateStage.AsFound) {
                return testsDetails.AsFound?.Repeatability?.FirstOrDefault(x => x.TestId == testId.Id);
            }
            if (testId.Stage == Shared.Enums.CertificateStage.AsLeft) {
                return testsDetails.AsLeft?.Repeatability?.FirstOrDefault(x => x.TestId == testId.Id);
            }
            return null;
        }
    }
}
