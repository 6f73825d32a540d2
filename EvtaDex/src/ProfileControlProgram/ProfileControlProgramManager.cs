/*
 * Holds a controller's profile programs both as a flat array of raw register values and as decoded
 * Step objects, and converts between the two. Each step takes three consecutive values (duration,
 * set value and relay bits), so step s of program p starts at index (p × steps per program + s) ×
 * 3. The device register address is that index plus 10000. The constructor decodes all steps at
 * once; SetStepFromAddress and GetStepFromAddress map a register address back to a step, and
 * getStepPackages encodes a step into three write packets for those registers.
 */
using System;
using System.Collections.Generic;

using EvtaDex.DeviceInterface;

namespace EvtaDex.ProfileControlProgram
{
    [Serializable()]
    public class ProfileControlProgramManager
    {
        private int numberOfPrograms;
        private int numberofStepsPerProgram;
        private int firstStartValue;
        private short decimalPoint;
        private string timeUnit;
        private int durationDecimalPoint;
        private short[] values;
        
        private readonly List<ProfileProgram> programList;

        /// <summary>
        /// Leaves values null and the program list empty.
        /// </summary>
        public ProfileControlProgramManager()
        {
            programList = new List<ProfileProgram>();
        }
        
        public void makeAllProgramsDirty()
        {
            for ( int i = 0; i < programList.Count; i++ )
                programList[i].Dirty = true;
        }

        /// <summary>
        /// _values must hold at least _numberOfPrograms × _numberofStepsPerProgram × 3 entries, or
        /// decoding runs past its end.
        /// </summary>
        public ProfileControlProgramManager(int _numberOfPrograms,
            int _numberofStepsPerProgram,
            int _firstStartValue, short[] _values, byte _decimalPoint, string _timeUnit)
        {
            numberOfPrograms = _numberOfPrograms;
            numberofStepsPerProgram = _numberofStepsPerProgram;
            firstStartValue = _firstStartValue;
            decimalPoint = _decimalPoint;
            timeUnit = _timeUnit;

            programList = new List<ProfileProgram>();

            values = _values;

            CreateProfileControlPrograms();
        }

        public void CreateProfileControlPrograms()
        {
            // Relative index of the current step's first value; it advances by 3 per step and
            // carries on across programs.
            short addr = 0;

            for ( short i = 0; i < numberOfPrograms; i++ )
            {
                ProfileProgram pcp = new ProfileProgram();

                pcp.ProgramNumber = i;
                // StartAddress is the relative index, without the 10000 offset.
                pcp.StartAddress =addr;
                pcp.Dirty = true;

                for ( int j = 0; j < numberofStepsPerProgram; j++ )
                {
                    pcp.StepList.Add(getStep(j, values[addr], values[addr + 1], values[addr + 2]));
                    addr += 3;
                }

                // The list is not cleared first, so a second call appends another full set of
                // programs.
                programList.Add(pcp);
            }
        }

        public int NumberOfPrograms
        {
            get { return numberOfPrograms; }
            set { numberOfPrograms = value; }
        }

        public int NumberofStepsPerProgram
        {
            get { return numberofStepsPerProgram; }
            set { numberofStepsPerProgram = value; }
        }

        public int FirstStartValue
        {
            get { return firstStartValue; }
            set { firstStartValue = value; }
        }

        public short DecimalPoint
        {
            get { return decimalPoint; }
            set { decimalPoint = value; }
        }

        public string TimeUnit
        {
            get { return timeUnit; }
            set { timeUnit = value; }
        }

        public short[] Values
        {
            get { return values; }
            set { values = value; }
        }

        public List<ProfileProgram> ProgramList
        {
            get { return programList; }
        }

        /// <summary>
        /// Reverses getStepPackages. Duration is kept as read, so a flagged step still holds its
        /// negative code.
        /// </summary>
        private Step getStep(int no, short duration, short setvalue, short relayStatus)
        {
            Step step = new Step();

            step.StepNo = no;

            step.Duration = duration;

            if(step.Duration == -1)
                step.APR = true;
            else if(step.Duration == -2)
                step.HLD = true;
            else if(step.Duration == -3)
                step.END = true;

            // The raw value is scaled down by the decimal point count, so raw 1234 with
            // decimalPoint 1 gives 123.4.
            step.SetValue = Convert.ToDecimal(setvalue / Math.Pow(10, decimalPoint));

            int bitLevel;

            // Bits 0 to 3 of relayStatus drive Relay1 to Relay4, so 5 sets Relay1 and Relay3. A
            // negative value leaves all four off, because the C# remainders are then 0 or -1.
            bitLevel = (relayStatus / 1) % 2;

            if(bitLevel == 1)
                step.Relay1 = true;
            else
                step.Relay1 = false;

            bitLevel = (relayStatus / 2) % 2;

            if(bitLevel == 1)
                step.Relay2 = true;
            else
                step.Relay2 = false;

            bitLevel = (relayStatus / 4) % 2;

            if(bitLevel == 1)
                step.Relay3 = true;
            else
                step.Relay3 = false;

            bitLevel = (relayStatus / 8) % 2;

            if(bitLevel == 1)
                step.Relay4 = true;
            else
                step.Relay4 = false;

            return step;
        }

        /// <summary>
        /// Expects the address of a step's duration register. With 16 steps per program, address
        /// 10051 gives relAddr 51, program 51 / 48 = 1 and step (51 - 48) / 3 = 1. Both the raw
        /// array and the decoded step are replaced, so the two stay in agreement.
        /// </summary>
        internal void SetStepFromAddress(ushort address, short duration, short setvalue, short relayStatus)
        {
            int relAddr = address - 10000;
            int progNo = relAddr / (NumberofStepsPerProgram*3);
            int stepNo = (relAddr - progNo*NumberofStepsPerProgram*3) / 3;

            values[relAddr] = duration;
            values[relAddr + 1] = setvalue;
            values[relAddr + 2] = relayStatus;

            // The new Step has no ProgramNumber set; GetStepFromAddress fills it in when the step
            // is read.
            programList[progNo].StepList[stepNo] = getStep(stepNo, duration, setvalue, relayStatus);
        }

        internal Step GetStepFromAddress(ushort address)
        {
            int relAddr = address - 10000;
            int progNo = relAddr / (NumberofStepsPerProgram * 3);
            int stepNo = (relAddr - progNo * NumberofStepsPerProgram * 3) / 3;
            // Returns the stored Step itself, so setting ProgramNumber changes the list entry too.
            Step step = programList[progNo].StepList[stepNo];
            step.ProgramNumber = (short)progNo;

            return step;
        }

        /// <summary>
        /// The flags take precedence over Duration in the order APR, HLD, END. Convert.ToInt16
        /// rounds a decimal to the nearest even whole number and throws OverflowException outside
        /// the short range, for both the duration and the scaled set value.
        /// </summary>
        internal EvtaDexInterface.WritePacket[] getStepPackages(byte devAddress, int progNo, Step step)
        {
            short duration;

            if (step.APR)
                duration = -1;
            else if (step.HLD)
                duration = -2;
            else if (step.END) 
                duration = -3;
            else
                duration = Convert.ToInt16(step.Duration);
            
            short relayStatus = 0;

            if (step.Relay1)
                relayStatus += 1;

            if (step.Relay2)
                relayStatus += 2;

            if (step.Relay3)
                relayStatus += 4;

            if (step.Relay4)
                relayStatus += 8;

            // Scales back up, so 123.4 with decimalPoint 1 becomes 1234.
            short setValue = Convert.ToInt16(step.SetValue * (decimal)Math.Pow(10, decimalPoint));
            // Uses the same layout as SetStepFromAddress: program 1, step 1 with 16 steps per
            // program gives 48 + 3 + 10000 = 10051, and the three packets target 10051 to 10053.
            ushort baseAddress = (ushort)(progNo * NumberofStepsPerProgram * 3 + step.StepNo * 3 + 10000);
            EvtaDexInterface.WritePacket[] packages = new EvtaDexInterface.WritePacket[3];

            packages[0] = new EvtaDexInterface.WritePacket(devAddress, baseAddress, duration);
            packages[1] = new EvtaDexInterface.WritePacket(devAddress, (ushort) (baseAddress + 1), setValue);
            packages[2] = new EvtaDexInterface.WritePacket(devAddress, (ushort) (baseAddress + 2), relayStatus);

            return packages;
        }

        public int DurationDecimalPoint
        {
            get { return durationDecimalPoint; }
            set { durationDecimalPoint = value; }
        }
    }
}
