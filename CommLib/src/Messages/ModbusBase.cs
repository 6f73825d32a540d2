namespace CommLib.Messages
{
    /// <summary>
    /// Base of the Modbus masters.
    /// </summary>
    public abstract class ModbusBase
    {
    }
}
