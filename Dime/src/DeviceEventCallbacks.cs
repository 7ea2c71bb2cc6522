/*
 * Declares delegate signatures for UI and device events, carrying nothing, one string, one flag,
 * or sender plus arguments.
 */
using System.Windows.Forms;

namespace Dime
{
    public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
    public delegate void TAction();
    public delegate void SetNewPasswordEvent(string _Password);
    public delegate void NewGroupSpecEvent();
    public delegate void RemoveDeviceEvent();
    public delegate void NewTabNameEvent(string tabname);
    public delegate void UpdateTreeEvent(bool quickstart);
}
