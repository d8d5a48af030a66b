/*
 * OSM highway categories; ParseFile lowercases the highway value before matching it against these
 * lowercase names.
 */
namespace Data.Gis.Model.BaseObject
{
    public enum OsmRoad
    {
        tertiary = 0,
        footway = 1,
        unclassified = 2,
        track = 3,
        residential = 4,
        pedestrian = 5,
        secondary = 6,
        service = 7,
        primary = 8,
        road = 9,
        trunk = 10,
        trunk_link = 11,
        secondary_link = 12
    }
}
