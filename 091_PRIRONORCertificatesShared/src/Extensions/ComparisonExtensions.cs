namespace PRIRONOR.Certificates.Shared.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.Shared.Domain.TestLoadData;

    /// <summary>
    /// Расширения для реализации методов сравнения.
    /// </summary>
    public static class ComparisonExtensions
    {
        /// <summary>
        /// Проверяет нагрузку на равенство
        /// </summary>
        /// <param name="load">Текущий объект нагрузки</param>
        /// <param name="other">Проверяемый на соответствие объект.</param>
        /// <returns>Признак равенства.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="load"/> не может быть <c>null</c></exception>
        public static bool TestLoadEquals(this ITestLoad load, ITestLoad other)
        {
            if (load == null)
            {
                throw new ArgumentNullException("load");
            }

            if (other == null)
            {
                return false;
            }

            // Two null id lists count as equal; exactly one null list makes the loads different.
            if (load.UsedWeightIds == null && other.UsedWeightIds != null)
            {
                return false;
            }

            if (load.UsedWeightIds != null && other.UsedWeightIds == null)
            {
                return false;
            }
            
            // Checks that each id in load is found in other and each id in other is found in load;
            // counts are ignored.
            if (load.UsedWeightIds != null && other.UsedWeightIds != null && !load.UsedWeightIds.All(x => other.UsedWeightIds.Any(y => x.Equals(y))))
            {
                return false;
            }

            if (load.UsedWeightIds != null && other.UsedWeightIds != null && !other.UsedWeightIds.All(x => load.UsedWeightIds.Any(y => x.Equals(y))))
            {
                return false;
            }

            if (load.TestLoadValue.Equals(other.TestLoadValue) && load.Cmv.Equals(other.Cmv) && load.Filled == other.Filled)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Возвращает хэш-код указанной тестовой нагрузки.
        /// </summary>
        /// <param name="load">Нагрузка, для которой требуется создать Hash-код</param>
        /// <returns>Hash-код данной нагрузки.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="load"/> не может быть <c>null</c></exception>
        public static int TestLoadGetHashCode(this ITestLoad load)
        {
            if (load == null)
            {
                throw new ArgumentNullException("load");
            }

            // A null id list hashes as 0 instead of throwing, which matches TestLoadEquals
            // treating two null lists as equal.
            return HashCodeHelper.GetHashCode(
                load.Cmv,
                load.Filled,
                load.TestLoadValue,
                load.UsedWeightIds == null ? 0 : load.UsedWeightIds.Select(x => Equals(x, null) ? 0 : x.GetHashCode()).Distinct().OrderBy(h => h).GetSequenceHashCode());
        }

        /// <summary>
        /// Возвращает хэш-код указанной последовательности.
        /// </summary>
        /// <typeparam name="TItem">Тип элемента последовательности.</typeparam>
        /// <param name="list">Последовательность.</param>
        /// <returns>Хэш-код указанной последовательности.</returns>
        public static int GetSequenceHashCode<TItem>(this IEnumerable<TItem> list)
        {
            if (list == null)
            {
                return 0;
            }

            // Order matters here: each step multiplies by 397 in unchecked int arithmetic, and
            // null items add 0.
            return list.Aggregate(757602046, (current, item) => (current * 397) + (Equals(item, default(TItem)) ? 0 : item.GetHashCode()));
        }
    }
}
