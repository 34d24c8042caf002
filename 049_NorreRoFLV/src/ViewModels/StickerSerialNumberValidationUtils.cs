using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public static class StickerSerialNumberValidationUtils
    {
        /// <summary>
        /// Throws if the serial number is null, and also if it is empty for a repair, since the
        /// index is used without a bounds check.
        /// </summary>
        public static char? CalculateB(string stickerSerialNumber, TypeOfInspection typeOfInspection, bool isConform)
        {
            var index = CalculateBIndex(stickerSerialNumber, typeOfInspection, isConform);

            if (index == null)
            {
                return null;
            }

            return stickerSerialNumber[index.Value];
        }

        /// <summary>
        /// Returns null when the combination has no B position. Length checks come first, so a
        /// 7-character repair number still gets index 0 from the later checks.
        /// </summary>
        public static int? CalculateBIndex(string stickerSerialNumber, TypeOfInspection typeOfInspection, bool isConform)
        {
            // For a 6-character number B is the first character; for 7 characters it is the
            // second, after the year digit A.
            if (stickerSerialNumber.Length == 6)
            {
                switch (typeOfInspection)
                {
                    case TypeOfInspection.InitialInspection:
                    case TypeOfInspection.QuickInitialInspection:
                    {
                        if (isConform)
                        {
                            return 0;
                        }

                        break;
                    }

                    // A periodic number of 6 characters yields index 0 even when not conform, unlike
                    // an initial one.
                    case TypeOfInspection.PeriodicInspection:
                    {
                        return 0;
                    }
                }
            }

            if (stickerSerialNumber.Length == 7)
            {
                switch (typeOfInspection)
                {
                    case TypeOfInspection.InitialInspection:
                    case TypeOfInspection.QuickInitialInspection:
                    {
                        if (isConform)
                        {
                            return 1;
                        }

                        break;
                    }

                    case TypeOfInspection.PeriodicInspection:
                    {
                        if (isConform)
                        {
                            return 1;
                        }

                        break;
                    }
                }
            }

            if (typeOfInspection == TypeOfInspection.Repair)
            {
                if (isConform)
                {
                    return 0;
                }
            }

            if (typeOfInspection == TypeOfInspection.QuickRepair)
            {
                if (isConform)
                {
                    return 0;
                }
            }

            return null;
        }

        /// <summary>
        /// Null means no length is allowed for the combination, so callers must handle null as well
        /// as a list.
        /// </summary>
        public static IEnumerable<int> CalculateAllowedLengths(
            TypeOfInspection typeOfInspection,
            bool isConform,
            DateTime? nextInspectionDate)
        {
            // A year ending in 0 drops the year digit, for example 2030 gives a 6-character periodic
            // number while 2031 gives 7. A null date counts as no jump.
            var is10YearJump = nextInspectionDate?.Year % 10 == 0;

            switch (typeOfInspection)
            {
                case TypeOfInspection.InitialInspection:
                case TypeOfInspection.QuickInitialInspection:
                {
                    if (!isConform)
                    {
                        return null;
                    }

                    return new List<int>{6, 7};
                }

                case TypeOfInspection.PeriodicInspection:
                {
                    if (!isConform)
                    {
                        return new List<int>{6};
                    }

                    if (is10YearJump)
                    {
                        return new List<int>{6};
                    }

                    return new List<int>{7};
                }

                case TypeOfInspection.Repair:
                {
                    if (!isConform)
                    {
                        return null;
                    }

                    return new List<int>{6};
                }
                case TypeOfInspection.QuickRepair:
                {
                    if (isConform)
                    {
                        return new List<int>{6};
                    }

                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Only periodic numbers carry a year digit, for example a next inspection in 2027 expects '7'.
        /// Years ending in 0 and null dates give null.
        /// </summary>
        public static char? CalculateExpectedA(TypeOfInspection typeOfInspection, DateTime? nextInspectionDate)
        {
            var lastDigitOfYear = nextInspectionDate?.Year % 10;
            char? lastDigitOfYearChar = null;

            if (lastDigitOfYear != null)
            {
                lastDigitOfYearChar = lastDigitOfYear.Value.ToString()[0];
            }

            char? expectedA = null;

            // This also covers a null date, because null differs from '0' and simply copies null.
            if (typeOfInspection == TypeOfInspection.PeriodicInspection && lastDigitOfYearChar != '0')
            {
                expectedA = lastDigitOfYearChar;
            }

            return expectedA;
        }

        /// <summary>
        /// Small sticker sizes map to '6' or '1' and large ones to '7' or '2'. Non-conform periodic is
        /// '3' regardless of size, including when no size is set.
        /// </summary>
        public static char? CalculateExpectedB(TypeOfInspection typeOfInspection, bool isConform, StickerSize? stickerSize)
        {
            if (stickerSize == StickerSize.Small)
            {
                switch (typeOfInspection)
                {
                    case TypeOfInspection.InitialInspection:
                    case TypeOfInspection.QuickInitialInspection:
                    {
                        if (isConform)
                        {
                            return '6';
                        }

                        break;
                    }

                    case TypeOfInspection.PeriodicInspection:
                    {
                        if (isConform)
                        {
                            return '1';
                        }

                        return '3';
                    }
                }
            }

            if (stickerSize == StickerSize.Large)
            {
                switch (typeOfInspection)
                {
                    case TypeOfInspection.InitialInspection:
                    case TypeOfInspection.QuickInitialInspection:
                    {
                        if (isConform)
                        {
                            return '7';
                        }

                        break;
                    }

                    case TypeOfInspection.PeriodicInspection:
                    {
                        if (isConform)
                        {
                            return '2';
                        }

                        return '3';
                    }
                }
            }

            // Reached when the size is null, so non-conform periodic still gets '3'.
            if (typeOfInspection == TypeOfInspection.PeriodicInspection)
            {
                if (!isConform)
                {
                    return '3';
                }
            }

            if (typeOfInspection == TypeOfInspection.Repair)
            {
                if (isConform)
                {
                    return '4';
                }
            }

            if (typeOfInspection == TypeOfInspection.QuickRepair)
            {
                if (isConform)
                {
                    return '4';
                }
            }

            return null;
        }

        /// <summary>
        /// Null only for a null number. An empty string throws.
        /// </summary>
        public static char? CalculateA(string stickerSerialNumber)
        {
            return stickerSerialNumber?[0];
        }
    }
}
