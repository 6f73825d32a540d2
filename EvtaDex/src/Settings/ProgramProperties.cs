/*
 * Holds one static, process-wide Hashtable that any code can read or replace.
 */
using System.Collections;

using EvtaDex.Localization;

namespace EvtaDex.Settings
{
    public static class ProgramProperties
    {
        public static Hashtable companyTable = new Hashtable();
    }
}
