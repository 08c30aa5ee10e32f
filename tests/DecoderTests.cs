/*
 * Checks that HeartRateParser.ProcessData and Helpers.ProcessData read the same heart rate, energy
 * flag and energy from the same bytes, and fail alike on short input.
 */
using System;
using PolarH7Background;
using Xunit;
using Buffer = Windows.Storage.Streams.Buffer;

public class DecoderTests
{
    // Each part's decoder, giving heart rate, whether energy is present, and energy.
    private static (int, bool, int) Decode(string part, params byte[] bytes)
    {
        var buffer = new Buffer(bytes);
        if (part == "001")
        {
            var sample = HeartRateParser.ProcessData(buffer);
            return (sample.HeartRateValue, sample.HasExpendedEnergy, sample.ExpendedEnergy);
        }
        var measurement = Helpers.ProcessData(buffer);
        return (measurement.HeartRateValue, measurement.HasExpendedEnergy, measurement.ExpendedEnergy);
    }

    [Theory]
    [InlineData("001")]
    [InlineData("002")]
    public void DecodesByItsFlags(string part)
    {
        Assert.Equal((72, false, 0), Decode(part, 0x00, 72));
        // Flags 0x09 ask for a two-byte rate and an energy field, both low byte first: 0x2C + 0x01
        // × 256 = 300 and 0x10 = 16.
        Assert.Equal((300, true, 16), Decode(part, 0x09, 0x2C, 0x01, 0x10, 0x00));
        Assert.Throws<IndexOutOfRangeException>(() => Decode(part, 0x09, 0x2C, 0x01));
    }
}
