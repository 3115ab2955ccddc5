using System;

namespace Acceleration
{
    /// <summary>
    /// The 32-bit encoding parameters records use for fractional values: bits 0 to 23 are a
    /// two's-complement significand, bits 24 to 31 a two's-complement exponent, and the value is
    /// significand / 2^23 x 2^exponent. So 0x09400000 decodes to 256.
    /// </summary>
    public static class SspCodec
    {
        public static double Decode(uint value)
        {
            // Shifting left then back right sign-extends the 24-bit significand.
            int significand = (int)(value << 8) >> 8;
            int exponent = (sbyte)(value >> 24);
            return significand / (double)(1 << 23) * Math.Pow(2, exponent);
        }
    }
}
