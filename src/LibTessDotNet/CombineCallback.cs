/*
 * Delegate producing one data object from weighted source data at a position.
 */
namespace LibTessDotNet
{
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}
