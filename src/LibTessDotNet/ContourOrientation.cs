/*
 * Contour winding choices: keep as given, clockwise, or counterclockwise.
 */
namespace LibTessDotNet
{
    public enum ContourOrientation
    {
        Original,
        Clockwise,
        CounterClockwise,
    }
}
