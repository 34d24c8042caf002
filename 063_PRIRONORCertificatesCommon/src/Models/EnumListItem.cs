/*
 * Pairs a value with display text for selection lists, and ToString returns that text. The
 * non-generic base holds the text and raises a change notification when it is set. The generic
 * subclass adds the value and defines equality and hashing around it, so an item can be matched
 * against the bare value it wraps.
 */
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
  using System;

  public abstract class EnumListItem : NotifyPropertyBase
  {
    private string _translation;

    /// <summary>
    /// Lets the type argument be inferred from the value.
    /// </summary>
    public static EnumListItem<T> Create<T>(T value, string translation)
    {
      return new EnumListItem<T>(value, translation);
    }

    public string Translation
    {
      get { return this._translation; }
      set
      {
        this._translation = value;
        this.RaisePropertyChanged(() => this.Translation);
      }
    }

    public override string ToString()
    {
      return Translation;
    }
  }

  public class EnumListItem<T> : EnumListItem
  {
    public EnumListItem(T value, string translation)
    {
      this.Value = value;
      this.Translation = translation;
    }

    public T Value { get; set; }

    /// <summary>
    /// True when the base check passes or when the value matches obj in either direction, so an
    /// item holding 3 equals the boxed int 3.
    /// </summary>
    public override bool Equals(object obj)
    {
      return base.Equals(obj)
             || ((this.Value != null) && this.Value.Equals(obj))
             || ((obj != null) && obj.Equals(this.Value));
    }

    /// <summary>
    /// Uses the value's hash so an item and the value it wraps hash alike, in line with Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return this.Value == null ? base.GetHashCode() : this.Value.GetHashCode();
    }
  }
}
