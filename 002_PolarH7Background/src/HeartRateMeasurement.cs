/*
 * Holds one decoded heart-rate reading; ExpendedEnergy stays 0 unless HasExpendedEnergy is true,
 * and ToString shows only the rate.
 */
using System;

namespace PolarH7Background
{
    public sealed class HeartRateMeasurement
    {
        public ushort HeartRateValue { get; set; }

        public bool HasExpendedEnergy { get; set; }

        public ushort ExpendedEnergy { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public override string ToString()
        {
            return this.HeartRateValue.ToString();
        }

    }
}
