/*
 * Output element kinds, numbered zero to two, selected by integer value.
 */
namespace LibTessDotNet
{
    public enum ElementType : int
    {
        Polygons = 0,
        ConnectedPolygons = 1,
        BoundaryContours = 2,
    }
}
