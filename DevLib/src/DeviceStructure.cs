/*
 * Holds the identity block of one unit: serial number, program and licence codes, chip id and chip
 * serial, index, an availability flag and a maker string. Each new Device gets its own fresh
 * instance. RegisteredDevices finds logger devices by comparing CihazSeriNo as text.
 */
using System;
using System.Runtime.Serialization; // Serializable nesnelerinin yer aldığı ad byte
using DevLib;


namespace DevLib
{
	[Serializable]
	public sealed class DeviceStructure
	{
		private string uretici = "ALMENIX ";

		/// <summary>
		/// The chip serial starts empty and Available starts false, so a new structure reads as not
		/// yet filled.
		/// </summary>
		private string chipSerialNumber = "";
		private bool available = false;
		

		private uint cihazSeriNo;
		private ushort programKodu;
		private uint lisansKodu;
		private uint chipId;
		private uint cihazIndex;

		public string Uretici
		{
			get{return uretici;}
			set{uretici = value;}
		}
		public uint CihazSeriNo
		{
			get{return cihazSeriNo;}
			set{cihazSeriNo = value;}
		}
		public ushort ProgramKodu
		{
			get{return programKodu;}
			set{programKodu = value;}
		}
		public uint LisansKodu
		{
			get{return lisansKodu;}
			set{lisansKodu = value;}
		}
		public uint ChipId
		{
			get{return chipId;}
			set{chipId = value;}
		}
		public string ChipSerialNumber
		{
			get{return chipSerialNumber;}
			set{chipSerialNumber = value;}
		}
		public bool Available
		{
			get{return available ;}
			set{available = value ;}
		}
		public uint CihazIndex
		{
			get{return cihazIndex ;}
			set{cihazIndex = value ;}
		}

	}
}
