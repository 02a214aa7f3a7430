/*
 * Abstract base for device mappings that read and write a device's configuration and live
 * variables, plus shared numeric helpers. Subclasses implement the stepped configuration read,
 * full write, min/max reset and variable read, while the optional function and input writes throw
 * UnsupportedFeatureException unless overridden. PrepareToRetryRequest waits DelayBeforeRetry
 * between attempts. Static helpers convert decimals to and from an integer mantissa with a
 * power-of-1000 unit and a decimal count, and align paired input readings on special indications.
 */
using System;
using System.Threading;

using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Cette classe sert à la génération des mappings. Elle permet de lire et écrire 
	/// la configuration du mapping avec les appareils.
	/// </summary>
	public abstract class ZENRETIX_Mapping : IDisposable
	{
        public const int DEFAULT_MAX_RETRIES = 3;
        public static readonly int DEFAULT_DELAY_BEFORE_RETRY = 1000;

        public abstract int ReadEntireConfiguration(int step);

        /// <summary>
        /// Calls the stepped overload starting at 0 and feeds each returned step back in; a return
        /// of 0 or less ends the loop, so the stepped version is always called at least once.
        /// </summary>
        public void ReadEntireConfiguration()
        {
            int step = 0;
            do
            {
                step = ReadEntireConfiguration(step);
            } while (step > 0);
        }

        public abstract void WriteEntireConfiguration();

        public virtual void WriteEntireConfiguration(bool UpdateSVPanel)
        {
        }

        public abstract void ResetInputMinMax(int inputId);

        /// <summary>
        /// Reads the live values (measures, outputs, alarm states) into the device properties.
        /// </summary>
        public abstract void ReadAllVariables();

        public virtual void WriteFunctionConfiguration(bool UpdateSupervisionPanel)
        {
            throw new UnsupportedFeatureException("WriteFunctionConfiguration");
        }

        public virtual void WriteInputConfiguration(int inputIndex1To4, bool UpdateSupervisionPanel)
        {
            throw new UnsupportedFeatureException("WriteInputConfiguration");
        }

        /// <summary>
        /// Runs before each new attempt of a failed request; trial counts from 1.
        /// </summary>
        protected virtual void PrepareToRetryRequest(int trial)
        {
            // Waits DelayBeforeRetry milliseconds, 1000 by default; the trial number is not used
            // here.
            Thread.Sleep(DelayBeforeRetry);
        }

        public virtual int MaxRetries
        {
            get
            {
                return DEFAULT_MAX_RETRIES;
            }
        }

        public virtual int DelayBeforeRetry
        {
            get
            {
                return DEFAULT_DELAY_BEFORE_RETRY;
            }
        }

        /// <summary>
        /// Computes value × 1000^unite / 10^decimals, e.g. value 12345, unite 1, decimals 2 gives
        /// 12345 × 1000 / 100 = 123450.
        /// </summary>
        public static decimal InflateValue(decimal value, byte unite, byte decimals)
        {
            decimal result = value;
            decimal exposantDec = (decimal)Math.Pow(10, decimals);
            decimal exposantUnit = (decimal)Math.Pow(1000, unite);
            result = result * exposantUnit / exposantDec;
            return result;
        }

        /// <summary>
        /// Reduces value to an integer mantissa in range: first divides by 1000 per unity step
        /// while it exceeds the limit, then multiplies by 10 per decimal while the next ×10 still
        /// fits. Example with max 32767, maxUnity 2, maxDecimals 3: 123456.78 becomes 123.45678
        /// (unity 1), then 12345.678 (decimals 2), floored to 12345; InflateValue gives back
        /// 123450.
        /// </summary>
        public static void DeflateValue(int minIntValue, int maxIntValue, int maxDecimals, int maxUnity, ref decimal value, out byte unity, out byte decimals)
        {
            unity = 0;
            decimals = 0;
            if (value >= 0)
            {
                while (value > maxIntValue && unity < maxUnity) // can fit to int32
                {
                    value /= (decimal)1000;
                    unity++;
                }
                while (value * 10 <= maxIntValue && decimals < maxDecimals)
                {
                    value *= (decimal)10;
                    decimals++;
                }
                // Floor on positives and Ceiling on negatives both drop the fraction toward zero,
                // so precision beyond the chosen decimals is lost.
                value = Math.Floor(value);
            }
            else
            {
                while (value < minIntValue && unity < maxUnity) // plus petit que int32
                {
                    value /= (decimal)1000;
                    unity++;
                }
                while (value * 10 >= minIntValue && decimals < maxDecimals)
                {
                    value *= (decimal)10;
                    decimals++;
                }
                value = Math.Ceiling(value);
            }
        }

        public static void AlignInputConditions(ZENRETIX_Input ai, ref float var1, ref float var2)
        {
            AlignInputConditions(ai, ref var1, ai, ref var2);
		}

        /// <summary>
        /// Makes a pair of readings consistent: if either is NaN both become their inputs' rupture
        /// indication, and if either equals its input's rupture, overflow or underflow indication
        /// both take that kind, checked in that order. Support for each kind is checked on ai1
        /// only.
        /// </summary>
        public static void AlignInputConditions(ZENRETIX_Input ai1, ref float var1, ZENRETIX_Input ai2, ref float var2)
        {

            if (float.IsNaN(var1) || float.IsNaN(var2))
            {
                var1 = (float)ai1.RuptureIndication;
                var2 = (float)ai2.RuptureIndication;
            }

            if (ai1.IsRuptureSupported)
            {
                if (var1 == ai1.RuptureIndication || var2 == ai2.RuptureIndication)
                {
                    var1 = (float)ai1.RuptureIndication;
                    var2 = (float)ai2.RuptureIndication;
                }
            }

            if (ai1.IsOverflowSupported)
            {
                if (var1 == ai1.OverflowIndication || var2 == ai2.OverflowIndication)
                {
                    var1 = (float)ai1.OverflowIndication;
                    var2 = (float)ai2.OverflowIndication;
                }
            }

            if (ai1.IsUnderflowSupported)
            {
                if (var1 == ai1.UnderflowIndication || var2 == ai2.UnderflowIndication)
                {
                    var1 = (float)ai1.UnderflowIndication;
                    var2 = (float)ai2.UnderflowIndication;
                }
            }
        }

        public abstract void Dispose();
	}
}
