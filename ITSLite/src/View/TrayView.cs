/*
 * Gives the program its tray presence: a form that is never shown owns the NotifyIcon and the
 * context menu. It fills that menu from a language text set and sends each click to a
 * ProPushController instance or static method. Calling Init() again rebuilds the menu from the
 * controller's current texts. Service mode adds text-mode switches and a test-run entry. Balloon
 * notices may be asked for from any thread and are moved onto the form's thread before they are
 * shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ITSLite.ApplicationLayer;
using ITSLite.Properties;
using MultiLanguage;

namespace ITSLite.View
{
    /// <summary>
    /// The hidden form that holds the tray icon, its menu and its balloon notices. The menu
    /// entries start the controller's jobs.
    /// </summary>
    public class TrayView : Form
    {
        private readonly ProPushController controller;
        private readonly NotifyIcon notifyIcon;
        /// <summary>
        /// This same strip is attached to the tray icon, but Init clears it, so items added from
        /// outside survive only until the next rebuild.
        /// </summary>
        public readonly ContextMenuStrip cmsInfo = new ContextMenuStrip();

        /// <summary>
        /// The form icon is set before the NotifyIcon reuses it, and Init runs last because it
        /// writes notifyIcon.Text. The first build uses the texts passed in here rather than
        /// controller.LangHandlerAssist.
        /// </summary>
        public TrayView(ProPushController controller, LanguageHandlerAssistant langHandlerAssist)
        {
            this.controller = controller;
            ShowInTaskbar = false;
            WindowState = FormWindowState.Minimized;
            Icon = (Icon)new ComponentResourceManager(typeof(TrayView)).GetObject("$this.Icon");
            // The handle lets the device threads hand their notices to this thread.
            CreateHandle();
            notifyIcon = new NotifyIcon { Icon = Icon, ContextMenuStrip = cmsInfo, Visible = true };
            // Disposing on close takes the icon out of the tray straight away instead of leaving
            // it there until the mouse passes over it.
            FormClosed += (sender, e) => notifyIcon.Dispose();
            Init(langHandlerAssist);
        }

        /// <summary>Sets the menu's texts anew from the controller's current language.</summary>
        public void Init()
        {
            Init(controller.LangHandlerAssist);
        }

        /// <summary>
        /// Clears the menu and rebuilds it in a fixed order, so repeated calls never duplicate
        /// entries. The protocol entries read the pdf and txt paths from Settings at click time, so
        /// a changed path takes effect without a rebuild.
        /// </summary>
        private void Init(LanguageHandlerAssistant texts)
        {
            notifyIcon.Text = texts.ProgramName;
            cmsInfo.Items.Clear();
            cmsInfo.Items.Add(texts.Option, null, (s, e) => controller.OpenOptions());
            cmsInfo.Items.Add(texts.DeviceInfo, null, (s, e) => controller.OpenDeviceInfo());
            var protocols = new ToolStripMenuItem(texts.Protocols);
            protocols.DropDownItems.Add(texts.ProtocolsPdf, null, (s, e) => ProPushController.OpenProtocolDirectory(Settings.Default.pdfPath));
            protocols.DropDownItems.Add(texts.ProtocolsText, null, (s, e) => ProPushController.OpenProtocolDirectory(Settings.Default.txtPath));
            cmsInfo.Items.Add(protocols);
            var log = new ToolStripMenuItem(texts.HandlerLog);
            log.DropDownItems.Add(texts.OpenLog, null, (s, e) => controller.OpenLog());
            log.DropDownItems.Add(texts.ClearLog, null, (s, e) => controller.ClearLog());
            cmsInfo.Items.Add(log);
            cmsInfo.Items.Add(texts.Help, null, (s, e) => ProPushController.OpenHelp());
            cmsInfo.Items.Add(texts.About, null, (s, e) => controller.OpenAboutForm());
            // The mode entries carry fixed English labels; only their confirmation notices come
            // from the language texts.
            if (controller.ProgramMode == ProPushController.ProgramRunMode.Service)
            {
                cmsInfo.Items.Add(new ToolStripSeparator());
                AddTextMode("Normal", TextMode.Normal, texts.ModeNormal);
                AddTextMode("Missing Text", TextMode.MissingText, texts.ModeMissingText);
                AddTextMode("Standard Text", TextMode.StandardText, texts.ModeStandardText);
                AddTextMode("Term Code", TextMode.TermCode, texts.ModeTermCode);
                cmsInfo.Items.Add("Test run", null, (s, e) => controller.ServiceTestStart());
            }
            cmsInfo.Items.Add(new ToolStripSeparator());
            cmsInfo.Items.Add(texts.Exit, null, (s, e) => controller.StopApplication());
        }

        /// <summary>
        /// The notice text is captured when the menu is built, so after a language change it stays
        /// in the old language until Init runs again.
        /// </summary>
        private void AddTextMode(string name, TextMode mode, string notice)
        {
            cmsInfo.Items.Add(name, null, (s, e) =>
            {
                controller.LangHandlerAssist.LanguageTranslator.CurrentTextMode = mode;
                ShowInfo(notice);
            });
        }

        public void ShowInfo(string msg)
        {
            ShowInfo(msg, 3000);
        }

        public void ShowInfo(string msg, int timeout)
        {
            ShowBalloon(msg, timeout, ToolTipIcon.Info);
        }

        public void ShowWarning(string msg)
        {
            ShowBalloon(msg, 3000, ToolTipIcon.Warning);
        }

        private void ShowBalloon(string msg, int timeout, ToolTipIcon icon)
        {
            // Off the UI thread, the call is queued with BeginInvoke and returns at once without
            // waiting; this needs the window handle created in the constructor.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowBalloon(msg, timeout, icon)));
                return;
            }
            // ShowBalloonTip throws ArgumentException for empty or null text, so such messages are
            // dropped here, as are any notices sent while the icon is hidden.
            if (!notifyIcon.Visible || string.IsNullOrEmpty(msg))
                return;
            notifyIcon.ShowBalloonTip(timeout, controller.LangHandlerAssist.ProgramName, msg, icon);
        }
    }
}
