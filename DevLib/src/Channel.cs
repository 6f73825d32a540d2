/*
 * Holds the settings of one logger channel: its number, unit, definition text, decimal point,
 * index and alarm limits, each kept in a plain field with get/set access. ChannelDefinitionNumber
 * is the only derived value, and it is cut out of the channel number.
 */
using System;

namespace DevLib
{
	[Serializable]
	public sealed class Channel
	{
		private string channelNumber;
		private string unit;
		private string definition;
		private int decimalPoint;

		private int channelIndex;

		private bool useAlarmValues;
		private bool useAlarmForSensorBreak;
		private decimal lowerAlarmValue;
		private decimal upperAlarmValue;

		/// <summary>
		/// The decimal point and alarm fields are not set here, so they start at 0, false and 0
		/// until assigned.
		/// </summary>
		public Channel(int channelIndex, string channelNumber, string unit, string definition)
		{
			this.channelIndex = channelIndex;
			this.channelNumber = channelNumber;
			this.unit = unit;
			this.definition = definition;
		}

		public string ChannelNumber
		{
			get { return channelNumber; }
			set { channelNumber = value; }
		}
		public string Unit
		{
			get { return unit; }
			set { unit = value; }
		}
		public string Definition
		{
			get { return definition; }
			set { definition = value; }
		}
		public string ChannelDefinitionNumber
		{
			// Takes the three characters after the first, so "A123B1" gives "123". A number
			// shorter than four characters throws ArgumentOutOfRangeException, and a null one
			// throws NullReferenceException. RegisteredDevices.GetChannel cuts the same span from
			// a channel code to find the owning LoggerDevice.
			get { return channelNumber.Substring(1, 3); }
		}
		public int DecimalPoint
		{
			get { return decimalPoint; }
			set { decimalPoint = value; }
		}
         public int ChannelIndex
         {
             get { return channelIndex; }
             set { channelIndex = value; }
         }
		public bool UseAlarmValues
		{
			get{ return useAlarmValues ;}
			set{ useAlarmValues = value;}
		}
		public decimal LowerAlarmValue
		{
			get{return lowerAlarmValue ;}
			set{this.lowerAlarmValue = value;}
		}
		public decimal UpperAlarmValue
		{
			get{ return upperAlarmValue ;}
			set{upperAlarmValue = value ;}
		}
		public bool UseAlarmForSensorBreak
		{
			get{ return useAlarmForSensorBreak ;}
			set{useAlarmForSensorBreak = value ;}
		}

	}
}
