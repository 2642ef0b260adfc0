/*
 * Holds a pair of strings, m_Antecedent and m_Dependent, for one USB controller device entry.
 */
using System.IO.Ports;
using WatchTestSystem.Utils.genum;

namespace WatchTestSystem.Utils.Interface.Serial
{
    public struct USBControllerDevice
    {
        public string m_Antecedent;
        public string m_Dependent;
    }
}
