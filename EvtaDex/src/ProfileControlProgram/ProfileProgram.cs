/*
 * Serializable data holders for profile programs. ProfileProgram keeps a program's number, the
 * relative index of its first value, its steps and a Dirty flag. Step adds one step's duration,
 * set value, four relay states and the APR, HLD and END markers. Because Step derives from
 * ProfileProgram, each step also carries ProgramNumber, StartAddress, Dirty and its own empty step
 * list.
 */
using System.Collections.Generic;
using System;

namespace EvtaDex.ProfileControlProgram
{
    [Serializable()]
    public class ProfileProgram
    {
        short programNumber;
        /// <summary>
        /// An index into ProfileControlProgramManager.Values, not a register address; the manager
        /// adds the 10000 offset when it builds addresses.
        /// </summary>
        short startAddress;
        /// <summary>
        /// The reference is readonly; steps are added or replaced in place through StepList.
        /// </summary>
        readonly List<Step> stepList;
        bool dirty;

        public ProfileProgram()
        {
            stepList = new List<Step>();
        }
     
        public short ProgramNumber
        {
            get { return programNumber; }
            set { programNumber = value; }
        }

        internal List<Step> StepList
        {
            get { return stepList; }
        }

        public short StartAddress
        {
            get { return startAddress; }
            set { startAddress = value; }
        }

        public bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }
    }

    [Serializable()]
    public class Step : ProfileProgram
    {
        int stepNo;
        /// <summary>
        /// Holds the raw register value as a decimal; -1, -2 and -3 are the codes that set APR, HLD
        /// and END.
        /// </summary>
        decimal duration;
        decimal setValue;
        bool relay1;
        bool relay2;
        bool relay3;
        bool relay4;
        /// <summary>
        /// The manager sets at most one of these three from a duration code, and checks them in the
        /// order APR, HLD, END when encoding.
        /// </summary>
        bool aPR;
        bool hLD;
        bool eND;

        public int StepNo
        {
            get { return stepNo; }
            set { stepNo = value; }
        }

        public decimal Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public decimal SetValue
        {
            get { return setValue; }
            set { setValue = value; }
        }

        public bool Relay1
        {
            get { return relay1; }
            set { relay1 = value; }
        }

        public bool Relay2
        {
            get { return relay2; }
            set { relay2 = value; }
        }

        public bool Relay3
        {
            get { return relay3; }
            set { relay3 = value; }
        }

        public bool Relay4
        {
            get { return relay4; }
            set { relay4 = value; }
        }

        public bool APR
        {
            get { return aPR; }
            set { aPR = value; }
        }

        public bool HLD
        {
            get { return hLD; }
            set { hLD = value; }
        }

        public bool END
        {
            get { return eND; }
            set { eND = value; }
        }
    }
}
