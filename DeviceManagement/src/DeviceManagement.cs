using System;

using System.Xml.Serialization;

namespace DeviceManagement
{
    /// <summary>
    /// Allows you to register a specific function with the global log event.
    /// </summary>
    public delegate void LogEventHandler(String ID, String msg);


}
