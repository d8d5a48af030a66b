/*
 * Pairs a raw package byte array with a serializable header that holds an abonent string plus
 * route and block bytes. CalcGPSData hands the bytes to ParsedGPSPackage, whose constructor
 * decodes them at once. It returns null when no bytes are set.
 */
using System;

namespace Data.Gis.Services.Packager
{
    /// <summary>
    /// Binary serialization writes the fields of this class, so renaming or retyping a field
    /// changes the serialized form.
    /// </summary>
    [Serializable]
    public class HeadPackage
    {
        private string fNumAbonent;
        private byte fNumMarshrut;
        private byte fNumBlock;

        public HeadPackage()
        {
            this.fNumAbonent = "";
            this.fNumMarshrut = 0;
            this.fNumBlock = 0;
        }
        public HeadPackage(string nAbonent)
        {
            this.fNumAbonent = nAbonent;
            this.fNumMarshrut = 0;
            this.fNumBlock = 0;
        }

        public HeadPackage(string nAbonent, byte nMarshrut, byte nBlock)
        {
            this.fNumAbonent = nAbonent;
            this.fNumMarshrut = nMarshrut;
            this.fNumBlock = nBlock;
        }

        public string Abonent
        {
            get { return fNumAbonent; }
            set { fNumAbonent = value; }
        }

        public byte Marshrut
        {
            get { return fNumMarshrut; }
            set { fNumMarshrut = value; }
        }

        public byte Block
        {
            get { return fNumBlock; }
            set { fNumBlock = value; }
        }
    }
	
    [Serializable]
    public class GPSPackage
    {
        private HeadPackage fHead;
        private byte[] fPackage;
        
        public GPSPackage()
        {
            fHead = new HeadPackage();
            fPackage = null;
        }
        
        /// <summary>
        /// The array reference is stored as given, so later changes to the caller's array show
        /// through Pack.
        /// </summary>
        public GPSPackage(HeadPackage headPack, byte[] pack)
        {
            this.fHead = headPack;
            this.fPackage = pack;
        }

        public HeadPackage Head
        {
            get { return fHead; }
            set { fHead = value; }
        }

        public byte[] Pack
        {
            get { return fPackage; }
            set { fPackage = value; }
        }

        /// <summary>
        /// A new ParsedGPSPackage is built on every call, so each call decodes the bytes again.
        /// </summary>
        public ParsedGPSPackage CalcGPSData()
        {
            if (this.fPackage == null)
            {
                return null;
            }
            return new ParsedGPSPackage(this.fPackage);
        }
    }
}
