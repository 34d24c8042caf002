/*
 * Base of the reading types, holding only an IndicationResult. Clone and Update are virtual so
 * Reading and OptionalReading can add their own fields, and XmlInclude lets XML serialization
 * write a Reading through a ReadingStatus reference.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using PRIRONOR.Certificates.Common.Models;

    [DebuggerDisplay("Status = {Status}")]
    [XmlInclude(typeof(Reading))]
    public class ReadingStatus : ICloneable
    {
        public ReadingStatus(ReadingStatus other)
            : this(other.Status)
        {
        }

        /// <summary>
        /// Starts NotTested, whereas InitializeDefaultReading starts at Pass.
        /// </summary>
        protected ReadingStatus()
        {
            Status = IndicationResult.NotTested;
        }

        protected ReadingStatus(IndicationResult status)
        {
            Status = status;
        }

        public IndicationResult Status { get; set; }

        public static ReadingStatus InitializeDefaultReading()
        {
            return new ReadingStatus(IndicationResult.Pass);
        }

        public static ReadingStatus InitializeReading(IndicationResult result)
        {
            return new ReadingStatus(result);
        }

        public virtual object Clone()
        {
            return new ReadingStatus(this);
        }

        public virtual void Update(ReadingStatus reading)
        {
            // A null reading throws. Subclasses call this first and then copy their own fields.
            this.Status = reading.Status;
        }
    }
}
