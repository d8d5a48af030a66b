/*
 * Keeps a layer's geometries in insertion order and also indexes them by their ID string. It
 * raises a Before event and an After event around each add, remove and replace, so subscribers can
 * react to every change made through the collection. Handlers receive a TypedCollectionArgument
 * that wraps the affected geometry.
 */
using System;
using System.Collections.ObjectModel;
using Data.Gis.Model.GeoObject.Geometries;
using Data.Gis.Model.Utility;

namespace Data.Gis.Model.Layer{
    public class GeometryDictionary : KeyedCollection<string, Geometry> {
        //-----------------------------------------------------
        public event EventHandler<TypedCollectionArgument<Geometry>> BeforeElementDeleted;
        public event EventHandler<TypedCollectionArgument<Geometry>> BeforeElementAdded;
        public event EventHandler<TypedCollectionArgument<Geometry>> BeforeElementSetted;
        public event EventHandler<TypedCollectionArgument<Geometry>> AfterElementDeleted;
        public event EventHandler<TypedCollectionArgument<Geometry>> AfterElementAdded;
        public event EventHandler<TypedCollectionArgument<Geometry>> AfterElementSetted;
        //-----------------------------------------------------
        protected override string GetKeyForItem(Geometry item){
            // The ID is read as the key at insertion, so two geometries with the same ID cannot
            // both be added.
            return item.ID;
        }

        protected override void InsertItem(int index, Geometry item){
            if (BeforeElementAdded != null)
                BeforeElementAdded(this, new TypedCollectionArgument<Geometry>(item));
            // If the base insert throws, for example on a duplicate ID, BeforeElementAdded has
            // already fired but AfterElementAdded will not fire.
            base.InsertItem(index, item);
            if (AfterElementAdded != null)
                AfterElementAdded(this, new TypedCollectionArgument<Geometry>(item));
        }

        protected override void RemoveItem(int index){
            // An index at or past the end returns silently without raising either event, where the
            // base class would throw.
            if (Count <= index) return;
            Geometry item = this[index];
            if (BeforeElementDeleted != null)
                BeforeElementDeleted(this, new TypedCollectionArgument<Geometry>(item));
            base.RemoveItem(index);
            if (AfterElementDeleted != null)
                AfterElementDeleted(this, new TypedCollectionArgument<Geometry>(item));
        }

        protected override void SetItem(int index, Geometry item){
            if (BeforeElementSetted != null)
                BeforeElementSetted(this, new TypedCollectionArgument<Geometry>(item));
            // Both events carry the new item; the geometry being replaced is not passed to
            // handlers.
            base.SetItem(index, item);
            if (AfterElementSetted != null)
                AfterElementSetted(this, new TypedCollectionArgument<Geometry>(item));
        }
    }
}
