/*
 * Pairs a contour point's position with a caller-supplied data object.
 */
namespace LibTessDotNet
{
    public struct ContourVertex
    {
        public Vec3 Position;
        public object Data;
    }
}
