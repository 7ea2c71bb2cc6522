/*
 * Enumerates overall states; UNDEFINED is zero, the value an unset field of this type holds.
 */
using System.ServiceProcess;

namespace Dime
{
    public enum OverallStateEnum
    {
        UNDEFINED=0, 
        /// <summary>
        /// Later members count up by one, so DISCOVERED is 1 and PING_OFF is 9.
        /// </summary>
        DISCOVERED,
        OFFLINE,
        KONFIGURED,
        MANAGED,
        MANAGEABLE_OLD_FW,
        MANAGEABLE_WRONG_PWD,
        MANAGEABLE_WRONG_IP,
        EASP_OFF,
        PING_OFF
    }
}
