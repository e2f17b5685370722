/*
 * Generates 24-character tracking numbers for transport headers and packages, and derives package
 * numbers from existing ones. All numbers share static state guarded by one lock: the time text of
 * the last transport number and two counters. A package number therefore always refers to the most
 * recent transport number. Each number consists of a type letter, a two-digit instance ID, a
 * 15-character UTC time to tenths of a second and six counter digits.
 */
using System;
using System.ComponentModel;
using System.Threading;
using SOLRATIA.ExtraGenerator.Constant;
using SOLRATIA.ExtraGenerator.Datentypen.Enumeration;

namespace SOLRATIA.ExtraGenerator.Datentypen
{
    public static class TrackingNumber
    {
        #region Public Fields

        public const int Length = 24;
        #endregion

        #region Public Methods
        /// <summary>
        /// Throws InvalidEnumArgumentException for an instance ID outside 1..99, or for any type
        /// other than TransportHeader and PackageHeader.
        /// </summary>
        public static string GetNumber(int instanceId, TrackingNumberType requestIdType)
        {
            if (instanceId < InstanceIdMinimum || instanceId > InstanceIdMaximum)
            {
                throw new InvalidEnumArgumentException(string.Format("Die InstanzId {0} ist ungültig!", instanceId));
            }
            if (requestIdType != TrackingNumberType.TransportHeader &&
                requestIdType != TrackingNumberType.PackageHeader)
            {
                throw new InvalidEnumArgumentException("Der Request-ID-Type (requestIdType) ist nicht zulässig.");
            }

            string time;
            int transportheaderCounter, packageCounter;
            string headerType, packageCounterString;

            lock (LockObject)
            {
                // Before any transport number has been issued, waits until the next full second of
                // the clock.
                if (string.IsNullOrWhiteSpace(lastTrackingNumberTime))
                {
                    const int millisec = 1000;

                    Thread.Sleep(millisec - DateTime.Now.Millisecond);
                }
                time = DateTime.Now.ToUniversalTime().ToString("yyyyMMddHHmmssf");
                transportheaderCounter = lastTransportHeaderCounter;
                packageCounter = lastPackageCounter;

                if (requestIdType == TrackingNumberType.TransportHeader)
                {
                    // Within the same tenth of a second the transport counter goes up; a new tenth
                    // restarts it at 1. In both cases the package counter restarts at 0.
                    if (string.Compare(time, lastTrackingNumberTime, StringComparison.Ordinal) != 0)
                    {
                        transportheaderCounter = 1;
                        packageCounter = 0;
                    }
                    else
                    {
                        transportheaderCounter++;
                        packageCounter = 0;
                    }

                    lastTrackingNumberTime = time;
                }
                else
                {
                    // Package numbers reuse the time of the last transport number and only raise
                    // the package counter.
                    time = lastTrackingNumberTime;
                    packageCounter++;
                }

                // Checked before the counters are stored, so an overflow (a 100th transport number
                // within one tenth, or a 10000th package) leaves the state unchanged.
                if ((transportheaderCounter > TransportheaderCounterMaximum) ||
                    (packageCounter > PackageCounterMaximum))
                {
                    throw new OverflowException("Bei der Vergabe der Trackingnummer ist ein Überlauf aufgetreten!");
                }
                lastTransportHeaderCounter = transportheaderCounter;
                lastPackageCounter = packageCounter;
            }
            if (requestIdType == TrackingNumberType.TransportHeader)
            {
                headerType = "T";

                // Example: instance 5 and the third transport number in one tenth give "T05" +
                // time + "030000"; its second package gives "P05" + the same time + "030002".
                packageCounterString = string.Format("{0:00}0000", transportheaderCounter);
            }
            else
            {
                headerType = "P";
                packageCounterString = string.Format("{0:00}{1:0000}", transportheaderCounter, packageCounter);
            }
            return string.Format(Constant.Constant.FormatProvider, $"{headerType}{instanceId:00}{time}{packageCounterString}");
        }

        /// <summary>
        /// Replaces the type letter with P and the last four digits with packageCounter, so
        /// GetPackageNumber("T05" + time + "030000", 7) returns "P05" + time + "030007".
        /// </summary>
        public static string GetPackageNumber(string value, int packageCounter)
        {
            return string.Format(Constant.Constant.FormatProvider, $"P{GetBaseName(value)}{packageCounter:0000}");
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// For a 24-character value, Substring(1, 24 - 4 - 1 = 19) drops the type letter and the
        /// four package digits, keeping the instance, the time and the transport counter. Any other
        /// value yields the current UTC time to millionths of a second (20 digits), padded left
        /// with zeros to 24 characters.
        /// </summary>
        internal static string GetBaseName(string value)
        {
            if (string.IsNullOrWhiteSpace(value) ||
                value.Length != Length)
            {
                return DateTime.Now.ToUniversalTime().ToString("yyyyMMddHHmmssffffff").PadLeft(Length, '0');
            }
            return value.Substring(1, Length - PackageCounterMaximum.ToString().Length - 1);
        }
        #endregion

        private const int InstanceIdMaximum = 99;

        private const int InstanceIdMinimum = 1;

        private const int PackageCounterMaximum = 9999;

        private const int TransportheaderCounterMaximum = 99;

        /// <summary>
        /// Lock-Objekt für Thread-Sicherheit des TrackingNumber-Aufrufs.
        /// </summary>
        private static readonly object LockObject = new object();

        private static int lastPackageCounter;

        private static string lastTrackingNumberTime;

        private static int lastTransportHeaderCounter;
    }
}
