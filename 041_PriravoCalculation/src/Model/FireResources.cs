/*
 * Holds a count of people and a count of equipment, compared by value, with a hash code that is
 * computed lazily and cached.
 */
using System;
using System.Runtime.CompilerServices;

namespace Priravo.Calculation.Model
{
    public class FireResources
    {
        private int fa;

        private int fb;

        public int Humans
        {
            get
            {
                return fa;
            }
            set
            {
                fa = value;
                cacheHashCode = 0;
            }
        }

        /// <summary>
        /// Zero means the hash is not computed yet. Both setters reset it, and NonSerialized keeps
        /// it out of serialized copies so they recompute it.
        /// </summary>
        [NonSerialized()]
        private int cacheHashCode;

        public int Technics
        {
            get
            {
                return fb;
            }
            set
            {
                fb = value;
                cacheHashCode = 0;
            }
        }

        public FireResources()
        {
        }

        public FireResources(int humans, int technics)
        {
            fa = humans;
            fb = technics;
        }

        public override bool Equals(object obj)
        {
            // Any FireResources, including subclasses, with the same two counts is equal; null or
            // another type is not.
            var other = obj as FireResources;
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            return Humans == other.Humans && Technics == other.Technics;
        }

        /// <summary>
        /// Humans 3 and Technics 2 give 3 ^ 794 = 793. A hash of exactly 0, as for 0 and 0, is
        /// recomputed on every call, since 0 also marks an empty cache.
        /// </summary>
        public override int GetHashCode()
        {
            if (cacheHashCode == 0)
            {
                cacheHashCode = Humans.GetHashCode() ^ (Technics.GetHashCode() * 397);
            }

            return cacheHashCode;
        }

        public override string ToString()
        {
            return string.Format("Humans: {0}, Technics: {1}", Humans, Technics);
        }
    }
}
