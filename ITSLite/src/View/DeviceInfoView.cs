/*
 * Shows details of connected devices in one shared window. A factory creates a single static
 * instance or reuses it, and InsertInfo takes one string array per device. It then builds either a
 * "no device" label or one tab per device, and NewDeviceInfo fills each tab with a picture and
 * pairs of caption and value labels. Captions come from the controller's LangHandlerAssist
 * strings. Refresh passes the window and its position back to the controller, and closing the form
 * clears the static instance so the next factory call builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ITSLite.ApplicationLayer;
using ITSLite.Properties;

namespace ITSLite.View
{
    public partial class DeviceInfoView : Form
    {
        /// <summary>
        /// Read once, when the type is initialized; device images are loaded from its Images
        /// subfolder, joined with a backslash.
        /// </summary>
        private static readonly string SoftwareInstallationPath = Settings.Default.softwareInstallationPath;
        private readonly ProPushController controller;
        /// <summary>
        /// The single shared window; it is reset to null in DeviceInfoViewFormClosed and replaced
        /// whenever the factories find it disposed.
        /// </summary>
        private static DeviceInfoView _deviceInfoView;

        /// <summary>
        /// Private, so windows come only from the NewDeviceInfoView factories; the designer's
        /// captions are overwritten with localized strings once InitializeComponent has created the
        /// buttons.
        /// </summary>
        private DeviceInfoView(ProPushController controller)
        {
            InitializeComponent();
            Text = controller.LangHandlerAssist.DeviceInfo;
            this.controller = controller;
            btnOK.Text = this.controller.LangHandlerAssist.Ok;
            btnRefresh.Text = this.controller.LangHandlerAssist.Refresh;
        }

        /// <summary>
        /// Sealed, so the Text assignment in the constructor cannot reach a further override in a
        /// subclass.
        /// </summary>
        public sealed override string Text { get { return base.Text; } set { base.Text = value; }}

        /// <summary>
        /// Reuses the live window or builds a new one and brings it forward; it does not call Show,
        /// so the caller must display it.
        /// </summary>
        public static DeviceInfoView NewDeviceInfoView(ProPushController control)
        {
            if (_deviceInfoView == null || _deviceInfoView.IsDisposed)
                _deviceInfoView = new DeviceInfoView(control);
            _deviceInfoView.BringToFront();
            return _deviceInfoView;
        }

        /// <summary>
        /// Shows the window before setting Left and Top, so the coordinates apply on screen; a
        /// reused window is moved to the new position.
        /// </summary>
        public static DeviceInfoView NewDeviceInfoView(ProPushController control, int left, int top)
        {
            if (_deviceInfoView == null || _deviceInfoView.IsDisposed)
                _deviceInfoView = new DeviceInfoView(control);
            _deviceInfoView.Show();
            _deviceInfoView.Left = left;
            _deviceInfoView.Top = top;  
            return _deviceInfoView;
        }

        /// <summary>
        /// Each array describes one device, read by index in NewDeviceInfo: 0 serial number, 1
        /// firmware version, 2 calibration timestamp, 3 maximum output voltage or "0", 4 device
        /// type. An empty list shows the no-device layout instead of tabs.
        /// </summary>
        public void InsertInfo(List<string[]> infos)
        {
            if (infos.Count == 0)
            {
                NoDeviceFound();
            }
            else
            {
                var tabControl = new TabControl
                                     {
                                         Location = new Point(5, 5),
                                         Size = new Size(410, 185)
                                     };
                // Tabs are numbered from 1, so three devices give the localized device word
                // followed by 1, 2 and 3.
                for (var i = 0; i < infos.Count; i++)
                {
                    var tp = new TabPage(controller.LangHandlerAssist.Device + " " + (i + 1)) { Name = controller.LangHandlerAssist.Device + " " + (i + 1) };
                    tp.Controls.Add(NewDeviceInfo(infos[i], i + 1));
                    tabControl.TabPages.Add(tp);
                }
                Controls.Add(tabControl);
                // Equal minimum and maximum sizes fix the window at 430 by 260, and the buttons
                // move to Top 195, just below the tab control that spans 5 to 190.
                Width = 430;
                Height = 260;
                MaximumSize = new Size(430, 260);
                MinimumSize = new Size(430, 260);
                btnOK.Top = 195;
                btnOK.Left = 340;
                btnRefresh.Top = 195;
                btnRefresh.Left = 260;
            }
        }

        private void NoDeviceFound()
        {
            var lbl = new Label
                          {
                              Text = controller.LangHandlerAssist.NoDeviceConnected,
                              Top = 10,
                              Left = 10,
                              Name = "label",
                              AutoSize = true
                          };
            Controls.Add(lbl);
            // The fixed height here is only 100, because a single label sits above the buttons.
            Height = 100;
            Width = 430;
            MaximumSize = new Size(430, 100);
            MinimumSize = new Size(430, 100);
            btnOK.Top = 30;
            btnRefresh.Top = 30;
            btnOK.Left = 340;
            btnRefresh.Left = 260;
        }

        /// <summary>
        /// count appears only in the group box caption; info needs at least five entries, since the
        /// device type label and the date parse run outside the try block.
        /// </summary>
        private Panel NewDeviceInfo(string[] info, int count)
        {
            var panel = new Panel
                            {
                                Top = 5,
                                Left = 5,
                                Size = new Size(390, 145)
                            };
            var grb = new GroupBox
                          {
                              Size = new Size(390, 145), 
                              Text = controller.LangHandlerAssist.Device + " " + count
                          };
            panel.Controls.Add(grb);
            var pb = new PictureBox
                         {
                             Size = new Size(100, 100),
                             Top = 30,
                             Left = 20
                         };
            // Any failure while loading the picture, such as a missing image file, is swallowed,
            // and the group box is then shown without a picture.
            try
            {
                Image image;
                // Two known type strings each pick their own image; any other type falls back to
                // the third image.
                switch(info[4])
                {
                    case "DPA 75C":
                        image = Image.FromFile(SoftwareInstallationPath + @"\Images\dpa.jpg");
                        break;
                    case "DTL C":
                        image = Image.FromFile(SoftwareInstallationPath + @"\Images\dtl.jpg");
                        break;
                    default:
                        image = Image.FromFile(SoftwareInstallationPath + @"\Images\dta.jpg");
                        break;
                }
                pb.Image = image;
                grb.Controls.Add(pb);
            }
            catch(Exception)
            {
            }
            // Labels come in pairs sharing one Top: values at Left 280, captions at Left 140, with
            // rows 20 pixels apart from 30 to 110.
            Label lbl = new Label { Text = info[4].ToUpper(CultureInfo.InvariantCulture), Left = 280, Top = 30, Size = new Size(100, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label { Text = controller.LangHandlerAssist.DeviceType + ":", Left = 140, Top = 30, Size = new Size(120, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label { Text = info[0], Left = 280, Top = 50, Size = new Size(100, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label { Text = controller.LangHandlerAssist.SerialNr + ":", Left = 140, Top = 50, Size = new Size(120, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label { Text = info[1], Left = 280, Top = 70, Size = new Size(100, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label { Text = controller.LangHandlerAssist.FwVersion + ":", Left = 140, Top = 70, Size = new Size(120, 15) };
            grb.Controls.Add(lbl);
            lbl = new Label();
            // Needs exactly the 14-digit yyyyMMddHHmmss form, otherwise FormatException is thrown;
            // a null provider means the current culture. Only day, month and year are shown, and
            // the time is dropped.
            var date = DateTime.ParseExact(info[2], "yyyyMMddHHmmss", null);
            lbl.Text = date.ToString("dd.MM.yyyy"); 
            lbl.Left = 280;
            lbl.Top =90; 
            lbl.Size = new Size(100, 15);
            grb.Controls.Add(lbl);
            lbl = new Label { Text = controller.LangHandlerAssist.CalibDate + ":", Left = 140, Top = 90, Size = new Size(120, 15) };
            grb.Controls.Add(lbl);
            // A value of "0" leaves out the voltage row, so only four rows are shown.
            if (info[3] != "0")
            {
                lbl = new Label { Text = info[3] + @" " + controller.LangHandlerAssist.KV, Left = 280, Top = 110, Size = new Size(100, 15) };
                grb.Controls.Add(lbl);
                lbl = new Label { Text = controller.LangHandlerAssist.MaxOutPutVoltage + ":", Left = 140, Top = 110, Size = new Size(120, 15) };
                grb.Controls.Add(lbl);
            }
            return panel;
        }

        private void BtnOkClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void BtnRefreshClick(object sender, System.EventArgs e)
        {
            // Left and Top match the parameters of the positioned NewDeviceInfoView overload.
            controller.RefreshDeviceInfo(this, Left, Top);
        }

        private void DeviceInfoViewFormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the static field makes the next factory call create a new window rather
            // than relying on IsDisposed alone.
            _deviceInfoView = null;
        }
    }
}
