using System;

namespace DevLib
{
    /// <summary>
    /// A fixed property of a device model (for example its number of programs), keyed by Name in
    /// the device's constant parameter table.
    /// </summary>
    [Serializable]
    public class ConstParameter
    {
        string name;
        int value;
        string explanation;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }
        public string Explanation
        {
            get { return explanation; }
            set { explanation = value; }
        }
    }
}
