using Windows.Storage.Streams;

namespace PolarH7Background
{
    /// <summary>
    /// Decodes a heart-rate measurement notification: a flags byte, then the heart rate, then the
    /// optional energy field.
    /// </summary>
    public sealed class Helpers
    {
        public static HeartRateMeasurement ProcessData(IBuffer buffer)
        {
            // Create a new array for the data
            var data = new byte[buffer.Length];
            // Create a reader so we can read the buffer as we want
            DataReader.FromBuffer(buffer).ReadBytes(data);
            // Start at position 0 in the data
            byte position = 0;
            // Bit 0 of the flags byte selects an 8-bit or 16-bit heart value; bit 3 says an energy
            // field follows.
            var flag = data[position];
            // Read the first byte -> Heart value format
            var is16Bit = (flag & 0x01) != 0;
            // The fourth bit shows whether the sensor supports the energy expended feature
            var hasExpendedEnergy = (flag & 0x08) != 0;
            position++;
            ushort heartValue = 0;
            if (is16Bit)
            {
                // Read the next two bytes -> the first byte is the Least significant byte, the second is the Mostly significant byte
                heartValue = (ushort)((data[position + 1] << 8) + data[position]);
                position += 2;
            }
            else
            {
                heartValue = data[position];
                position++;
            }

            ushort expendedEnergy = 0;
            if (hasExpendedEnergy)
            {
                // The energy field follows the heart value, so its offset is 2 or 3 depending on
                // the heart value width.
                expendedEnergy = (ushort)((data[position + 1] << 8) + data[position]);
                position += 2;
            }

            return new HeartRateMeasurement
            {
                HeartRateValue = heartValue,
                HasExpendedEnergy = hasExpendedEnergy,
                ExpendedEnergy = expendedEnergy
            };
        }
    }
}
