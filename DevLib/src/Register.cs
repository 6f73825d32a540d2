/*
 * Represents one device register: address, access flags, limits, factory default, descriptions,
 * page and category, a list of named parameters, decimal point settings and a 16-bit raw value.
 * Writing Value stores the number and raises ValueChanged only when it differs, which is how
 * Device.SetRegisterValue notifies listeners. ScreenValue is a separate field that nothing here
 * derives from Value. Clone gives Device.Clone a copy with its own parameter objects and decimal
 * point record.
 */
using System;
using System.Collections.Generic;
using DevLib;

namespace DevLib
{
	/// <summary>
	///    Yazılım ve Cihaz arasındaki haberleşmenin temel kısmı.
	/// </summary>
	/// <remarks>
	///    Cihazın tüm çalışma değişkenleri (Ayar, Kalibrasyon, canlı değerler...) register altında saklanır ve işlenir.
	/// </remarks>
	[Serializable]
	public class Register
	{
        /// <summary>
        /// Handler signature for ValueChanged; the sender is the register whose value changed.
        /// </summary>
        public delegate void RegisterHandler(object sender, RegisterArgs e);

        [Serializable]
        public enum EGeneralType
        {
            Rezerved,
            Configuration,
            Calibration,
            Operation,
            Unknown
        }

		#region Members
        public event RegisterHandler ValueChanged;

		int address;
		bool length;
		bool canRead;
		bool canWrite;
		string name;
		int minimumValue;
		int maximumValue;
		int factoryDefault;
		
		string description;
		string turkishDescription;
		string englishDescription;
		bool active = true;
		int pageNo;
		EGeneralType generalType;

		/// <summary>
		/// Value type : unsigned value = 0, signed value = 1, punctuated value = 2, date = 3
		/// </summary> 
		int valueType;
		/// <summary>
		/// Created empty with the register and exposed without a setter, so callers add parameters
		/// to this instance.
		/// </summary>
		List<Parameter> parameterList = new List<Parameter>();
		short value;

		[Serializable]
		class DecimalValue
		{
			public int refRegisterAddress;
			// Noktalı Değerlerin konumu... (0 --> YOK, 1'den 8... noktalının konumu belirtir...)
			public int value;
			public DecimalValue(int add, int val)
			{
				refRegisterAddress = add;
				value = val;
			}
		}

		/// <summary>
		/// Every new register starts with reference address -1 and position 0. Clone gives the copy
		/// its own record, so changing one register's decimal point never alters another.
		/// </summary>
		DecimalValue decimalValue =new DecimalValue(-1,0);
		
		#endregion

		#region Properties

		public int Address
		{
			get{return address;}
			set{address = value;}
		}
		public bool Length
		{
			get{return length;}
			set{length = value;}
		}
		public bool CanRead
		{
			get{return canRead;}
			set{canRead = value;}
		}
		public bool CanWrite
		{
			get{return canWrite;}
			set{canWrite = value;}
		}
		public string Name
		{
			get{return name;}
			set{name = value;}
		}
		public int MinimumValue
		{
			get{return minimumValue;}
			set{minimumValue = value;}
		}
		public int MaximumValue
		{
			get{return maximumValue;}
			set{maximumValue = value;}
		}
		public string Description
		{
			get{return description;}
			set{description = value;}
		}
		public string TurkishDescription
		{
			get{return turkishDescription;}
			set{turkishDescription = value;}
		}
		public string EnglishDescription
		{
			get{return englishDescription;}
			set{englishDescription = value;}
		}
		public bool Active
		{
			get{return active;}
			set{active = value;}
		}
		public int PageNo
		{
			get{return pageNo;}
			set{pageNo = value;}
		}
		public int ValueType
		{
			get{return valueType;}
			set{valueType = value;}
		}
		public List<Parameter> ParameterList
		{
			get{return parameterList;}
		}
		/// <summary>
		/// 16 bitlik işaretsiz tam sayı olarak cihaz hafızasındaki değeri tutar.
		/// </summary>
		/// <remarks>
		///    Bu değer, Gerçek ya da Gösterilen değer(ScreenValue) ile karıştırılmamalıdır. 
		/// </remarks>
		public short Value
		{
			get{ 
				return value;
			} 
			set 
			{ 
                try
                {
                    // Comparing first means that writing the same number twice raises no event.
                    if (this.value != value)
                    {
                        // The value is stored before the event fires, so handlers that read the
                        // sender already see the new number.
                        this.value = value;
                        RegisterArgs e = new RegisterArgs("Value changed");
                        // Checked for null because an event with no subscribers has no delegate to
                        // call.
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, e);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including one thrown by a handler, is written to the console
                    // and rethrown unchanged, so the caller still receives it.
                    Console.WriteLine(e);
                    throw;
                }
			}
		}
		public int FactoryDefault
		{
			get{ return factoryDefault;}
			set{factoryDefault = value;}
		}
		public int ReferenceAddressForDecimalPoint
		{
			get{return decimalValue.refRegisterAddress;}
			set{decimalValue.refRegisterAddress=value;}
		}
		public int DecimalPoint
		{
			get{return decimalValue.value;}
			set{decimalValue.value=value;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns object, so callers cast the result. ValueChanged handlers, GeneralType,
		/// RawPreferences and ScreenValue are not copied and start at their defaults, and
		/// UpdateRequired starts true.
		/// </summary>
		internal object Clone()
		{
			Register clone = new Register();
			clone.active = active;
			clone.address = address;
			clone.canRead = canRead;
			clone.canWrite = canWrite;
			clone.decimalValue = new DecimalValue(this.decimalValue.refRegisterAddress, this.decimalValue.value);
			clone.description = description;
			clone.englishDescription = englishDescription;
			clone.factoryDefault = factoryDefault;
			clone.length = length;
			clone.maximumValue = maximumValue;
			clone.minimumValue = minimumValue;
			clone.name = name;
			clone.pageNo = pageNo;
			List<Parameter> parameterList = new List<Parameter>();
			for(int i = 0; i < this.parameterList.Count; i++)
			{
				Parameter parameter = new Parameter();
				parameter.Explanation = this.parameterList[i].Explanation;
				parameter.Id = this.parameterList[i].Id;
				parameter.Name = this.parameterList[i].Name;
				parameter.Value = this.parameterList[i].Value;
				parameterList.Add(parameter);
			}
			clone.parameterList = parameterList;
			clone.turkishDescription = turkishDescription;
			// Assigned to the field directly, so cloning never raises ValueChanged.
			clone.value = value;
			clone.valueType = valueType;
			return clone;
		}
		#endregion

		#region Initilizations

		/// <summary>
		/// Default
		/// </summary>
		public Register()
		{
		}

		#endregion
        
		/// <summary>
		/// NonSerialized with an initializer. A register restored by binary deserialization reads
		/// false here, because field initializers do not run then, while a newly constructed one
		/// reads true.
		/// </summary>
		[NonSerialized]
        bool updateRequired = true;

        public bool UpdateRequired
        {
            get { return updateRequired; }
            set { updateRequired = value; }
        }

        string rawPreferences;

        public string RawPreferences
        {
            get { return rawPreferences; }
            set { rawPreferences = value; }
        }

        public EGeneralType GeneralType
        {
            get { return generalType; }
            set { generalType = value; }
        }
		decimal screenValue;

		public decimal ScreenValue
		{
			get { return screenValue; }
			set { screenValue = value; }
		}

        public override string ToString()
        {
            // For example, address 40 named "Temp" gives "Address: 40 Name: Temp".
            return "Address: " + address + " Name: " + name;
        }
    }
}
