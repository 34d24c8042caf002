/*
 * Pass/adjusted/fail status of one reader, keyed by ReaderId, with a copy constructor used for
 * cloning and an Update that takes over another reading's status.
 */
using System;
using System.Reflection.Emit;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.Model.Test
{
    [Serializable]
    public class ReadingStatus: ICloneable
    {
        public static ReadingStatus InitializeReading(Guid readerId, PassAdjustedFailNaOption result)
        {
            return new ReadingStatus(readerId, result);
        }

        public ReadingStatus(ReadingStatus other)
            :this(other.ReaderId, other.Status)
        {

        }

        /// <summary>
        /// The default is Na with a fresh random ReaderId, so an instance made this way matches no
        /// existing reader until ReaderId is set.
        /// </summary>
        protected ReadingStatus()
        {
            Status = PassAdjustedFailNaOption.Na;
            ReaderId = Guid.NewGuid();
        }

        protected ReadingStatus(Guid readerId, PassAdjustedFailNaOption status)
        {
            Status = status;
            ReaderId = readerId;
        }

        #region Properties
        public Guid ReaderId { get; set; }
        public PassAdjustedFailNaOption Status { get; set; }
        #endregion

        #region ICloneable
        public virtual object Clone()
        {
            return new ReadingStatus(this);
        }
        #endregion


        /// <summary>
        /// Copies only Status and keeps ReaderId; a null argument throws.
        /// </summary>
        public virtual void Update(ReadingStatus reading)
        {
            Status = reading.Status;
        }
    }
}
