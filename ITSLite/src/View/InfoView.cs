/*
 * Shows the About window as one shared instance. OpenInfoView reuses the live form or builds a new
 * one, and construction replaces the designer's default texts with localized strings from the
 * controller's LangHandlerAssist.
 */
using System;
using System.Windows.Forms;
using ITSLite.ApplicationLayer;

namespace ITSLite.View
{
    public partial class InfoView : Form
    {
        private static InfoView infoView;
        private readonly ProPushController controller;

        private InfoView(ProPushController controller)
        {
            this.controller = controller;
            InitInfoView();
        }

        /// <summary>
        /// Like the device window factory, this only brings the form forward, so the caller must
        /// show it; a disposed form is replaced with a new one.
        /// </summary>
        public static InfoView OpenInfoView(ProPushController controller)
        {
            if (infoView == null || infoView.IsDisposed)
                infoView = new InfoView(controller);
            infoView.BringToFront();
            return infoView;
        }

        private void InitInfoView()
        {
            InitializeComponent();
            btnOK.Text = controller.LangHandlerAssist.Ok;
            Text = controller.LangHandlerAssist.About;
            SetSoftwareDesignation();
            lblCopyright.Text = controller.LangHandlerAssist.CopyRight;
            lblAddress.Text = controller.LangHandlerAssist.Address;
        }

        private void SetSoftwareDesignation()
        {
            lblSoftwarName.Text = controller.LangHandlerAssist.ProgramVersion;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
