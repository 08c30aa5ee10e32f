/*
 * Holds one decoded heart-rate reading; ToString renders only the heart rate value.
 */
using System;
namespace PolarH7Background
{
    public sealed class HeartRateSample
    {
        public override string ToString()
        {
            return HeartRateValue.ToString();
        }

        public UInt16 HeartRateValue
                                    { get; set; }
        public bool HasExpendedEnergy
                                    { get; set; }
        /// <summary>
        /// The parser leaves this at 0 when HasExpendedEnergy is false.
        /// </summary>
        public UInt16 ExpendedEnergy
                                    { get; set; }
        public DateTimeOffset Timestamp
                                    { get; set; }
    }
}
