/*
 * Named integer option with an id and an explanation, listed in a Register's ParameterList.
 * Register.Clone copies each of the four fields into a new Parameter, so cloned registers never
 * share parameter objects.
 */
using System;

namespace DevLib
{
    [Serializable]
    public class Parameter
    {
        #region Members
        int id;
        string name;
        string explanation;

        int value;

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Explanation
        {
            get { return explanation; }
            set { explanation = value; }
        }
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        #endregion

        #region Initilizations

        public Parameter()
        {

        }

        #endregion
    }
}
