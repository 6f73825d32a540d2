/*
 * Describes one coil: an on/off point of a device with an address, read/write flags, a name, two
 * descriptions and its current state. Device keeps coils in a table keyed by Address and updates
 * them through SetCoilValue. Device.Clone duplicates each coil with Clone, so the copies do not
 * share state.
 */
using System;

namespace DevLib
{
    [Serializable]
    public class Coil
    {
        #region Members

        bool value;
        int address;
        bool canRead;
        bool canWrite;
        string name;
        string turkishDescription;
        string englishDescription;

        #endregion

        #region Properties

        public int Address
        {
            get { return address; }
            set { address = value; }
        }
        public bool CanRead
        {
            get { return canRead; }
            set { canRead = value; }
        }
        public bool CanWrite
        {
            get { return canWrite; }
            set { canWrite = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string TurkishDescription
        {
            get { return turkishDescription; }
            set { turkishDescription = value; }
        }
        public string EnglishDescription
        {
            get { return englishDescription; }
            set { englishDescription = value; }
        }
        public bool Value
        {
            get { return value; }
            set { this.value = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new coil and copies all seven fields into it. They are all bools, ints or
        /// strings, so changing the copy never touches the original.
        /// </summary>
        public Coil Clone()
        {
            Coil coil = new Coil();
            coil.address = address;
            coil.canRead = canRead;
            coil.canWrite = canWrite;
            coil.englishDescription = englishDescription;
            coil.name = name;
            coil.turkishDescription = turkishDescription;
            coil.value = value;

            return coil;
        }

        #endregion
    }
}
