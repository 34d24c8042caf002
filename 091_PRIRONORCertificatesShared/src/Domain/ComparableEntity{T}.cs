/*
 * Gives entities equality, hashing and ordering based on the components each subclass returns from
 * GetEqualityComponents. Equals and the == and != operators require the same unproxied type,
 * non-transient matching Ids and equal component sequences. GetHashCode folds the same components
 * through CollectionEqualityComparer. CompareTo orders entities by type name first, then by the
 * first component that differs, using CompareComponents. GetUnproxiedType maps a Castle proxy back
 * to its base class, so a proxied instance and a plain one count as the same type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.Shared.Domain
{
    /// <summary>
    /// T must be IComparable&lt;T&gt;; the Id used below is inherited from Entity&lt;T&gt;.
    /// </summary>
    public abstract class ComparableEntity<T> : Entity<T> where T : IComparable<T>
    {
        // Набор свойств, по которым считаем эквивалентность.
        protected abstract IEnumerable<object?> GetEqualityComponents();

        public override bool Equals(object? obj)
        {
            // 1) Есть объект и это не ссылка на себя?
            if (obj is not ComparableEntity<T> other) return false;
            // At this point obj is known to be a ComparableEntity<T>; the reference check runs
            // before the transient test, so an unsaved entity still equals itself.
            if (ReferenceEquals(this, other)) return true;

            // 2) Сверяем реальные типы (учитывая Castle-прокси).
            if (GetUnproxiedType(this) != GetUnproxiedType(other)) return false;

            // 3) «Переходный» (новый, ещё не сохранённый) объект всегда не равен ни одному другому.
            if (IsTransient() || other.IsTransient()) return false;

            // 4) Сначала сверяем «Id», затем – компоненты эквивалентности.
            return Id.Equals(other.Id)
                && GetEqualityComponents().SequenceEqual(other.GetEqualityComponents(), CollectionEqualityComparer.Instance);
        }

        private bool IsTransient()
        {
            // An entity is transient when its Id is null or default(T), such as 0 for int, so
            // Equals never matches two unsaved entities.
            return Id == null || Id.Equals(default(T)!);
        }

        public static bool operator ==(ComparableEntity<T>? a, ComparableEntity<T>? b)
        {
            // Null cases are settled here because calling a.Equals on a null a would throw.
            if (a is null && b is null) return true;
            if (a is null || b is null) return false;
            return a.Equals(b);
        }

        public static bool operator !=(ComparableEntity<T>? a, ComparableEntity<T>? b)
        {
            return !(a == b);
        }

        // Берём тот же набор компонентов, что и для Equals, чтобы быть консистентными.
        public override int GetHashCode()
        {
            // Seed 1 and multiplier 23, with null counting as 0: components [null, x] give 1*23+0
            // = 23, then 23*23+hash(x) = 529+hash(x); unchecked lets this wrap instead of
            // throwing.
            return GetEqualityComponents()
                .Aggregate(1, (current, obj) =>
                    unchecked(current * 23 + (obj is null ? 0 : CollectionEqualityComparer.Instance.GetHashCode(obj))));
        }

        public virtual int CompareTo(object? obj)
        {
            // A null argument sorts before any entity.
            if (obj is null) return 1;

            Type typeA = GetUnproxiedType(this);
            Type typeB = GetUnproxiedType(obj);
            // Entities of different unproxied types are ordered by ordinal comparison of their
            // full type names.
            if (typeA != typeB)
                return string.Compare(typeA.ToString(), typeB.ToString(), StringComparison.Ordinal);

            // В этой точке мы уверены, что obj — тотже ComparableEntity<T>
            var other = (ComparableEntity<T>)obj;
            var thisComponents = GetEqualityComponents().ToArray();
            var otherComponents = other.GetEqualityComponents().ToArray();

            // The first component pair that differs decides the order, and 0 is returned only when
            // all pairs compare equal.
            for (int i = 0; i < thisComponents.Length; i++)
            {
                int compareResult = CompareComponents(thisComponents[i], otherComponents[i]);
                if (compareResult != 0)
                    return compareResult;
            }
            return 0;
        }

        private static int CompareComponents(object? object1, object? object2)
        {
            // Null components sort before non-null ones.
            if (object1 is null && object2 is null) return 0;
            if (object1 is null) return -1;
            if (object2 is null) return 1;

            if (object1 is IComparable comp1 && object2 is IComparable comp2)
                return comp1.CompareTo(comp2);

            // For components that are not both IComparable, equal values return 0; otherwise
            // ordinal ToString order decides, with hash-code order as the last tiebreaker.
            if (CollectionEqualityComparer.Instance.Equals(object1, object2)) return 0;
            int textResult = string.Compare(object1.ToString(), object2.ToString(), StringComparison.Ordinal);
            return textResult != 0
                ? textResult
                : CollectionEqualityComparer.Instance.GetHashCode(object1).CompareTo(CollectionEqualityComparer.Instance.GetHashCode(object2));
        }

        public virtual int CompareTo(ComparableEntity<T>? other) => CompareTo((object?)other);

        internal static Type GetUnproxiedType(object obj)
        {
            // Если Castle «обернул» класс в прокси, имя будет содержать “Castle.Proxies.” или оканчиваться на “Proxy”
            Type type = obj.GetType();
            string typeName = type.ToString();
            // A type counts as a proxy when its name contains "Castle.Proxies." or ends with
            // "Proxy" in any case, and its base type is then used.
            if (typeName.Contains("Castle.Proxies.") || typeName.EndsWith("Proxy", StringComparison.OrdinalIgnoreCase))
                return type.BaseType!;
            return type;
        }
    }
}
