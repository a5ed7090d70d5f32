/*
 * Runs the options window, which copies the application settings into its controls, lets the user
 * edit them and writes them back. The logo, the PDF and text protocol folders, the PDF author,
 * path splitting, language and printing are all covered. StartOption hands out a single instance,
 * and the constructor fills the controls from Settings.Default through InitFields. OK runs
 * SaveSettings and then closes the form. Every close, including after OK or Cancel, raises
 * FormClosing, which compares the controls with Settings.Default again and offers to save. Values
 * are assigned in memory first and persisted with Save only when OptionsDataChanged reported a
 * difference before any assignment.
 */
namespace ITSLite.View
{
    using System;
    using System.Windows.Forms;
    using ITSLite.ApplicationLayer;
    using MultiLanguage;
    using ITSLite.Properties;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Description of OptionView.
    /// </summary>
    public class OptionView : Form
    {
        /// <summary>
        /// Shared instance behind StartOption, reused until the form has been disposed.
        /// </summary>
        private static OptionView _optionview;
        /// <summary>
        /// Source of every localized caption and message and of the info, warning and tray-refresh
        /// calls, so it must be set before InitFields runs.
        /// </summary>
        private readonly ProPushController controller;
        private CheckBox cbInsertLogo;
        private CheckBox cbSaveTxt;
        private FolderBrowserDialog fbdSearchPDFFolder;
        private FolderBrowserDialog fbdSearchTxtFolder;
        private TextBox txtLogo;
        private TextBox txtTXTFolder;
        private Button btnSearchTxtFolder;
        private Button btnSearchLogo;
        private GroupBox gbTextProtocols;
        private GroupBox gbPdf;
        private Button btnOK;
        private Button btnCancel;
        private PrintDialog pdPrinter;
        private OpenFileDialog pfdSearchLogo;
        private Button btnOpenTxtPath;
        private GroupBox gbSplitPath;
        private GroupBox gbLanguage;
        private ComboBox cbLanguage;
        private TextBox txtAuthor;
        private Label lblAuthor;
        /// <summary>
        /// Read once when the type is initialized; it is the base for the default logo file and the
        /// default protocol folders.
        /// </summary>
        private static string softwareInstallationPath = Settings.Default.softwareInstallationPath;
        private Button btnOpenPDFPath;
        private Button btnSearchPDFFolder;
        private TextBox txtPDFFolder;
        private CheckBox cbSavePDF;
        private CheckBox cbPathStyle;
        private CheckBox cbPrinter;
        private Button btnPrinterOptions;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="controller">Controller necessary for GUI Handling</param>
        private OptionView(ProPushController controller)
        {
            // Rejected before any control exists, because InitFields and every handler dereference
            // the controller.
            if (controller == null)
                throw new NullReferenceException();
            // Must run before InitFields, which writes into the controls created here.
            InitializeComponent();

            this.controller = controller;
            // Language Initialisations
            this.Text = controller.LangHandlerAssist.ProgramName + " " + controller.LangHandlerAssist.Option;
            this.InitFields();
        }

        /// <summary>
        /// Forwards to Form.Text unchanged; being sealed, the assignment in the constructor cannot
        /// reach an override in a subclass.
        /// </summary>
        public sealed override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Singelton for Option View
        /// Create new OptionView if he not exists, or bring the OptionView to front
        /// </summary>
        /// <param name="controller">ProPushController</param>
        /// <returns>instance of optionView</returns>
        public static OptionView StartOption(ProPushController controller)
        {
            // A closed form is disposed, so closing and reopening builds a fresh instance. While
            // one is alive, the controller passed in is ignored and the existing window is only
            // brought to front.
            if (OptionView._optionview == null || OptionView._optionview.IsDisposed)
            {
                return OptionView._optionview = new OptionView(controller);
            }
            else
            {
                OptionView._optionview.BringToFront();
                return OptionView._optionview;
            }
        }

        /// <summary>
        /// Each output checkbox is ticked only when its setting is true, and ticking it fires its
        /// CheckedChanged handler, which enables the related box and button. When the setting is
        /// false the controls are disabled here explicitly, because the checkbox stays unchecked
        /// and no event fires.
        /// </summary>
        private void InitFields()
        {
            Settings appSettings = Settings.Default;
            // Language Initalisations
            this.btnSearchLogo.Text = controller.LangHandlerAssist.Brows;
            if (!appSettings.addLogo)
            {
                this.txtLogo.Enabled = false;
                this.btnSearchLogo.Enabled = false;
            }
            else
                this.cbInsertLogo.Checked = true;
            // An empty stored logo path is replaced by the default under the installation path and
            // written into Settings.Default in memory only. Because of that, OptionsDataChanged
            // sees no logo change when the dialog opens.
            if (appSettings.logoPath == "")
            {
                this.txtLogo.Text = softwareInstallationPath + @"\Images\solretixBanner.bmp";
                Settings.Default.logoPath = this.txtLogo.Text;
            }
            else
                this.txtLogo.Text = appSettings.logoPath;
            this.cbInsertLogo.Text = controller.LangHandlerAssist.IncludeLogo;

            this.gbPdf.Text = controller.LangHandlerAssist.GbPdf;
            this.btnSearchPDFFolder.Text = controller.LangHandlerAssist.Brows;
            this.btnOpenPDFPath.Text = controller.LangHandlerAssist.Open;
            if (!appSettings.savePdf)
            {
                this.txtPDFFolder.Enabled = false;
                this.btnSearchPDFFolder.Enabled = false;
            }
            else
                this.cbSavePDF.Checked = true;
            // Unlike the logo path, this default is shown but not written to the settings. With
            // savePdf on and an empty pdfPath, OptionsDataChanged is therefore true from the
            // start.
            this.txtPDFFolder.Text = (appSettings.pdfPath == "") ? softwareInstallationPath + @"\Protocols\pdf" : appSettings.pdfPath;
            this.cbSavePDF.Text = controller.LangHandlerAssist.MakePdf;

            // A null or blank stored author shows "SOLRETIX" in the box only, so with PDF output
            // on the author counts as changed until it is saved.
            if (appSettings.pdfAuthor != null && appSettings.pdfAuthor.Trim().Length > 0)
                this.txtAuthor.Text = appSettings.pdfAuthor;
            else
                this.txtAuthor.Text = "SOLRETIX";

            this.btnSearchTxtFolder.Text = controller.LangHandlerAssist.Brows;
            this.btnOpenTxtPath.Text = controller.LangHandlerAssist.Open;
            if (!appSettings.saveTxt)
            {
                this.txtTXTFolder.Enabled = false;
                this.btnSearchTxtFolder.Enabled = false;
            }
            else
                this.cbSaveTxt.Checked = true;
            this.txtTXTFolder.Text = (appSettings.txtPath == "") ? softwareInstallationPath + @"\Protocols\txt" : appSettings.txtPath;
            this.cbSaveTxt.Text = controller.LangHandlerAssist.MakeTxt;

            this.gbTextProtocols.Text = controller.LangHandlerAssist.GbText;

            // If the language list cannot be loaded, the combo box gets a single "Error" item.
            // Choosing it and pressing OK stores "Error" as the language.
            try
            {
                // existing languages to the language combo box
                cbLanguage.Items.AddRange(LanguageHandler.GetLanguages().ToArray());
                // If the stored language is not in the list, nothing is selected and SaveLanguage
                // falls back to "English".
                cbLanguage.SelectedItem = appSettings.language;
            }
            catch
            {
                cbLanguage.Items.Add("Error");
            }
            this.gbLanguage.Text = controller.LangHandlerAssist.Language;
            // File-Path-Separation
            this.cbPathStyle.Checked = appSettings.SplitPath;
            this.cbPathStyle.Text = controller.LangHandlerAssist.SeparatePath;
            this.gbSplitPath.Text = controller.LangHandlerAssist.PathStyle;

            this.lblAuthor.Text = controller.LangHandlerAssist.PdfAuthor;

            if (!appSettings.print)
                this.btnPrinterOptions.Enabled = false;
            else
                this.cbPrinter.Checked = true;
            this.btnPrinterOptions.Text = controller.LangHandlerAssist.Printer;
            // Seeds the print dialog with the stored printer; SavePrintSetting and
            // OptionsDataChanged later read the name back from this same PrinterSettings object.
            this.pdPrinter.PrinterSettings.PrinterName = appSettings.printDefault;
            this.btnCancel.Text = controller.LangHandlerAssist.Cancel;
            this.btnOK.Text = controller.LangHandlerAssist.Ok;
            this.cbPrinter.Text = controller.LangHandlerAssist.PrintFile;
        }

        /// <summary>
        /// The browser opens at the folder currently typed in the box, and the box changes only
        /// when the dialog returns OK.
        /// </summary>
        void BtnSearchPDFFolderClick(object sender, EventArgs e)
        {
            this.fbdSearchPDFFolder.SelectedPath = this.txtPDFFolder.Text;
            if (this.fbdSearchPDFFolder.ShowDialog() == DialogResult.OK)
                this.txtPDFFolder.Text = fbdSearchPDFFolder.SelectedPath;
        }

        /// <summary>
        /// Toggles only the folder box and its Search button; the author box and the Open Folder
        /// button stay enabled either way.
        /// </summary>
        void CbSavePDFCheckedChanged(object sender, EventArgs e)
        {
            if (this.cbSavePDF.Checked)
            {
                this.txtPDFFolder.Enabled = true;
                this.btnSearchPDFFolder.Enabled = true;
            }
            else
            {
                this.txtPDFFolder.Enabled = false;
                this.btnSearchPDFFolder.Enabled = false;
            }
        }

        void BtnSearchTxtFolderClick(object sender, EventArgs e)
        {
            this.fbdSearchTxtFolder.SelectedPath = this.txtTXTFolder.Text;
            if (this.fbdSearchTxtFolder.ShowDialog() == DialogResult.OK)
                this.txtTXTFolder.Text = fbdSearchTxtFolder.SelectedPath;
        }

        /// <summary>
        /// Same enabling rule as for the PDF folder, applied to the text protocol folder.
        /// </summary>
        void CbSaveTxtCheckedChanged(object sender, EventArgs e)
        {
            if (this.cbSaveTxt.Checked)
            {
                this.txtTXTFolder.Enabled = true;
                this.btnSearchTxtFolder.Enabled = true;
            }
            else
            {
                this.txtTXTFolder.Enabled = false;
                this.btnSearchTxtFolder.Enabled = false;
            }
        }

        /// <summary>
        /// The dialog result is not checked; whatever printer name is left in
        /// pdPrinter.PrinterSettings is what gets compared and saved.
        /// </summary>
        void BtnPrinterOptionsClick(object sender, EventArgs e)
        {
            this.pdPrinter.ShowDialog();
        }

        void CbPrinterCheckedChanged(object sender, EventArgs e)
        {
            this.btnPrinterOptions.Enabled = this.cbPrinter.Checked;
        }

        /// <summary>
        /// Pre-fills the file dialog with the current logo path, and the box is replaced only on
        /// OK.
        /// </summary>
        void BtnSearchLogoClick(object sender, EventArgs e)
        {
            this.pfdSearchLogo.FileName = this.txtLogo.Text;
            if (this.pfdSearchLogo.ShowDialog() == DialogResult.OK)
                this.txtLogo.Text = this.pfdSearchLogo.FileName;
        }

        void CbInsertLogoCheckedChanged(object sender, EventArgs e)
        {
            if (this.cbInsertLogo.Checked)
            {
                this.btnSearchLogo.Enabled = true;
                this.txtLogo.Enabled = true;
            }
            else
            {
                this.btnSearchLogo.Enabled = false;
                this.txtLogo.Enabled = false;
            }
        }

        /// <summary>
        /// SaveSettings never cancels the close, so the form closes even after a rejected path
        /// message.
        /// </summary>
        void BtnOkClick(object sender, EventArgs e)
        {
            SaveSettings();
            this.Close();
        }
        
        /// <summary>
        /// Applies every control to Settings.Default, persists the result only when something
        /// differed, then warns if all four outputs are off and refreshes the tray.
        /// </summary>
        private void SaveSettings()
        {
            Settings appSettings = Settings.Default;

            // Must be computed before the assignments below, because once the values are copied
            // into Settings.Default the comparison would find them equal and Save would be
            // skipped.
            bool settingsChanged = OptionsDataChanged();

            // A rejected logo or folder path only shows a message and keeps the old value, while
            // the remaining settings are still applied and saved.
            SaveLogoPath(appSettings);
            appSettings.addLogo = this.cbInsertLogo.Checked;
            SavePDFProtocolsPath(appSettings);
            SavePdfReportAuthor(appSettings);
            appSettings.savePdf = this.cbSavePDF.Checked;
            SaveProtocolsTextPath(appSettings);          
            appSettings.saveTxt = this.cbSaveTxt.Checked;
            SaveLanguage(appSettings);
            appSettings.SplitPath = this.cbPathStyle.Checked;
            SavePrintSetting(appSettings);

            SaveSettings(appSettings, settingsChanged);
   
            // Example: logo, printing, PDF and text all unchecked triggers the warning after
            // saving; any one of them checked suppresses it.
            if (!this.cbInsertLogo.Checked && !this.cbPrinter.Checked && !this.cbSavePDF.Checked && !this.cbSaveTxt.Checked)
                this.controller.ShowWarningInfo(this.controller.LangHandlerAssist.NonsenseSettings);

            this.controller.RefreshSystemTray();
        }

        /// <summary>
        /// When printing is off, printDefault keeps its previous value so the old printer comes
        /// back when printing is turned on again.
        /// </summary>
        private void SavePrintSetting(Settings appSettings)
        {
            appSettings.print = this.cbPrinter.Checked;
            if (this.cbPrinter.Checked)
                appSettings.printDefault = this.pdPrinter.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// A missing or empty selection stores "English"; any other item, including the "Error"
        /// placeholder, is stored as its text.
        /// </summary>
        private void SaveLanguage(Settings appSettings)
        {
            if (this.cbLanguage.SelectedItem == null)
                appSettings.language = "English";
            else if (this.cbLanguage.SelectedItem.ToString() == "")
                appSettings.language = "English";
            else
                appSettings.language = this.cbLanguage.SelectedItem.ToString();
        }

        /// <summary>
        /// Runs only while text output is on; the path must name an existing directory, otherwise
        /// the old txtPath stays, the box is focused and selected, and an error is shown.
        /// </summary>
        private void SaveProtocolsTextPath(Settings appSettings)
        {
            if (this.cbSaveTxt.Checked)
            {
                if (System.IO.Directory.Exists(this.txtTXTFolder.Text))
                    appSettings.txtPath = this.txtTXTFolder.Text;
                else
                {
                    this.txtTXTFolder.Focus();
                    this.txtTXTFolder.SelectAll();
                    MessageBox.Show(this.controller.LangHandlerAssist.TxtFolderPath, this.controller.LangHandlerAssist.ErrorMsg);
                }
            }
        }

        private void SavePDFProtocolsPath(Settings appSettings)
        {
            if (this.cbSavePDF.Checked)
            {
                if (System.IO.Directory.Exists(this.txtPDFFolder.Text))
                    appSettings.pdfPath = this.txtPDFFolder.Text;
                else
                {
                    this.txtPDFFolder.Focus();
                    this.txtPDFFolder.SelectAll();
                    MessageBox.Show(this.controller.LangHandlerAssist.PdfFolderPath, this.controller.LangHandlerAssist.ErrorMsg);
                }
            }
        }

        /// <summary>
        /// Stored only while PDF output is on and the box holds non-blank text, so a blank box
        /// leaves the previous author in place.
        /// </summary>
        private void SavePdfReportAuthor(Settings appSettings)
        {
            if (this.cbSavePDF.Checked && this.txtAuthor.Text != null && this.txtAuthor.Text.Trim().Length > 0)
                appSettings.pdfAuthor = this.txtAuthor.Text;
        }

        /// <summary>
        /// Requires an existing file, not a folder; on failure the old logoPath remains and the box
        /// is focused and selected for correction.
        /// </summary>
        private void SaveLogoPath(Settings appSettings)
        {
            if (this.cbInsertLogo.Checked)
            {
                if (System.IO.File.Exists(this.txtLogo.Text))
                    appSettings.logoPath = this.txtLogo.Text;
                else
                {
                    this.txtLogo.Focus();
                    this.txtLogo.SelectAll();
                    MessageBox.Show(this.controller.LangHandlerAssist.LogoPathNotCorrect, this.controller.LangHandlerAssist.ErrorMsg);
                }
            }
        }

        /// <summary>
        /// The confirmation shows only when Save actually ran.
        /// </summary>
        private void SaveSettings(Settings appSettings, bool settingsChanged)
        {
            if (settingsChanged)
            {
                appSettings.Save();
                this.controller.ShowInfo(this.controller.LangHandlerAssist.NewSettingsAreSaved);
            }
        }

        /// <summary>
        /// The logo path is compared even while the logo is off, but SaveLogoPath stores it only
        /// while the logo is on. An edited logo path with the logo unchecked therefore stays
        /// different and prompts again when the form closes.
        /// </summary>
        private bool OptionsDataChanged()
        {
            // Convert.ToString turns a null language selection into "", so an empty stored
            // language with nothing selected counts as unchanged. The folders and the author
            // count only while their output is on, as only then are they saved.
            return Settings.Default.logoPath != this.txtLogo.Text ||
                   (this.cbSavePDF.Checked && Settings.Default.pdfPath != this.txtPDFFolder.Text) ||
                   (this.cbSavePDF.Checked && Settings.Default.pdfAuthor != this.txtAuthor.Text) ||
                   Settings.Default.savePdf != this.cbSavePDF.Checked ||
                   (this.cbSaveTxt.Checked && Settings.Default.txtPath != this.txtTXTFolder.Text) ||
                   Settings.Default.saveTxt != this.cbSaveTxt.Checked ||
                   Settings.Default.language != Convert.ToString(this.cbLanguage.SelectedItem) ||
                   Settings.Default.SplitPath != this.cbPathStyle.Checked ||
                   Settings.Default.print != this.cbPrinter.Checked ||
                   Settings.Default.printDefault != this.pdPrinter.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// Closing still raises FormClosing, so Cancel with pending edits asks whether to save
        /// rather than discarding them silently.
        /// </summary>
        void BtnCancelClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Yes runs the same path as OK; No leaves Settings.Default as it is. The close goes ahead
        /// in both cases.
        /// </summary>
        private void ConfirmExitWithoutSavingWhenChanged()
        {
            if (OptionsDataChanged())
            {
                DialogResult result = MessageBox.Show(this.controller.LangHandlerAssist.SaveChangesQuestion,
                                                           this.controller.LangHandlerAssist.SaveChanges,
                                                           MessageBoxButtons.YesNo,
                                                           MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                    SaveSettings();
            }
        }

        /// <summary>
        /// Process.Start on a directory path lets the Windows shell open that folder; the existence
        /// check keeps a missing folder from reaching the call.
        /// </summary>
        void BtnOpenPDFPathClick(object sender, EventArgs e)
        {
            if (System.IO.Directory.Exists(this.txtPDFFolder.Text))
                Process.Start(this.txtPDFFolder.Text);
            else
                MessageBox.Show(this.controller.LangHandlerAssist.PathDoNotExists, this.controller.LangHandlerAssist.ErrorMsg);
        }

        void BtnOpenTxtPathClick(object sender, EventArgs e)
        {
            if (System.IO.Directory.Exists(this.txtTXTFolder.Text))
                Process.Start(this.txtTXTFolder.Text);
            else
                MessageBox.Show(this.controller.LangHandlerAssist.PathDoNotExists, this.controller.LangHandlerAssist.ErrorMsg);
        }

        /// <summary>
        /// Raised for OK, Cancel and the title-bar close alike. After OK the values already sit in
        /// Settings.Default, so a prompt appears only if a path was rejected or the language was
        /// turned from empty into "English".
        /// </summary>
        void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            ConfirmExitWithoutSavingWhenChanged();
        }

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created non-control components and may be null when none
            // were added.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and the layout of the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionView));
            this.cbInsertLogo = new CheckBox();
            this.cbSaveTxt = new CheckBox();
            this.fbdSearchPDFFolder = new FolderBrowserDialog();
            this.fbdSearchTxtFolder = new FolderBrowserDialog();
            this.txtLogo = new TextBox();
            this.txtTXTFolder = new TextBox();
            this.btnSearchTxtFolder = new Button();
            this.btnSearchLogo = new Button();
            this.gbTextProtocols = new GroupBox();
            this.btnOpenTxtPath = new Button();
            this.gbPdf = new GroupBox();
            this.cbPrinter = new CheckBox();
            this.btnPrinterOptions = new Button();
            this.txtAuthor = new TextBox();
            this.lblAuthor = new Label();
            this.btnOpenPDFPath = new Button();
            this.btnSearchPDFFolder = new Button();
            this.txtPDFFolder = new TextBox();
            this.cbSavePDF = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.pdPrinter = new PrintDialog();
            this.pfdSearchLogo = new OpenFileDialog();
            this.gbSplitPath = new GroupBox();
            this.cbPathStyle = new CheckBox();
            this.gbLanguage = new GroupBox();
            this.cbLanguage = new ComboBox();
            this.gbTextProtocols.SuspendLayout();
            this.gbPdf.SuspendLayout();
            this.gbSplitPath.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbInsertLogo
            // 
            this.cbInsertLogo.AutoSize = true;
            this.cbInsertLogo.Location = new System.Drawing.Point(6, 20);
            this.cbInsertLogo.Name = "cbInsertLogo";
            this.cbInsertLogo.Size = new System.Drawing.Size(142, 17);
            this.cbInsertLogo.TabIndex = 5;
            this.cbInsertLogo.Text = "Include Logo in PDF-File";
            this.cbInsertLogo.UseVisualStyleBackColor = true;
            this.cbInsertLogo.CheckedChanged += new EventHandler(this.CbInsertLogoCheckedChanged);
            // 
            // cbSaveTxt
            // 
            this.cbSaveTxt.AutoSize = true;
            this.cbSaveTxt.Location = new System.Drawing.Point(6, 19);
            this.cbSaveTxt.Name = "cbSaveTxt";
            this.cbSaveTxt.Size = new System.Drawing.Size(108, 17);
            this.cbSaveTxt.TabIndex = 7;
            this.cbSaveTxt.Text = "Save as TXT-File";
            this.cbSaveTxt.UseVisualStyleBackColor = true;
            this.cbSaveTxt.CheckedChanged += new EventHandler(this.CbSaveTxtCheckedChanged);
            // 
            // txtLogo
            // 
            this.txtLogo.Location = new System.Drawing.Point(6, 44);
            this.txtLogo.Name = "txtLogo";
            this.txtLogo.Size = new System.Drawing.Size(220, 20);
            this.txtLogo.TabIndex = 12;
            // 
            // txtTXTFolder
            // 
            this.txtTXTFolder.Location = new System.Drawing.Point(6, 44);
            this.txtTXTFolder.Name = "txtTXTFolder";
            this.txtTXTFolder.Size = new System.Drawing.Size(220, 20);
            this.txtTXTFolder.TabIndex = 13;
            // 
            // btnSearchTxtFolder
            // 
            this.btnSearchTxtFolder.Location = new System.Drawing.Point(232, 42);
            this.btnSearchTxtFolder.Name = "btnSearchTxtFolder";
            this.btnSearchTxtFolder.Size = new System.Drawing.Size(92, 23);
            this.btnSearchTxtFolder.TabIndex = 14;
            this.btnSearchTxtFolder.Text = "Search";
            this.btnSearchTxtFolder.UseVisualStyleBackColor = true;
            this.btnSearchTxtFolder.Click += new EventHandler(this.BtnSearchTxtFolderClick);
            // 
            // btnSearchLogo
            // 
            this.btnSearchLogo.Location = new System.Drawing.Point(232, 42);
            this.btnSearchLogo.Name = "btnSearchLogo";
            this.btnSearchLogo.Size = new System.Drawing.Size(92, 23);
            this.btnSearchLogo.TabIndex = 15;
            this.btnSearchLogo.Text = "Search";
            this.btnSearchLogo.UseVisualStyleBackColor = true;
            this.btnSearchLogo.Click += new EventHandler(this.BtnSearchLogoClick);
            // 
            // gbTextProtocols
            // 
            this.gbTextProtocols.Controls.Add(this.btnOpenTxtPath);
            this.gbTextProtocols.Controls.Add(this.cbSaveTxt);
            this.gbTextProtocols.Controls.Add(this.txtTXTFolder);
            this.gbTextProtocols.Controls.Add(this.btnSearchTxtFolder);
            this.gbTextProtocols.Location = new System.Drawing.Point(10, 243);
            this.gbTextProtocols.Name = "gbTextProtocols";
            this.gbTextProtocols.Size = new System.Drawing.Size(330, 100);
            this.gbTextProtocols.TabIndex = 19;
            this.gbTextProtocols.TabStop = false;
            this.gbTextProtocols.Text = "Text Protocols";
            // 
            // btnOpenTxtPath
            // 
            this.btnOpenTxtPath.Location = new System.Drawing.Point(232, 72);
            this.btnOpenTxtPath.Name = "btnOpenTxtPath";
            this.btnOpenTxtPath.Size = new System.Drawing.Size(92, 23);
            this.btnOpenTxtPath.TabIndex = 15;
            this.btnOpenTxtPath.Text = "Open Folder";
            this.btnOpenTxtPath.UseVisualStyleBackColor = true;
            this.btnOpenTxtPath.Click += new EventHandler(this.BtnOpenTxtPathClick);
            // 
            // gbPdf
            // 
            this.gbPdf.Controls.Add(this.cbPrinter);
            this.gbPdf.Controls.Add(this.btnPrinterOptions);
            this.gbPdf.Controls.Add(this.txtAuthor);
            this.gbPdf.Controls.Add(this.lblAuthor);
            this.gbPdf.Controls.Add(this.btnOpenPDFPath);
            this.gbPdf.Controls.Add(this.btnSearchPDFFolder);
            this.gbPdf.Controls.Add(this.txtPDFFolder);
            this.gbPdf.Controls.Add(this.cbSavePDF);
            this.gbPdf.Controls.Add(this.btnSearchLogo);
            this.gbPdf.Controls.Add(this.txtLogo);
            this.gbPdf.Controls.Add(this.cbInsertLogo);
            this.gbPdf.Location = new System.Drawing.Point(10, 12);
            this.gbPdf.Name = "gbPdf";
            this.gbPdf.Size = new System.Drawing.Size(330, 225);
            this.gbPdf.TabIndex = 21;
            this.gbPdf.TabStop = false;
            this.gbPdf.Text = "PDF Protocols";
            // 
            // cbPrinter
            // 
            this.cbPrinter.AutoSize = true;
            this.cbPrinter.Location = new System.Drawing.Point(6, 183);
            this.cbPrinter.Name = "cbPrinter";
            this.cbPrinter.Size = new System.Drawing.Size(66, 17);
            this.cbPrinter.TabIndex = 22;
            this.cbPrinter.Text = "Print File";
            this.cbPrinter.UseVisualStyleBackColor = true;
            this.cbPrinter.CheckedChanged += new EventHandler(this.CbPrinterCheckedChanged);
            // 
            // btnPrinterOptions
            // 
            this.btnPrinterOptions.Location = new System.Drawing.Point(232, 183);
            this.btnPrinterOptions.Name = "btnPrinterOptions";
            this.btnPrinterOptions.Size = new System.Drawing.Size(92, 23);
            this.btnPrinterOptions.TabIndex = 23;
            this.btnPrinterOptions.Text = "Printer";
            this.btnPrinterOptions.UseVisualStyleBackColor = true;
            this.btnPrinterOptions.Click += new EventHandler(this.BtnPrinterOptionsClick);
            // 
            // txtAuthor
            // 
            this.txtAuthor.Location = new System.Drawing.Point(86, 143);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(140, 20);
            this.txtAuthor.TabIndex = 21;
            // 
            // lblAuthor
            // 
            this.lblAuthor.Location = new System.Drawing.Point(6, 143);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(74, 17);
            this.lblAuthor.TabIndex = 20;
            this.lblAuthor.Text = "Author:";
            this.lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOpenPDFPath
            // 
            this.btnOpenPDFPath.Location = new System.Drawing.Point(232, 140);
            this.btnOpenPDFPath.Name = "btnOpenPDFPath";
            this.btnOpenPDFPath.Size = new System.Drawing.Size(92, 23);
            this.btnOpenPDFPath.TabIndex = 19;
            this.btnOpenPDFPath.Text = "Open Folder";
            this.btnOpenPDFPath.UseVisualStyleBackColor = true;
            this.btnOpenPDFPath.Click += new EventHandler(this.BtnOpenPDFPathClick);
            // 
            // btnSearchPDFFolder
            // 
            this.btnSearchPDFFolder.Location = new System.Drawing.Point(232, 110);
            this.btnSearchPDFFolder.Name = "btnSearchPDFFolder";
            this.btnSearchPDFFolder.Size = new System.Drawing.Size(92, 23);
            this.btnSearchPDFFolder.TabIndex = 18;
            this.btnSearchPDFFolder.Text = "Search";
            this.btnSearchPDFFolder.UseVisualStyleBackColor = true;
            this.btnSearchPDFFolder.Click += new EventHandler(this.BtnSearchPDFFolderClick);
            // 
            // txtPDFFolder
            // 
            this.txtPDFFolder.Location = new System.Drawing.Point(6, 113);
            this.txtPDFFolder.Name = "txtPDFFolder";
            this.txtPDFFolder.Size = new System.Drawing.Size(220, 20);
            this.txtPDFFolder.TabIndex = 17;
            // 
            // cbSavePDF
            // 
            this.cbSavePDF.AutoSize = true;
            this.cbSavePDF.Location = new System.Drawing.Point(6, 87);
            this.cbSavePDF.Name = "cbSavePDF";
            this.cbSavePDF.Size = new System.Drawing.Size(108, 17);
            this.cbSavePDF.TabIndex = 16;
            this.cbSavePDF.Text = "Save as PDF-File";
            this.cbSavePDF.UseVisualStyleBackColor = true;
            this.cbSavePDF.CheckedChanged += new EventHandler(this.CbSavePDFCheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(149, 460);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(92, 23);
            this.btnOK.TabIndex = 23;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.BtnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(245, 460);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(92, 23);
            this.btnCancel.TabIndex = 24;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.BtnCancelClick);
            // 
            // pdPrinter
            // 
            this.pdPrinter.AllowPrintToFile = false;
            this.pdPrinter.UseEXDialog = true;
            // 
            // pfdSearchLogo
            // 
            this.pfdSearchLogo.FileName = "openFileDialog1";
            this.pfdSearchLogo.Filter = "Images (*.jpg, *.jpeg, *.jpe, *.bmp, *.png)|*.jpg;*.jpeg;*.jpe;*.bmp;*.png";
            // 
            // gbSplitPath
            // 
            this.gbSplitPath.Controls.Add(this.cbPathStyle);
            this.gbSplitPath.Location = new System.Drawing.Point(6, 349);
            this.gbSplitPath.Name = "gbSplitPath";
            this.gbSplitPath.Size = new System.Drawing.Size(330, 45);
            this.gbSplitPath.TabIndex = 25;
            this.gbSplitPath.TabStop = false;
            this.gbSplitPath.Text = "Path Style";
            // 
            // cbPathStyle
            // 
            this.cbPathStyle.AutoSize = true;
            this.cbPathStyle.Location = new System.Drawing.Point(6, 19);
            this.cbPathStyle.Name = "cbPathStyle";
            this.cbPathStyle.Size = new System.Drawing.Size(169, 17);
            this.cbPathStyle.TabIndex = 1;
            this.cbPathStyle.Text = "Separate Protocol Save-Paths";
            this.cbPathStyle.UseVisualStyleBackColor = true;
            // 
            // gbLanguage
            // 
            this.gbLanguage.Controls.Add(this.cbLanguage);
            this.gbLanguage.Location = new System.Drawing.Point(10, 400);
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.Size = new System.Drawing.Size(330, 54);
            this.gbLanguage.TabIndex = 26;
            this.gbLanguage.TabStop = false;
            this.gbLanguage.Text = "Language";
            // 
            // cbLanguage
            // 
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Location = new System.Drawing.Point(6, 19);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(220, 21);
            this.cbLanguage.TabIndex = 0;
            // 
            // OptionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 489);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.gbSplitPath);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbPdf);
            this.Controls.Add(this.gbTextProtocols);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(360, 527);
            this.MinimumSize = new System.Drawing.Size(360, 527);
            this.Name = "OptionView";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ITS Lite Options";
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.gbTextProtocols.ResumeLayout(false);
            this.gbTextProtocols.PerformLayout();
            this.gbPdf.ResumeLayout(false);
            this.gbPdf.PerformLayout();
            this.gbSplitPath.ResumeLayout(false);
            this.gbSplitPath.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
