/*
 * Holds four string constants, each equal to its own name, for entity add, update, delete and grid
 * selection.
 */
namespace Torsalin.GenUI.Interfaces
{
    public static class KnownEvents
    {
        public const string EntityAdded = "EntityAdded";
        public const string EntityUpdated = "EntityUpdated";
        public const string EntityDeleted = "EntityDeleted";
        public const string EntitiesSelectedInGrid = "EntitiesSelectedInGrid";
    }
}
