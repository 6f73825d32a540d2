/*
 * Models one device as an Info record, register and coil tables keyed by address, and a table of
 * named constant parameters. Callers fill the tables through AddRegister, AddCoil and
 * AddConstParameter, then read or update entries by key. SetRegisterValue writes through
 * Register.Value, so a register's ValueChanged handlers run from there. Identity properties such
 * as Code, Name and Address read and write the Info object and have no fields of their own. Clone
 * builds a copy whose addressed entries are independent of the original.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace DevLib
{
    [Serializable]
    public class Device
    {
        #region Members

        /// <summary>
        /// Marked NonSerialized, so the port settings are not saved with the device and are null
        /// after binary deserialization until set again.
        /// </summary>
        [NonSerialized]
        CommLib.Settings.SerialConnectionSettings serialCommunicationSettings;
        /// <summary>
        /// Every identity property below reads and writes through this object.
        /// </summary>
        Info deviceInformation;
        /// <summary>
        /// Keys are boxed int addresses taken from Register.Address, and values are Register
        /// objects. A boxed short 5 does not equal a boxed int 5 in a Hashtable, so lookups must
        /// pass an int.
        /// </summary>
        Hashtable registerAddressTable;
        Hashtable coilAddressTable;
        /// <summary>
        /// Keyed by ConstParameter.Name; Hashtable.Add rejects a second parameter with the same
        /// name.
        /// </summary>
        Hashtable constParameterList;

        // Cihaza ait bütün registerlar
        Hashtable allRegistersTable;
        // Cihaza ait bütün coiller
        Hashtable allCoilsTable;
        // Konfigurasyon vb. sekmeleri için olan sabit parametrelerin listesi.
        Hashtable allConstantsTable;

        /// <summary>
        /// Stays -1 until a caller sets it; Clone carries the value over.
        /// </summary>
        int maxRegisterAddress = -1;

        DeviceStructure deviceStructure;

        Image picture;

        #endregion

        #region Initilizations

        /// <summary>
        /// Creates every table empty and gives the device a fresh Info and DeviceStructure. After
        /// this, only the serial settings, the picture and Info's specification list are null.
        /// </summary>
        public Device()
        {
            deviceInformation = new Info();
            registerAddressTable = new Hashtable();
            coilAddressTable = new Hashtable();
            constParameterList = new Hashtable();
            allRegistersTable = new Hashtable();
            allCoilsTable = new Hashtable();
            allConstantsTable = new Hashtable();

            deviceStructure = new DeviceStructure();
        }

        /// <summary>
        /// Copies information, registers and coils with fresh objects. The copy has a new empty
        /// DeviceStructure and empty all-tables, the same constant parameters and no serial
        /// settings; the picture and specification list are shared with the original.
        /// </summary>
        public Device Clone()
        {
            Info deviceInformation = new Info();
            deviceInformation.IsProgrammable = IsProgrammable;
            deviceInformation.Address = Address;
            deviceInformation.Category = Category;
            deviceInformation.Code = Code;
            deviceInformation.Description = Description;
            deviceInformation.Name = Name;
            deviceInformation.TechnicalSpecifications = TechnicalSpecifications;

            Hashtable registerAddressTable = new Hashtable();
            Register register;
            // Each register is cloned together with its parameter list and decimal point record,
            // so the copy's values change independently. Handlers attached to the original's
            // ValueChanged are not carried over, because Register.Clone creates a new object.
            foreach (DictionaryEntry dictionaryEntry in this.registerAddressTable)
            {
                register = (Register)dictionaryEntry.Value;
                registerAddressTable.Add((int)dictionaryEntry.Key, register.Clone());
            }
            Hashtable coilAddressTable = new Hashtable();
            Coil coil;
            foreach (DictionaryEntry dictionaryEntry in this.coilAddressTable)
            {
                coil = (Coil)dictionaryEntry.Value;
                coilAddressTable.Add((int)dictionaryEntry.Key, coil.Clone());
            }
            // Fields are assigned after construction and replace the empty register, coil and
            // parameter tables that the default constructor made.
            Device device = new Device();
            device.deviceInformation = deviceInformation;
            device.registerAddressTable = registerAddressTable;
            device.coilAddressTable = coilAddressTable;
            // The copy gets its own table of the same constant parameters, which describe the
            // model rather than one unit.
            device.constParameterList = (Hashtable)constParameterList.Clone();
            device.maxRegisterAddress = this.maxRegisterAddress;
            device.Picture = picture;

            return device;
        }
        /// <summary>
        /// Both extra constructors chain to the default one first, so the Info object exists before
        /// Code is written into it.
        /// </summary>
        public Device(int code) : this() 
        {
            Code = code;
        }
        public Device(int code, string name, string category) : this()
        {
            Code = code;
            Name = name;
            Category = category;
        }

        #endregion

        #region Properties

        public byte Address
        {
            get { return deviceInformation.Address; }
            set { deviceInformation.Address = value; }
        }
        public int RegisterCount
        {
            // Counts only entries added to the address table, not AllRegistersTable.
            get { return registerAddressTable.Count; }
        }
        public int CoilCount
        {
            get { return coilAddressTable.Count; }
        }
        public int Code
        {
            get { return deviceInformation.Code; }
            set { deviceInformation.Code = value; }
        }
        public string Name
        {
            get { return deviceInformation.Name; }
            set { deviceInformation.Name = value; }
        }
        public string Category
        {
            get { return deviceInformation.Category; }
            set { deviceInformation.Category = value; }
        }
        public string Description
        {
            get { return deviceInformation.Description; }
            set { deviceInformation.Description = value; }
        }
        public bool IsProgrammable
        {
            get { return deviceInformation.IsProgrammable; }
            set { deviceInformation.IsProgrammable = value; }
        }

        #endregion

        #region Methods

        public void AddRegister(Register register)
        {
            // Hashtable.Add throws ArgumentException when a register with the same Address is
            // already present, so each address holds at most one register.
            registerAddressTable.Add(register.Address, register);
        }
        public void AddCoil(Coil coil)
        {
            coilAddressTable.Add(coil.Address, coil);
        }
        public void AddConstParameter(ConstParameter parameter)
        {
            constParameterList.Add(parameter.Name, parameter);
        }
        public ConstParameter GetConstParameter(string name)
        {
            // Returns null when no parameter has that name: the Hashtable indexer yields null for
            // a missing key, and the cast passes null through. The two address lookups below
            // behave the same way.
            return (ConstParameter)constParameterList[name];
        }
        public Register GetRegisterByAddress(int address)
        {
            return (Register)registerAddressTable[address];
        }
        public Coil GetCoilByAddress(int address)
        {
            return (Coil)coilAddressTable[address];
        }
        public void SetRegisterValue(int registerAddress, short value)
        {
            // Addresses that are not in the table are ignored without error. Register.Value raises
            // ValueChanged only when the new number differs from the stored one.
            if (registerAddressTable.Contains(registerAddress))
            {
                ((Register)registerAddressTable[registerAddress]).Value = value;
            }
        }
        public void SetCoilValue(int coilAddress, bool value)
        {
            if (coilAddressTable.Contains(coilAddress))
            {
                ((Coil)coilAddressTable[coilAddress]).Value = value;
            }
        }

        #endregion

        #region properties

        public CommLib.Settings.SerialConnectionSettings SerialCommunicationSettings
        {
            get { return serialCommunicationSettings; }
            set { serialCommunicationSettings = value; }
        }
        public int MaxRegisterAddress
        {
            get { return maxRegisterAddress; }
            set { maxRegisterAddress = value; }
        }
        public Hashtable RegisterAddressTable
        {
            // Exposes the live table itself, so entries added or removed through it change
            // RegisterCount and lookups directly.
            get { return registerAddressTable; }
        }
        public Hashtable CoilAddressTable
        {
            get { return coilAddressTable; }
        }

        public DeviceStructure DeviceStructure
        {
            get { return deviceStructure; }
            set { deviceStructure = value; }
        }

        public Image Picture
        {
            get { return picture; }
            set { picture = value; }
        }

        public Hashtable AllRegistersTable
        {
            get { return allRegistersTable; }
        }

        public Hashtable AllCoilsTable
        {
            get { return allCoilsTable; }
        }

        public List<string> TechnicalSpecifications
        {
            // Null on a new device, because Info never creates the list.
            get { return deviceInformation.TechnicalSpecifications; }
            set { deviceInformation.TechnicalSpecifications = value; }
        }

        #endregion
    }
}
