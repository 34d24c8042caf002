using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine
{
    /// <summary>
    /// A OptionItem class that alters Name value at runtime
    /// </summary>
    public partial class ChangeableOptionItem<T>
    {
        /// <summary>
        /// Gets the Value of the option item
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Gets the Name of the option item
        /// </summary>
        public IChangeableString Name { get; }

        /// <summary>
        /// Gets the IsEnabled value of the option item
        /// </summary>
        public bool IsEnabled { get; } = true;

        /// <inheritdoc cref="OptionItem{T}.OptionItem(T, string)"/>
        public ChangeableOptionItem(T value, IChangeableString name)
        {
            this.Value = value;
            this.Name = name;
        }

        /// <inheritdoc cref="OptionItem{T}.OptionItem(T, string, bool)"/>
        public ChangeableOptionItem(T value, IChangeableString name, bool isEnabled)
        {
            // IsEnabled defaults to true, so only this overload can create a disabled item.
            this.Value = value;
            this.Name = name;
            this.IsEnabled = isEnabled;
        }
        
        /// <summary>
        /// Derived from <see cref="object"/>. Compares this object to another.
        /// </summary>
        /// <param name="obj">An <see cref="object"/> to compare to.</param>
        public override bool Equals(object obj)
        {
            // Matches when obj is another item with the same Value, or when either side's Value
            // equality accepts the other, so an item compares equal to its bare value.
            if (!this.Equals(obj as ChangeableOptionItem<T>) && !(this.Value?.Equals(obj) ?? false))
            {
                // Checked in both directions because Value.Equals(obj) and obj.Equals(Value) can
                // disagree; a null obj never matches here.
                return obj != null && obj.Equals(this.Value);
            }

            return true;
        }

        /// <summary>
        /// Compares this item to another by Value; a null item never matches.
        /// </summary>
        public bool Equals(ChangeableOptionItem<T> other) =>
            other is not null && System.Collections.Generic.EqualityComparer<T>.Default.Equals(this.Value, other.Value);

        /// <summary>
        /// Returns the HashCode for this instance. Can, and probably will, differ amongst instance of the same type.
        /// </summary>
        public override int GetHashCode() => this.Value?.GetHashCode() ?? 0;

        /// <summary>
        /// Returns the <see langword="string"/> representation of the value.
        /// </summary>
        public override string ToString() => this.Value?.ToString() ?? string.Empty;

        /// <summary>
        /// Implictly returns the value of the OptionItem.
        /// </summary>
        public static implicit operator T(ChangeableOptionItem<T> item)
        {
            // object.Equals avoids calling any overloaded equality on the item itself; a null item
            // converts to default(T).
            if (!object.Equals(item, null))
                return item.Value;
            return default;
        }

        /// <summary>
        /// Casts the ChangeableOptionItem to its underlying value
        /// </summary>
        public T ToT() => this;
    }
}
