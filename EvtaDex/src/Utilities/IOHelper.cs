/*
 * Saves an object graph to a file with BinaryFormatter and reads it back. Saving logs failures to
 * the console and rethrows them, while loading turns a missing file or any read failure into null,
 * so callers cannot tell those cases apart.
 */
using System;
using System.IO;

namespace EvtaDex.Utilities
{
    public static class IOHelper
    {
        public static void SerializeToFile(string fileName, object settings)
        {
            try
            {
                // FileMode.Create replaces any existing file with an empty one before writing
                // begins.
                using (Stream s1 = File.Open(fileName, FileMode.Create))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    bf1.Serialize(s1, settings);
                    s1.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        public static object DeSerializeFromFile(string fileName)
        {
            if(!File.Exists(fileName))
                return null;
            
            object objReadBack;
            try
            {
                using (Stream s1 = File.Open(fileName, FileMode.Open))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf1 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    objReadBack = bf1.Deserialize(s1);
                    s1.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Corrupt or unreadable data also yields null, after being logged.
                return null;
            }
            
            return objReadBack;
        }
    }
}
