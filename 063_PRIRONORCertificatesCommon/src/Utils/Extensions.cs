using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils
{
    /// <summary>
    /// Enum string values, XML (de)serialization and cloning helpers shared by the certificates.
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// Standard numeric format letter that the number formats are built from ("N2", "F3", ...).
        /// </summary>
        public static string NumberFormatBase { get; set; } = "N";

        /// <summary>
        /// The checksum a finished certificate carries: SHA-256 of its serialized XML, as hexadecimal.
        /// </summary>
        public static string CalculateChecksum(this XmlDocument document)
        {
            return Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(document.OuterXml)));
        }

        /// <summary>
        /// A version is numbers separated by dots, such as 1, 2.10 or 1.0.3.
        /// </summary>
        public static bool IsVersionFormatValid(this string value)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(value ?? string.Empty, @"^\d+(\.\d+)*$");
        }

        /// <summary>
        /// The first StringValue of the member, or its name when it has none.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            if (value == null) return null;
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes<StringValueAttribute>(false).FirstOrDefault();
            return attribute != null ? attribute.Value : value.ToString();
        }

        /// <summary>
        /// Every member with its main string value, in declaration order.
        /// </summary>
        public static IEnumerable<KeyValuePair<Enum, string>> GetEnumStringValues(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Select(e => new KeyValuePair<Enum, string>(e, GetStringValue(e))).ToList();
        }

        /// <summary>
        /// Sets each item's text to the translation keyed by its member name; items without a
        /// translation keep their text.
        /// </summary>
        public static void UpdateEnumListTranslations<T>(this IEnumerable<EnumListItem<T>> items, TranslationDictionary translations)
        {
            foreach (var item in items)
            {
                if (item.Value != null && translations.TryGetValue(item.Value.ToString(), out var translation))
                {
                    item.Translation = translation;
                }
            }
        }

        /// <summary>
        /// Every member with all its string values (the member name when it has none).
        /// </summary>
        public static IEnumerable<KeyValuePair<Enum, IEnumerable<string>>> GetEnumAllStringValues(Type enumType)
        {
            foreach (var field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var values = field.GetCustomAttributes<StringValueAttribute>(false).Select(a => a.Value).ToList();
                if (values.Count == 0) values.Add(field.Name);
                yield return new KeyValuePair<Enum, IEnumerable<string>>((Enum)field.GetValue(null), values);
            }
        }

        /// <summary>
        /// The member that carries the given string value (exact match), or null.
        /// </summary>
        public static object GetEnumFromStringValue(this Type enumType, string value)
        {
            if (value == null) return null;
            var match = GetEnumAllStringValues(enumType).FirstOrDefault(x => x.Value.Contains(value));
            return match.Key;
        }

        /// <summary>
        /// The member of T that carries the given string value, or null when none does.
        /// </summary>
        public static T? ToEnumByStringValue<T>(this string value) where T : struct, Enum
        {
            var result = typeof(T).GetEnumFromStringValue(value);
            return result == null ? (T?)null : (T)result;
        }

        /// <summary>
        /// Custom number format with the given fraction digits: "0" places keep trailing zeros,
        /// "#" places drop them; the integer part is grouped when asked.
        /// </summary>
        public static string GetFormatStringForDecimals(this int decimals, bool preserveLastZero, bool spaceGroupSeparator)
        {
            var integerPart = spaceGroupSeparator ? "#,##0" : "0";
            return decimals > 0 ? integerPart + "." + new string(preserveLastZero ? '0' : '#', decimals) : integerPart;
        }

        /// <summary>
        /// A percentage format from a number format: the value times 100 followed by "%", with no
        /// space between.
        /// </summary>
        public static string ComposePercentageStringFormat(string numberFormat)
        {
            return numberFormat + "%";
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        /// <summary>
        /// Whether the list holds the value under the given comparison (model name lists).
        /// </summary>
        public static bool Contains(this IEnumerable<string> source, string value, StringComparison comparisonType)
        {
            return source.Any(s => string.Equals(s, value, comparisonType));
        }

        /// <summary>
        /// The object as an XML document (XmlSerializer of its runtime type).
        /// </summary>
        public static XmlDocument Serialize(this object value)
        {
            var serializer = new XmlSerializer(value.GetType());
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                serializer.Serialize(writer, value);
            }
            var document = new XmlDocument();
            document.LoadXml(sb.ToString());
            return document;
        }

        /// <summary>
        /// The object as XML, written as T where T is a class (an interface cannot be written by
        /// XmlSerializer, so then as the object's own type).
        /// </summary>
        public static XDocument XmlSerialize<T>(this object source)
        {
            return source.XmlSerialize(typeof(T).IsInterface || typeof(T).IsAbstract ? source.GetType() : typeof(T));
        }

        public static XDocument XmlSerialize(this object source)
        {
            return source.XmlSerialize(source.GetType());
        }

        private static XDocument XmlSerialize(this object source, Type type)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                new XmlSerializer(type).Serialize(writer, source);
            }
            return document;
        }

        /// <summary>
        /// A deep copy of the object's own type, field by field as the screens' [Serializable] marks
        /// allow, so later changes to the source do not reach the copy: arrays and serializable objects
        /// are copied (each once, so shared and circular references stay so), events are not carried,
        /// and what is not serializable (services, navigation, commands) is shared.
        /// </summary>
        public static object ObjectClone(this object source)
        {
            return source == null ? null : CopyGraph(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
        }

        private static object CopyGraph(object source, Dictionary<object, object> copies, bool root = false)
        {
            if (source == null || source is string || source is Delegate || source is MemberInfo)
                return source is Delegate ? null : source;
            var type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || (!root && !type.IsArray && !type.IsValueType && !type.IsSerializable))
                return source;
            if (copies.TryGetValue(source, out var done))
                return done;
            if (source is Array array)
            {
                var copiedArray = (Array)array.Clone();
                copies[source] = copiedArray;
                if (!type.GetElementType().IsPrimitive)
                {
                    var index = new int[array.Rank];
                    for (var i = 0; i < array.Length; i++)
                    {
                        for (int d = array.Rank - 1, rest = i; d >= 0; rest /= array.GetLength(d), d--)
                            index[d] = array.GetLowerBound(d) + rest % array.GetLength(d);
                        copiedArray.SetValue(CopyGraph(array.GetValue(index), copies), index);
                    }
                }
                return copiedArray;
            }
            // A collection that writes its own serialization data (Dictionary, HashSet: their items
            // filed under hash codes, which copied keys do not share) is copied through that data.
            if (source is ISerializable serializable && source is IDeserializationCallback &&
                type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new[] { typeof(SerializationInfo), typeof(StreamingContext) }, null) is ConstructorInfo constructor)
            {
                var context = new StreamingContext(StreamingContextStates.Clone);
                var data = new SerializationInfo(type, new FormatterConverter());
                serializable.GetObjectData(data, context);
                var copiedData = new SerializationInfo(type, new FormatterConverter());
                var copied = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                copies[source] = copied;
                foreach (var entry in data)
                    copiedData.AddValue(entry.Name, CopyGraph(entry.Value, copies), entry.ObjectType);
                constructor.Invoke(copied, new object[] { copiedData, context });
                ((IDeserializationCallback)copied).OnDeserialization(null);
                return copied;
            }
            var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
            if (!type.IsValueType)
                copies[source] = copy;
            for (var t = type; t != null; t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized && !field.FieldType.IsPrimitive && !field.FieldType.IsEnum)
                        field.SetValue(copy, CopyGraph(field.GetValue(source), copies));
            return copy;
        }

        /// <summary>
        /// A deep copy of the source's own type (ObjectClone); screens keep
        /// it as the copy they compare their edits against.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            return (T)source.ObjectClone();
        }

        public static object Deserialize(this XmlNode node, Type type)
        {
            using (var reader = new XmlNodeReader(node))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        public static T Deserialize<T>(this XmlNode node)
        {
            using (var reader = new XmlNodeReader(node))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static T Deserialize<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads specification data saved as XML text (the name the screens' factories call).
        /// </summary>
        public static T XmlDeserialize<T>(this string xml)
        {
            return xml.Deserialize<T>();
        }

        /// <summary>
        /// A deep copy through a serializer round trip, so later changes to the source do not
        /// reach the copy.
        /// </summary>
        public static T BinaryClone<T>(this T source)
        {
            if (source == null) return default(T);
            var serializer = new DataContractSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
            /// <summary>
        /// A set of weight equipment chosen together, with its total weight.
        /// </summary>
        public interface ICombination : IEnumerable<WeightEquipment>
        {
            double Total { get; }
        }

        private sealed class Combination : List<WeightEquipment>, ICombination
        {
            public Combination(IEnumerable<WeightEquipment> items, double total) : base(items)
            {
                Total = total;
            }

            public double Total { get; }
        }

        /// <summary>
        /// Every non-empty combination of the set with its total weight, smallest combinations
        /// first.
        /// </summary>
        public static IEnumerable<(WeightEquipment[] equipment, double value)> WeightSetCombinations(this WeightEquipment[] set)
        {
            for (var size = 1; size <= set.Length; size++)
            {
                foreach (var combination in Combinations(set, 0, size, double.MaxValue, new List<WeightEquipment>(), 0d))
                {
                    yield return (combination.ToArray(), combination.Total);
                }
            }
        }

        /// <summary>
        /// Every non-empty combination whose total is not heavier than the maximum (allowing
        /// near-equality); branches that are already too heavy are not followed.
        /// </summary>
        public static IEnumerable<ICombination> WeightSetCombinationsNotHeavierThan(this WeightEquipment[] set, double maximumWeight)
        {
            for (var size = 1; size <= set.Length; size++)
            {
                foreach (var combination in Combinations(set, 0, size, maximumWeight, new List<WeightEquipment>(), 0d))
                {
                    yield return combination;
                }
            }
        }

        private static IEnumerable<ICombination> Combinations(WeightEquipment[] set, int start, int size, double maximumWeight, List<WeightEquipment> chosen, double total)
        {
            if (chosen.Count == size)
            {
                yield return new Combination(chosen, total);
                yield break;
            }
            for (var i = start; i <= set.Length - (size - chosen.Count); i++)
            {
                var newTotal = total + set[i].TotalWeight;
                if (!newTotal.LessThanOrAlmostEqual(maximumWeight)) continue;
                chosen.Add(set[i]);
                foreach (var combination in Combinations(set, i + 1, size, maximumWeight, chosen, newTotal))
                {
                    yield return combination;
                }
                chosen.RemoveAt(chosen.Count - 1);
            }
        }
    }
}
