using System;

namespace Dime
{
    /// <summary>
    /// Carries the result of a maintenance command to eventMaintCmdComplete handlers.
    /// </summary>
    public class MaintCmdEventArgs : EventArgs
    {
    }
}
