using System.ComponentModel;
using PRIRONOR.Certificates.Common.Utils;
using DataModels = VALTEMEX.WPF.Core.DataModels;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public class GlobalExtendedPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// </summary>
        public object NewValue { get; private set; }

        /// <summary>
        /// </summary>
        /// <param name="propertyName"> </param>
        /// <param name="oldValue"> </param>
        /// <param name="newValue"> </param>
        public GlobalExtendedPropertyChangedEventArgs(string propertyName, object oldValue, object newValue) : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// </summary>
        /// <param name="args"> </param>
        public GlobalExtendedPropertyChangedEventArgs(GlobalExtendedPropertyChangedEventArgs args) : base(args.PropertyName)
        {
            OldValue = args.OldValue;
            NewValue = args.NewValue;
        }

        /// <summary>
        /// </summary>
        /// <param name="extArgs"> </param>
        /// <returns> </returns>
        public static GlobalExtendedPropertyChangedEventArgs FromExtendedArgs(PropertyChangedExtendedEventArgs extArgs)
        {
            return new GlobalExtendedPropertyChangedEventArgs(extArgs.PropertyName, extArgs.OldValue, extArgs.NewValue);
        }

        /// <summary>
        /// </summary>
        /// <param name="extArgs"> </param>
        /// <returns> </returns>
        public static GlobalExtendedPropertyChangedEventArgs FromExtendedArgs(DataModels.PropertyChangedExtendedEventArgs extArgs)
        {
            return new GlobalExtendedPropertyChangedEventArgs(extArgs.PropertyName, extArgs.OldValue, extArgs.NewValue);
        }

        /// <summary>
        /// </summary>
        /// <param name="args"> </param>
        /// <returns> </returns>
        public static GlobalExtendedPropertyChangedEventArgs FromArgs(PropertyChangedEventArgs args)
        {
            // The checks run in order, first each PropertyChangedExtendedEventArgs type, then this
            // class itself.
            if (args is PropertyChangedExtendedEventArgs)
            {
                return FromExtendedArgs(args as PropertyChangedExtendedEventArgs);
            }

            if (args is DataModels.PropertyChangedExtendedEventArgs)
            {
                return FromExtendedArgs(args as DataModels.PropertyChangedExtendedEventArgs);
            }

            if (args is GlobalExtendedPropertyChangedEventArgs)
            {
                return new GlobalExtendedPropertyChangedEventArgs(args as GlobalExtendedPropertyChangedEventArgs);
            }

            // Plain PropertyChangedEventArgs carry no old or new values, so the caller gets null
            // and must handle it.
            return null;
        }
    }
}
