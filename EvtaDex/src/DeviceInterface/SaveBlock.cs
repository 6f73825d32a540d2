/*
 * Captures a device's state for serialization: a device code, a program manager and an ordered
 * list of register address/value pairs. The constructor starts with an empty list, and each
 * AddRegisterBlock call appends one Block, so entries keep the order they were added in. Duplicate
 * addresses are kept as separate entries.
 */
using System;
using EvtaDex.ProfileControlProgram;
using System.Collections.Generic;

namespace EvtaDex.DeviceInterface
{
    [Serializable]
    public class SaveBlock
    {
        private int deviceCode;
        private ProfileControlProgramManager programManager;
        private List<Block> registerList;

        public int DeviceCode
        {
            get
            {
                return deviceCode;
            }

            set
            {
                deviceCode = value;
            }
        }

        public ProfileControlProgramManager ProgramManager
        {
            get
            {
                return programManager;
            }

            set
            {
                programManager = value;
            }
        }

        public List<Block> RegisterList
        {
            get
            {
                return registerList;
            }

            set
            {
                registerList = value;
            }
        }

        public SaveBlock(ProfileControlProgramManager programManager, int deviceCode)
        {
            this.programManager = programManager;
            this.deviceCode = deviceCode;
            // The list is created here so AddRegisterBlock can append at once; assigning null
            // through RegisterList afterwards would make AddRegisterBlock throw.
            this.registerList = new List<Block>();
        }

        /// <summary>
        /// Appends without validation, so calling it twice with address 5 leaves two entries for
        /// address 5.
        /// </summary>
        public void AddRegisterBlock(int address, short value)
        {
            this.registerList.Add(new Block(address, value));
        }
    }

    /// <summary>
    /// Holds one register as an address and a signed 16-bit value, from -32768 to 32767.
    /// </summary>
    [Serializable]
    public class Block
    {
        private int address;
        private short value;

        public int Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        public short Value
        {
            get
            {
                return value;
            }

            set
            {
                this.value = value;
            }
        }

        public Block(int address, short value)
        {
            this.address = address;
            this.value = value;
        }
    }
}
