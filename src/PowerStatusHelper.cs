using System.Windows;

namespace HikkoshiServer
{
    public static class PowerStatusHelper
    {
        /// <summary>
        /// False when Windows reports the PC on battery; true otherwise.
        /// </summary>
        public static bool CheckIfACOn()
        {
            return SystemParameters.PowerLineStatus != PowerLineStatus.Offline;
        }
    }
}
