/*
 * Converts PlatformShape values to and from text. Parsing ignores case and accepts both RECTANGLE
 * and SQUARE for Rectangular. Formatting yields one fixed spelling per value. The throwing methods
 * wrap the Try methods and raise ArgumentException whenever a Try method returns false.
 * GetAllElements pairs each enum value with its text through the same formatting path.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public class PlatformShapeEnumConverter : IEnumConverter<PlatformShape>
    {
        /// <summary>
        /// Shared instance. The class holds no state, so one instance serves every caller.
        /// </summary>
        public static readonly PlatformShapeEnumConverter Instance = new PlatformShapeEnumConverter();

        /// <summary>
        /// Throws ArgumentException for null, empty or unrecognised text, including spellings such
        /// as "Triangular" that match the enum name but not the accepted word "TRIANGLE".
        /// </summary>
        public PlatformShape ConvertToEnum(string value)
        {
            if (TryConvertToEnum(value, out var result))
                return result;

            throw new ArgumentException($"Invalid or unsupported value {value}");
        }

        /// <summary>
        /// Throws ArgumentException for a value without a case in TryConvertToString, such as an
        /// undefined number cast to PlatformShape.
        /// </summary>
        public string ConvertToString(PlatformShape value)
        {
            if (TryConvertToString(value, out var result))
                return result;

            throw new ArgumentException($"Invalid or unsupported value {value}");
        }

        
        /// <summary>
        /// Lazily yields one (value, text) pair per defined enum member in declaration order.
        /// Because it calls ConvertToString, enumeration throws on reaching any member that
        /// TryConvertToString does not cover.
        /// </summary>
        public IEnumerable<Tuple<PlatformShape, string>> GetAllElements()
        {
            foreach (PlatformShape value in Enum.GetValues(typeof(PlatformShape)))
            {
                yield return new Tuple<PlatformShape, string>(value, ConvertToString(value));
            
            }
        }

        /// <summary>
        /// Returns false with result set to None both for empty input and for unknown words.
        /// Callers must check the return value rather than the result to tell a failed parse from a
        /// real "None".
        /// </summary>
        public bool TryConvertToEnum(string value, out PlatformShape result)
        {
            if (string.IsNullOrEmpty(value))
            {
                result = PlatformShape.None;
                return false;
            }
            
            // Upper-casing with the invariant culture makes matching case-insensitive without
            // culture-specific rules, so "round", "Round" and "ROUND" all give Round.
            switch (value.ToUpperInvariant())
            {
                case "NONE":
                    result = PlatformShape.None;
                    return true;

                case "LONG":
                    result = PlatformShape.Long;
                    return true;

                case "ROUND":
                    result = PlatformShape.Round;
                    return true;

                case "TRIANGLE":
                    result = PlatformShape.Triangular;
                    return true;
                    
                case "RECTANGLE":
                    result = PlatformShape.Rectangular;
                    return true;

                // "Square" maps to Rectangular as well, so it does not round-trip: formatting the
                // parsed value back gives "Rectangle".
                case "SQUARE":
                    result = PlatformShape.Rectangular;
                    return true;
                
                case "CUSTOM":
                    result = PlatformShape.Custom;
                    return true;
            }

            result = PlatformShape.None;
            return false;
        }

        /// <summary>
        /// Writes the spellings that TryConvertToEnum accepts, so the text of every listed value
        /// parses back to the same value. Rectangular is written "Rectangle" and Triangular is
        /// written "Triangle".
        /// </summary>
        public bool TryConvertToString(PlatformShape value, out string result)
        {
            switch (value)
            {
                case PlatformShape.None:
                    result = "None";
                    break;

                case PlatformShape.Long:
                    result = "Long";
                    break;

                case PlatformShape.Custom:
                    result = "Custom";
                    break;

                case PlatformShape.Rectangular:
                    result = "Rectangle";
                    break;

                case PlatformShape.Triangular:
                    result = "Triangle";
                    break;

                case PlatformShape.Round:
                    result = "Round";
                    break;

                // An unlisted value yields null with false, and ConvertToString turns that into an
                // exception.
                default:
                    result = null;
                    return false;
            }

            return true;
        }
    }
}
