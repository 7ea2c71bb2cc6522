/*
 * Handler signature taking a sender and MaintCmdEventArgs for maintenance-command completion.
 */
#region Using Directives


using DeviceManagement;

using EaspControl;


#endregion

namespace Dime
{
    #region Public Delegates

    public delegate void eventMaintCmdComplete(object sender, MaintCmdEventArgs _event);

    #endregion

}
