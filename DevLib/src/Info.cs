/*
 * Plain record of a device's catalogue data: code, name, category, description, bus address,
 * programmable flag and a list of specification lines. Device forwards its identity properties to
 * one Info instance, and Device.Clone copies each field into a new one.
 */
using System;
using System.Collections.Generic;

namespace DevLib
{
    [Serializable]
    public class Info
    {
        #region Members

        int code;
        string name;
        string category;
        string description;
        /// <summary>
        /// A byte, so addresses range from 0 to 255.
        /// </summary>
        byte address;
        bool isProgrammable;
        /// <summary>
        /// Stays null until assigned, because the empty constructor does not create it. Readers
        /// must check for null before iterating.
        /// </summary>
        List<string> technicalSpecifications;

        #endregion

        #region Properties

        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Category
        {
            get { return category; }
            set { category = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public byte Address
        {
            get { return address; }
            set { address = value; }
        }
        public bool IsProgrammable
        {
            get { return isProgrammable; }
            set { isProgrammable = value; }
        }
        public List<string> TechnicalSpecifications
        {
            get { return technicalSpecifications; }
            set { technicalSpecifications = value; }
        }

        #endregion

        #region Initilizations

        public Info()
        {

        }

        #endregion
    }
}
