/*
 * Watches the application's message loop for the Windows device-change message and asks the
 * controller to scan for new devices.
 */
using System.Windows.Forms;

namespace ITSLite.ApplicationLayer
{
    class WinMsgFilter : IMessageFilter
    {
        private readonly ProPushController _controller;
        private const int WmDevicechange = 0x0219;

        public WinMsgFilter(ProPushController con)
        {
            _controller = con;
        }

        public bool PreFilterMessage(ref Message msg)
        {
            if (msg.Msg == WmDevicechange)
            {
                _controller.CheckForNewDevice();
            }
            // Returning false lets the message continue to its normal handling.
            return false;
        }
    }
}
