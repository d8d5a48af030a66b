/*
 * Event argument type that carries no data beyond EventArgs.
 */
using System;

namespace Data.Gis.Model.BaseObject
{
   public class UnknownEventArgs: EventArgs
    {
        #region Constructor
        public UnknownEventArgs()
        {
        }
        #endregion
    }
}
