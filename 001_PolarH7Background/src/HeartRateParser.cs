/*
 * Decodes a Bluetooth Heart Rate Measurement value into a HeartRateSample. It reads the flags
 * byte, then a one- or two-byte heart rate, then an optional two-byte energy field, with position
 * tracking the next unread byte.
 */
using System;
using Windows.Storage.Streams;
namespace PolarH7Background
{
    public sealed class HeartRateParser
    {
                            public static HeartRateSample ProcessData(IBuffer buffer)
                                    {
                                    // The IBuffer is copied into an array so fields can be indexed
                                    // directly.
                                    byte[] data = new byte[buffer.Length];
                                    DataReader reader = DataReader.FromBuffer(buffer);
                                    reader.ReadBytes(data);

                                    byte position = 0;
                            byte header = data[position];
                                            // Flag bit 0 set means the heart rate is a 16-bit
                                            // value rather than 8-bit.
                                            bool isHeartRateValueSizeLong = (header & (1 << 0)) != 0;
                                // Flag bit 3 marks the energy-expended field; the other flag bits
                                // are not examined.
                                bool hasExpendedEnergy = (header & (1 << 3)) != 0;
                                            position += 1;
                                            UInt16 heartRateValue = 0;
                                            if (isHeartRateValueSizeLong)
                                            {
                                                // The value is little-endian: bytes 0x2C, 0x01 give
                                                // (1 << 8) + 44 = 300.
                                                heartRateValue = (UInt16)((data[position + 1] << 8) + data[position]);
                    position += 2;
                }
                                            else
                                            {
                                                heartRateValue = data[position];
                    position += 1;
                }
                                            UInt16 expendedEnergy = 0;
                                            if (hasExpendedEnergy)
                                            {
                        // The energy field starts after the heart rate, at offset 2 or 3 depending
                        // on the earlier branch.
                        expendedEnergy = (UInt16)((data[position + 1] << 8) + data[position]);
                        position += 2;
                                            }
                        // HasExpendedEnergy lets callers tell an absent energy field from a real
                        // zero.
                        return new HeartRateSample()
                                    {
                                        HeartRateValue = heartRateValue,
                                                     HasExpendedEnergy = hasExpendedEnergy,
                                                     ExpendedEnergy = expendedEnergy,
                                    };
                                    }
    }
}
