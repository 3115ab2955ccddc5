/// <summary>
/// Holds paired unit conversion factors; each pair's two factors multiply to about 1.
/// </summary>
public static class MathExtensions
{
    public const double KILOGRAM_TO_POUNDS = 2.20462262185;
    public const double POUND_TO_KILOGRAMS = 0.45359237;
    public const double CENTIMETER_TO_INCHES = 0.393700787;
    public const double INCH_TO_CENTIMETERS = 2.54;
}
