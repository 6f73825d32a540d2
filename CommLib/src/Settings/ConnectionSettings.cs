namespace CommLib.Settings
{
    //settings needed for connection. Since each method of connecting has different
    //settings required, each of those types of connections will need to have their own
    //specific setting classes
    public interface ConnectionSettings
    {
        /// <summary>
        /// Each kind of connection describes its own settings through this text.
        /// </summary>
        string ToString();
    }
}
