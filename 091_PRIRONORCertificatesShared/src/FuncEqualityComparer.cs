using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Shared
{
	/// <summary>
	/// Реализация <see cref="IEqualityComparer{T}"/> с переопределением через делегаты.
	/// </summary>
	public class FuncEqualityComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> _equals;
		private readonly Func<T, int> _hashCode;

		/// <summary>
		/// Создание инстанса <see cref="FuncEqualityComparer{T}"/>.
		/// </summary>
		/// <param name="equals">Условие эквивалентности объектов.</param>
		/// <param name="hashCode">Функция вычисления hash code.</param>
		public FuncEqualityComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
		{
			_equals = equals ?? throw new ArgumentNullException(nameof(equals));
			_hashCode = hashCode ?? throw new ArgumentNullException(nameof(hashCode));
		}

		public bool Equals(T x, T y)
		{
			return _equals(x, y);
		}

		public int GetHashCode(T obj)
		{
			return _hashCode(obj);
		}
	}
}
