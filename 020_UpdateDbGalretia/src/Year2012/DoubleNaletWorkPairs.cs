/*
 * Holds six string values passed together to the constructor and returns each through its own
 * getter. There are no setters, so an instance's values stay fixed after construction.
 */
namespace UpdateDb.Galretia.Year2012
{
    internal class DoubleNaletWorkPairs
    {
        private string vrem;
        private string nalet;
        private string fire;
        private string time;
        private string sliv;
        private string vozd;
        /// <summary>
        /// Stores each argument exactly as given, with no checks, so null or empty strings come
        /// back unchanged from the getters.
        /// </summary>
        public DoubleNaletWorkPairs(string vrem, string nalet, string fire, string time, string sliv, string vozd)
        {
            this.vrem = vrem;
            this.nalet = nalet;
            this.fire = fire;
            this.time = time;
            this.sliv = sliv;
            this.vozd = vozd;
        }

        public string GetVrem()
        {
            return vrem;
        }
        public string GetNalet()
        {
            return nalet;
        }
        public string GetFire()
        {
            return fire;
        }
        public string GetTime()
        {
            return time;
        }
        public string GetSliv()
        {
            return sliv;
        }
        public string GetVozd()
        {
            return vozd;
        }
    }
}
