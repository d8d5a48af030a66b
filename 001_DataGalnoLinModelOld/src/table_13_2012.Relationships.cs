/*
 * Keeps both ends of this row's links to a ParachuteProp and a Ter in step after a reference
 * property changes. Each fixup runs from its property setter once the new reference is already
 * stored, so it works from the previous and the current value. It takes the row out of the old
 * parent's collection and adds it to the new one's, copies the parent's key into the foreign-key
 * property, and records the change for the tracker. Nothing happens while deserializing.
 */
namespace Data.GalnoLin.Model.Old
{
    public partial class table_13_2012
    {
        #region Navigation fixing

        private void FixupParachuteProp(ParachuteProp previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // The row is removed from the old parent only if it is there, so a parent that never
            // listed it is left untouched.
            if (previousValue != null && previousValue.table_13_2012.Contains(this))
            {
                previousValue.table_13_2012.Remove(this);
            }
    
            if (ParachuteProp != null)
            {
                if (!ParachuteProp.table_13_2012.Contains(this))
                {
                    ParachuteProp.table_13_2012.Add(this);
                }
                // The key is copied only when it differs. Because the value assigned equals
                // ParachuteProp.ParachutePropId, the ParachutePropId setter's mismatch check
                // passes and the reference just set is kept.
                if (ParachutePropId != ParachuteProp.ParachutePropId)
                {
                    ParachutePropId = ParachuteProp.ParachutePropId;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the stored original, the link is back where it
                // started and the entry is dropped. Otherwise the previous value is passed to
                // RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("ParachuteProp")
                    && ChangeTracker.OriginalValues["ParachuteProp"] == ParachuteProp)
                {
                    ChangeTracker.OriginalValues.Remove("ParachuteProp");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ParachuteProp", previousValue);
                }
                // A newly attached parent that isn't tracking yet is switched on, so later edits
                // to it are tracked too.
                if (ParachuteProp != null && !ParachuteProp.ChangeTracker.ChangeTrackingEnabled)
                {
                    ParachuteProp.StartTracking();
                }
            }
        }
    
        private void FixupTer(Ter previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.table_13_2012.Contains(this))
            {
                previousValue.table_13_2012.Remove(this);
            }
    
            if (Ter != null)
            {
                if (!Ter.table_13_2012.Contains(this))
                {
                    Ter.table_13_2012.Add(this);
                }
                // Ter's key property is id, so TerId is copied from it under the same guard as for
                // ParachuteProp.
                if (TerId != Ter.id)
                {
                    TerId = Ter.id;
                }
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Ter")
                    && ChangeTracker.OriginalValues["Ter"] == Ter)
                {
                    ChangeTracker.OriginalValues.Remove("Ter");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Ter", previousValue);
                }
                if (Ter != null && !Ter.ChangeTracker.ChangeTrackingEnabled)
                {
                    Ter.StartTracking();
                }
            }
        }

        #endregion
    }
}
