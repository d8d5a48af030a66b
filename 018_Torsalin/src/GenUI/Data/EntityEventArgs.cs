/*
 * Carries a list of changed objects and a ManyChanges flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torsalin.GenUI.Data
{
    public sealed class EntityEventArgs
    {
        #region Private Fields

        private Boolean nt = false;
        private IList objects;

        #endregion Private Fields

        #region Construct

        /// <summary>
        /// This leaves Objects null and ManyChanges false.
        /// </summary>
        public EntityEventArgs()
        {

        }

        /// <summary>
        /// The single object is wrapped in a new one-item list.
        /// </summary>
        public EntityEventArgs(object obj, bool manyChanges)
        {
            objects = new List<object>();
            objects.Add(obj);
            this.nt = manyChanges;
        }

        /// <summary>
        /// The caller's list reference is stored as given.
        /// </summary>
        public EntityEventArgs(IList objects, bool manyChanges)
        {
            this.objects = objects;
            this.nt = manyChanges;
        }

        #endregion Construct

        #region Public Properties

        public IList Objects { get { return objects; } }

        public Boolean ManyChanges
        {
            get { return this.nt; }
            set { this.nt = value; }
        }

        #endregion Public Properties
    }
}
