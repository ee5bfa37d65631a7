/*
 * Guides the user through getting a licence document by one of three routes: a demo request or a
 * licence-code request sent asynchronously to a licence web service, or the import of a local XML
 * file. Settings are read from the application configuration in the constructor, before any
 * control exists. The Load handler hides disabled routes, binds the country list, builds the
 * manual download link and then shows the starting tab. Next does the work of the current step,
 * and every route stores its result in _licenseXmlDoc. PopulateData shows that document on the
 * finish page, and the last Next either saves it through a Save As dialog or writes it to
 * LicenseFile after backing up the old file.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using Brinovia.Licensing.UI.LicenseProxy;

#endregion

namespace Brinovia.Licensing.UI
{
	/// <summary>
	/// Wizard that gets a licence by trial request, licence code or file import, shows its details
	/// and saves it. One tab is shown at a time, chosen by _requestState.
	/// </summary>
	public class LicenseRequestForm : Form
	{
		#region Variable Declarations

		/// <summary>
		/// Backing field for the WaitForm property: null until the first request, and reset to null
		/// in Dispose.
		/// </summary>
		private LicenseRequestWaitForm _waitForm = null;
		/// <summary>
		/// Current wizard step. BeginAt can set it before the form loads, because Load ends by
		/// calling ShowNextTab, which reads it.
		/// </summary>
		private LicenseRequestState _requestState = LicenseRequestState.Choose;
		/// <summary>
		/// Licence obtained by the current route. The completion handlers or ImportLocalLicense set
		/// it, PopulateData reads it and Finish saves it. It is null after a failed attempt.
		/// </summary>
		private XmlDocument _licenseXmlDoc = null;

		/// <summary>
		/// Keeps the enum's default value unless the LicenseUseMachineId setting or the
		/// UseMachineId property sets it. A value above zero makes requests and the download link
		/// carry a generated machine id.
		/// </summary>
		MachineId.Identities _useMachineId;
		private string _productId = string.Empty;
		private string _productName = string.Empty;
		private string _licenseServiceUrl = string.Empty;
		private string _purchaseUrl = string.Empty;
		private string _manualDownloadUrl = string.Empty;
		/// <summary>
		/// May begin with a placeholder token such as |ExecutablePath|; the LicenseFile getter
		/// expands it.
		/// </summary>
		private string _licenseFile = string.Empty;
		/// <summary>
		/// When true, Finish asks the user for a path. When false, it writes to LicenseFile and
		/// first backs up any existing file.
		/// </summary>
		private bool _showLicenseSaveAsDialog = false;
		/// <summary>
		/// This and the next two flags remove the matching option from the first page during Load.
		/// </summary>
		private bool _licensingModeInetDemoDisabled = false;
		private bool _licensingModeInetFullDisabled = false;
		private bool _licensingModeLocalDisabled = false;

		#endregion
		private TabControl tabControl1;
		private Button _btnCancel;
		private Button _btnNext;
		private TabPage _tabMode;
		private GroupBox groupBox1;
		private Label _lblWelcomeDemoInfo;
		private Label label1;
		private RadioButton _rdbFull;
		private RadioButton _rdbDemo;
		private TabPage _tabDemo;
		private GroupBox groupBox2;
		private CheckBox _chkNotifybyEmail;
		private Label label9;
		private ComboBox _ddlCountry;
		private Label label8;
		private TextBox _txtPhone;
		private Label label7;
		private TextBox _txtCity;
		private Label label6;
		private TextBox _txtZip;
		private Label label5;
		private TextBox _txtAddress;
		private Label label4;
		private TextBox _txtCompany;
		private Label label10;
		private TextBox _txtEmail;
		private Label label11;
		private TextBox _txtFirstname;
		private Label label12;
		private TabPage _tabCode;
		private GroupBox groupBox3;
		private TextBox _txtLicenseCode;
		private Label label13;
		private LinkLabel _llblPurchase;
		private Label label23;
		private TabPage _tabFinish;
		private GroupBox groupBox4;
		private TextBox _txtType;
		private Label label14;
		private Label label15;
		private ListBox listBox1;
		private TextBox _txtValidUntil;
		private TextBox _txtLicenseID;
		private TextBox _txtVersion;
		private TextBox _txtProduct;
		private Label label16;
		private Label label17;
		private Label label18;
		private Label label19;
		private Label label20;
		private Label label21;
		private Label label22;
		private TextBox _txtYourEmail;
		private TextBox _txtYourName;
		private Label label24;
		private TextBox _txtLastname;
		private SaveFileDialog _saveLicenseDialog;
		private RadioButton _rbLocalFull;
		private TabPage _tabLocal;
		private GroupBox groupBox5;
		private TextBox _txtLocalLicensePath;
		private Label label26;
		private Button _btnLookupLocalLicensePath;
		private OpenFileDialog _openLicenseDialog;
		private Label label27;
		private LinkLabel _llLicenseDownload;
		private Label label28;
		private Button _btnBack;
		private TextBox _txtLicenseDownloadUrl;
		private ContextMenuStrip _ctxLicenseDownload;
		private IContainer components;
		private ToolStripMenuItem _ctxLicenseDownloadCopyItem;
		private ToolStripMenuItem _ctxLicenseDownloadOpenUrlItem;
		private ToolStripSeparator toolStripSeparator1;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label _lblWelcomeFullInfo;
		private Label _lblWelcomeLocalInfo;

		#region Construction and Destruction

		/// <summary>
		/// Reads the configuration settings before building the controls. Any setting that is
		/// absent leaves its field at its initializer.
		/// </summary>
		public LicenseRequestForm()
		{
			InitAppSettings();
			InitializeComponent();
		}

		/// <summary>
		/// Same as the parameterless constructor, except that the given product id is used in place
		/// of the configured one.
		/// </summary>
		public LicenseRequestForm(string productId)
		{
			InitAppSettings();
			// Set after InitAppSettings, so this argument overrides the LicenseProductId setting.
			_productId = productId;
			InitializeComponent();
		}

		#endregion

		#region IDisposable Implementation

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The wait form is a separate top-level window, not a child control, so it is not
				// disposed with this form's components and must be closed and disposed here.
				if (_waitForm != null)
				{
					if (_waitForm.Visible) _waitForm.Close();
					_waitForm.Dispose();
					_waitForm = null;
				}
			}
			// Base disposal releases the designer's components container and the child controls.
			base.Dispose(disposing);
		}

		#endregion
	
		/// <summary>
		/// Designer-generated layout: text, sizes and positions come from the form's resource file
		/// through ApplyResources. All five pages are added here, and ShowNextTab later removes all
		/// but one. Handlers for the buttons, links, context menu and Load are wired here; the
		/// input-field handlers are wired in Load instead.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseRequestForm));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this._tabMode = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this._rdbDemo = new System.Windows.Forms.RadioButton();
			this._lblWelcomeDemoInfo = new System.Windows.Forms.Label();
			this._rdbFull = new System.Windows.Forms.RadioButton();
			this._lblWelcomeFullInfo = new System.Windows.Forms.Label();
			this._rbLocalFull = new System.Windows.Forms.RadioButton();
			this._lblWelcomeLocalInfo = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._tabCode = new System.Windows.Forms.TabPage();
			this._llblPurchase = new System.Windows.Forms.LinkLabel();
			this.label23 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._txtLicenseCode = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this._tabDemo = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._txtLastname = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this._chkNotifybyEmail = new System.Windows.Forms.CheckBox();
			this.label9 = new System.Windows.Forms.Label();
			this._ddlCountry = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this._txtPhone = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this._txtCity = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this._txtZip = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this._txtAddress = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this._txtCompany = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this._txtEmail = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this._txtFirstname = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this._tabLocal = new System.Windows.Forms.TabPage();
			this._txtLicenseDownloadUrl = new System.Windows.Forms.TextBox();
			this._ctxLicenseDownload = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._ctxLicenseDownloadOpenUrlItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._ctxLicenseDownloadCopyItem = new System.Windows.Forms.ToolStripMenuItem();
			this._llLicenseDownload = new System.Windows.Forms.LinkLabel();
			this.label28 = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this._btnLookupLocalLicensePath = new System.Windows.Forms.Button();
			this._txtLocalLicensePath = new System.Windows.Forms.TextBox();
			this.label26 = new System.Windows.Forms.Label();
			this._tabFinish = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this._txtType = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this._txtValidUntil = new System.Windows.Forms.TextBox();
			this._txtYourEmail = new System.Windows.Forms.TextBox();
			this._txtYourName = new System.Windows.Forms.TextBox();
			this._txtLicenseID = new System.Windows.Forms.TextBox();
			this._txtVersion = new System.Windows.Forms.TextBox();
			this._txtProduct = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnNext = new System.Windows.Forms.Button();
			this._saveLicenseDialog = new System.Windows.Forms.SaveFileDialog();
			this._openLicenseDialog = new System.Windows.Forms.OpenFileDialog();
			this._btnBack = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this._tabMode.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this._tabCode.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this._tabDemo.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this._tabLocal.SuspendLayout();
			this._ctxLicenseDownload.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this._tabFinish.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = null;
			this.tabControl1.AccessibleName = null;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.BackgroundImage = null;
			this.tabControl1.Controls.Add(this._tabMode);
			this.tabControl1.Controls.Add(this._tabCode);
			this.tabControl1.Controls.Add(this._tabDemo);
			this.tabControl1.Controls.Add(this._tabLocal);
			this.tabControl1.Controls.Add(this._tabFinish);
			this.tabControl1.Font = null;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// _tabMode
			// 
			this._tabMode.AccessibleDescription = null;
			this._tabMode.AccessibleName = null;
			resources.ApplyResources(this._tabMode, "_tabMode");
			this._tabMode.BackgroundImage = null;
			this._tabMode.Controls.Add(this.groupBox1);
			this._tabMode.Font = null;
			this._tabMode.Name = "_tabMode";
			this._tabMode.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.flowLayoutPanel1);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AccessibleDescription = null;
			this.flowLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.BackgroundImage = null;
			this.flowLayoutPanel1.Controls.Add(this._rdbDemo);
			this.flowLayoutPanel1.Controls.Add(this._lblWelcomeDemoInfo);
			this.flowLayoutPanel1.Controls.Add(this._rdbFull);
			this.flowLayoutPanel1.Controls.Add(this._lblWelcomeFullInfo);
			this.flowLayoutPanel1.Controls.Add(this._rbLocalFull);
			this.flowLayoutPanel1.Controls.Add(this._lblWelcomeLocalInfo);
			this.flowLayoutPanel1.Font = null;
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// _rdbDemo
			// 
			this._rdbDemo.AccessibleDescription = null;
			this._rdbDemo.AccessibleName = null;
			resources.ApplyResources(this._rdbDemo, "_rdbDemo");
			this._rdbDemo.BackgroundImage = null;
			this._rdbDemo.Checked = true;
			this._rdbDemo.Font = null;
			this._rdbDemo.Name = "_rdbDemo";
			this._rdbDemo.TabStop = true;
			// 
			// _lblWelcomeDemoInfo
			// 
			this._lblWelcomeDemoInfo.AccessibleDescription = null;
			this._lblWelcomeDemoInfo.AccessibleName = null;
			resources.ApplyResources(this._lblWelcomeDemoInfo, "_lblWelcomeDemoInfo");
			this._lblWelcomeDemoInfo.Font = null;
			this._lblWelcomeDemoInfo.Name = "_lblWelcomeDemoInfo";
			// 
			// _rdbFull
			// 
			this._rdbFull.AccessibleDescription = null;
			this._rdbFull.AccessibleName = null;
			resources.ApplyResources(this._rdbFull, "_rdbFull");
			this._rdbFull.BackgroundImage = null;
			this._rdbFull.Font = null;
			this._rdbFull.Name = "_rdbFull";
			// 
			// _lblWelcomeFullInfo
			// 
			this._lblWelcomeFullInfo.AccessibleDescription = null;
			this._lblWelcomeFullInfo.AccessibleName = null;
			resources.ApplyResources(this._lblWelcomeFullInfo, "_lblWelcomeFullInfo");
			this._lblWelcomeFullInfo.Font = null;
			this._lblWelcomeFullInfo.Name = "_lblWelcomeFullInfo";
			// 
			// _rbLocalFull
			// 
			this._rbLocalFull.AccessibleDescription = null;
			this._rbLocalFull.AccessibleName = null;
			resources.ApplyResources(this._rbLocalFull, "_rbLocalFull");
			this._rbLocalFull.BackgroundImage = null;
			this._rbLocalFull.Font = null;
			this._rbLocalFull.Name = "_rbLocalFull";
			this._rbLocalFull.UseVisualStyleBackColor = true;
			// 
			// _lblWelcomeLocalInfo
			// 
			this._lblWelcomeLocalInfo.AccessibleDescription = null;
			this._lblWelcomeLocalInfo.AccessibleName = null;
			resources.ApplyResources(this._lblWelcomeLocalInfo, "_lblWelcomeLocalInfo");
			this._lblWelcomeLocalInfo.Font = null;
			this._lblWelcomeLocalInfo.Name = "_lblWelcomeLocalInfo";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// _tabCode
			// 
			this._tabCode.AccessibleDescription = null;
			this._tabCode.AccessibleName = null;
			resources.ApplyResources(this._tabCode, "_tabCode");
			this._tabCode.BackgroundImage = null;
			this._tabCode.Controls.Add(this._llblPurchase);
			this._tabCode.Controls.Add(this.label23);
			this._tabCode.Controls.Add(this.groupBox3);
			this._tabCode.Font = null;
			this._tabCode.Name = "_tabCode";
			this._tabCode.UseVisualStyleBackColor = true;
			// 
			// _llblPurchase
			// 
			this._llblPurchase.AccessibleDescription = null;
			this._llblPurchase.AccessibleName = null;
			resources.ApplyResources(this._llblPurchase, "_llblPurchase");
			this._llblPurchase.Font = null;
			this._llblPurchase.Name = "_llblPurchase";
			this._llblPurchase.TabStop = true;
			this._llblPurchase.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._llblPurchase_LinkClicked);
			// 
			// label23
			// 
			this.label23.AccessibleDescription = null;
			this.label23.AccessibleName = null;
			resources.ApplyResources(this.label23, "label23");
			this.label23.Font = null;
			this.label23.Name = "label23";
			// 
			// groupBox3
			// 
			this.groupBox3.AccessibleDescription = null;
			this.groupBox3.AccessibleName = null;
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.BackgroundImage = null;
			this.groupBox3.Controls.Add(this._txtLicenseCode);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Font = null;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// _txtLicenseCode
			// 
			this._txtLicenseCode.AccessibleDescription = null;
			this._txtLicenseCode.AccessibleName = null;
			resources.ApplyResources(this._txtLicenseCode, "_txtLicenseCode");
			this._txtLicenseCode.BackgroundImage = null;
			this._txtLicenseCode.Font = null;
			this._txtLicenseCode.Name = "_txtLicenseCode";
			// 
			// label13
			// 
			this.label13.AccessibleDescription = null;
			this.label13.AccessibleName = null;
			resources.ApplyResources(this.label13, "label13");
			this.label13.Font = null;
			this.label13.Name = "label13";
			// 
			// _tabDemo
			// 
			this._tabDemo.AccessibleDescription = null;
			this._tabDemo.AccessibleName = null;
			resources.ApplyResources(this._tabDemo, "_tabDemo");
			this._tabDemo.BackgroundImage = null;
			this._tabDemo.Controls.Add(this.groupBox2);
			this._tabDemo.Font = null;
			this._tabDemo.Name = "_tabDemo";
			this._tabDemo.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this._txtLastname);
			this.groupBox2.Controls.Add(this.label24);
			this.groupBox2.Controls.Add(this._chkNotifybyEmail);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this._ddlCountry);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this._txtPhone);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this._txtCity);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this._txtZip);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this._txtAddress);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this._txtCompany);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this._txtEmail);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Controls.Add(this._txtFirstname);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// _txtLastname
			// 
			this._txtLastname.AccessibleDescription = null;
			this._txtLastname.AccessibleName = null;
			resources.ApplyResources(this._txtLastname, "_txtLastname");
			this._txtLastname.BackgroundImage = null;
			this._txtLastname.Font = null;
			this._txtLastname.Name = "_txtLastname";
			// 
			// label24
			// 
			this.label24.AccessibleDescription = null;
			this.label24.AccessibleName = null;
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// _chkNotifybyEmail
			// 
			this._chkNotifybyEmail.AccessibleDescription = null;
			this._chkNotifybyEmail.AccessibleName = null;
			resources.ApplyResources(this._chkNotifybyEmail, "_chkNotifybyEmail");
			this._chkNotifybyEmail.BackgroundImage = null;
			this._chkNotifybyEmail.Checked = true;
			this._chkNotifybyEmail.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkNotifybyEmail.Font = null;
			this._chkNotifybyEmail.Name = "_chkNotifybyEmail";
			// 
			// label9
			// 
			this.label9.AccessibleDescription = null;
			this.label9.AccessibleName = null;
			resources.ApplyResources(this.label9, "label9");
			this.label9.Font = null;
			this.label9.Name = "label9";
			// 
			// _ddlCountry
			// 
			this._ddlCountry.AccessibleDescription = null;
			this._ddlCountry.AccessibleName = null;
			resources.ApplyResources(this._ddlCountry, "_ddlCountry");
			this._ddlCountry.BackgroundImage = null;
			this._ddlCountry.Font = null;
			this._ddlCountry.Items.AddRange(new object[] {
            resources.GetString("_ddlCountry.Items")});
			this._ddlCountry.Name = "_ddlCountry";
			// 
			// label8
			// 
			this.label8.AccessibleDescription = null;
			this.label8.AccessibleName = null;
			resources.ApplyResources(this.label8, "label8");
			this.label8.Font = null;
			this.label8.Name = "label8";
			// 
			// _txtPhone
			// 
			this._txtPhone.AccessibleDescription = null;
			this._txtPhone.AccessibleName = null;
			resources.ApplyResources(this._txtPhone, "_txtPhone");
			this._txtPhone.BackgroundImage = null;
			this._txtPhone.Font = null;
			this._txtPhone.Name = "_txtPhone";
			// 
			// label7
			// 
			this.label7.AccessibleDescription = null;
			this.label7.AccessibleName = null;
			resources.ApplyResources(this.label7, "label7");
			this.label7.Font = null;
			this.label7.Name = "label7";
			// 
			// _txtCity
			// 
			this._txtCity.AccessibleDescription = null;
			this._txtCity.AccessibleName = null;
			resources.ApplyResources(this._txtCity, "_txtCity");
			this._txtCity.BackgroundImage = null;
			this._txtCity.Font = null;
			this._txtCity.Name = "_txtCity";
			// 
			// label6
			// 
			this.label6.AccessibleDescription = null;
			this.label6.AccessibleName = null;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Font = null;
			this.label6.Name = "label6";
			// 
			// _txtZip
			// 
			this._txtZip.AccessibleDescription = null;
			this._txtZip.AccessibleName = null;
			resources.ApplyResources(this._txtZip, "_txtZip");
			this._txtZip.BackgroundImage = null;
			this._txtZip.Font = null;
			this._txtZip.Name = "_txtZip";
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Font = null;
			this.label5.Name = "label5";
			// 
			// _txtAddress
			// 
			this._txtAddress.AccessibleDescription = null;
			this._txtAddress.AccessibleName = null;
			resources.ApplyResources(this._txtAddress, "_txtAddress");
			this._txtAddress.BackgroundImage = null;
			this._txtAddress.Font = null;
			this._txtAddress.Name = "_txtAddress";
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.Name = "label4";
			// 
			// _txtCompany
			// 
			this._txtCompany.AccessibleDescription = null;
			this._txtCompany.AccessibleName = null;
			resources.ApplyResources(this._txtCompany, "_txtCompany");
			this._txtCompany.BackgroundImage = null;
			this._txtCompany.Font = null;
			this._txtCompany.Name = "_txtCompany";
			// 
			// label10
			// 
			this.label10.AccessibleDescription = null;
			this.label10.AccessibleName = null;
			resources.ApplyResources(this.label10, "label10");
			this.label10.Font = null;
			this.label10.Name = "label10";
			// 
			// _txtEmail
			// 
			this._txtEmail.AccessibleDescription = null;
			this._txtEmail.AccessibleName = null;
			resources.ApplyResources(this._txtEmail, "_txtEmail");
			this._txtEmail.BackgroundImage = null;
			this._txtEmail.Font = null;
			this._txtEmail.Name = "_txtEmail";
			// 
			// label11
			// 
			this.label11.AccessibleDescription = null;
			this.label11.AccessibleName = null;
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// _txtFirstname
			// 
			this._txtFirstname.AccessibleDescription = null;
			this._txtFirstname.AccessibleName = null;
			resources.ApplyResources(this._txtFirstname, "_txtFirstname");
			this._txtFirstname.BackgroundImage = null;
			this._txtFirstname.Font = null;
			this._txtFirstname.Name = "_txtFirstname";
			// 
			// label12
			// 
			this.label12.AccessibleDescription = null;
			this.label12.AccessibleName = null;
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// _tabLocal
			// 
			this._tabLocal.AccessibleDescription = null;
			this._tabLocal.AccessibleName = null;
			resources.ApplyResources(this._tabLocal, "_tabLocal");
			this._tabLocal.BackgroundImage = null;
			this._tabLocal.Controls.Add(this._txtLicenseDownloadUrl);
			this._tabLocal.Controls.Add(this._llLicenseDownload);
			this._tabLocal.Controls.Add(this.label28);
			this._tabLocal.Controls.Add(this.label27);
			this._tabLocal.Controls.Add(this.groupBox5);
			this._tabLocal.Font = null;
			this._tabLocal.Name = "_tabLocal";
			this._tabLocal.UseVisualStyleBackColor = true;
			// 
			// _txtLicenseDownloadUrl
			// 
			this._txtLicenseDownloadUrl.AccessibleDescription = null;
			this._txtLicenseDownloadUrl.AccessibleName = null;
			resources.ApplyResources(this._txtLicenseDownloadUrl, "_txtLicenseDownloadUrl");
			this._txtLicenseDownloadUrl.BackgroundImage = null;
			this._txtLicenseDownloadUrl.ContextMenuStrip = this._ctxLicenseDownload;
			this._txtLicenseDownloadUrl.Font = null;
			this._txtLicenseDownloadUrl.Name = "_txtLicenseDownloadUrl";
			this._txtLicenseDownloadUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this._txtLicenseDownloadUrl_KeyDown);
			this._txtLicenseDownloadUrl.Leave += new System.EventHandler(this._txtLicenseDownloadUrl_Leave);
			this._txtLicenseDownloadUrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this._txtLicenseDownloadUrl_MouseDown);
			this._txtLicenseDownloadUrl.Enter += new System.EventHandler(this._txtLicenseDownloadUrl_Enter);
			// 
			// _ctxLicenseDownload
			// 
			this._ctxLicenseDownload.AccessibleDescription = null;
			this._ctxLicenseDownload.AccessibleName = null;
			resources.ApplyResources(this._ctxLicenseDownload, "_ctxLicenseDownload");
			this._ctxLicenseDownload.BackgroundImage = null;
			this._ctxLicenseDownload.Font = null;
			this._ctxLicenseDownload.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ctxLicenseDownloadOpenUrlItem,
            this.toolStripSeparator1,
            this._ctxLicenseDownloadCopyItem});
			this._ctxLicenseDownload.Name = "_ctxLicenseDownload";
			this._ctxLicenseDownload.Opening += new System.ComponentModel.CancelEventHandler(this._ctxLicenseDownload_Opening);
			// 
			// _ctxLicenseDownloadOpenUrlItem
			// 
			this._ctxLicenseDownloadOpenUrlItem.AccessibleDescription = null;
			this._ctxLicenseDownloadOpenUrlItem.AccessibleName = null;
			resources.ApplyResources(this._ctxLicenseDownloadOpenUrlItem, "_ctxLicenseDownloadOpenUrlItem");
			this._ctxLicenseDownloadOpenUrlItem.BackgroundImage = null;
			this._ctxLicenseDownloadOpenUrlItem.Name = "_ctxLicenseDownloadOpenUrlItem";
			this._ctxLicenseDownloadOpenUrlItem.ShortcutKeyDisplayString = null;
			this._ctxLicenseDownloadOpenUrlItem.Click += new System.EventHandler(this._ctxLicenseDownloadOpenUrlItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// _ctxLicenseDownloadCopyItem
			// 
			this._ctxLicenseDownloadCopyItem.AccessibleDescription = null;
			this._ctxLicenseDownloadCopyItem.AccessibleName = null;
			resources.ApplyResources(this._ctxLicenseDownloadCopyItem, "_ctxLicenseDownloadCopyItem");
			this._ctxLicenseDownloadCopyItem.BackgroundImage = null;
			this._ctxLicenseDownloadCopyItem.Name = "_ctxLicenseDownloadCopyItem";
			this._ctxLicenseDownloadCopyItem.ShortcutKeyDisplayString = null;
			this._ctxLicenseDownloadCopyItem.Click += new System.EventHandler(this._ctxLicenseDownloadCopyItem_Click);
			// 
			// _llLicenseDownload
			// 
			this._llLicenseDownload.AccessibleDescription = null;
			this._llLicenseDownload.AccessibleName = null;
			resources.ApplyResources(this._llLicenseDownload, "_llLicenseDownload");
			this._llLicenseDownload.Font = null;
			this._llLicenseDownload.Name = "_llLicenseDownload";
			this._llLicenseDownload.TabStop = true;
			this._llLicenseDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._llLicenseDownload_LinkClicked);
			// 
			// label28
			// 
			this.label28.AccessibleDescription = null;
			this.label28.AccessibleName = null;
			resources.ApplyResources(this.label28, "label28");
			this.label28.Font = null;
			this.label28.Name = "label28";
			// 
			// label27
			// 
			this.label27.AccessibleDescription = null;
			this.label27.AccessibleName = null;
			resources.ApplyResources(this.label27, "label27");
			this.label27.Font = null;
			this.label27.Name = "label27";
			// 
			// groupBox5
			// 
			this.groupBox5.AccessibleDescription = null;
			this.groupBox5.AccessibleName = null;
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.BackgroundImage = null;
			this.groupBox5.Controls.Add(this._btnLookupLocalLicensePath);
			this.groupBox5.Controls.Add(this._txtLocalLicensePath);
			this.groupBox5.Controls.Add(this.label26);
			this.groupBox5.Font = null;
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// _btnLookupLocalLicensePath
			// 
			this._btnLookupLocalLicensePath.AccessibleDescription = null;
			this._btnLookupLocalLicensePath.AccessibleName = null;
			resources.ApplyResources(this._btnLookupLocalLicensePath, "_btnLookupLocalLicensePath");
			this._btnLookupLocalLicensePath.BackgroundImage = null;
			this._btnLookupLocalLicensePath.Font = null;
			this._btnLookupLocalLicensePath.Name = "_btnLookupLocalLicensePath";
			this._btnLookupLocalLicensePath.UseVisualStyleBackColor = true;
			this._btnLookupLocalLicensePath.Click += new System.EventHandler(this._btnLookupLocalLicensePath_Click);
			// 
			// _txtLocalLicensePath
			// 
			this._txtLocalLicensePath.AccessibleDescription = null;
			this._txtLocalLicensePath.AccessibleName = null;
			resources.ApplyResources(this._txtLocalLicensePath, "_txtLocalLicensePath");
			this._txtLocalLicensePath.BackgroundImage = null;
			this._txtLocalLicensePath.Font = null;
			this._txtLocalLicensePath.Name = "_txtLocalLicensePath";
			// 
			// label26
			// 
			this.label26.AccessibleDescription = null;
			this.label26.AccessibleName = null;
			resources.ApplyResources(this.label26, "label26");
			this.label26.Font = null;
			this.label26.Name = "label26";
			// 
			// _tabFinish
			// 
			this._tabFinish.AccessibleDescription = null;
			this._tabFinish.AccessibleName = null;
			resources.ApplyResources(this._tabFinish, "_tabFinish");
			this._tabFinish.BackgroundImage = null;
			this._tabFinish.Controls.Add(this.groupBox4);
			this._tabFinish.Font = null;
			this._tabFinish.Name = "_tabFinish";
			this._tabFinish.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.AccessibleDescription = null;
			this.groupBox4.AccessibleName = null;
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.BackgroundImage = null;
			this.groupBox4.Controls.Add(this._txtType);
			this.groupBox4.Controls.Add(this.label14);
			this.groupBox4.Controls.Add(this.label15);
			this.groupBox4.Controls.Add(this.listBox1);
			this.groupBox4.Controls.Add(this._txtValidUntil);
			this.groupBox4.Controls.Add(this._txtYourEmail);
			this.groupBox4.Controls.Add(this._txtYourName);
			this.groupBox4.Controls.Add(this._txtLicenseID);
			this.groupBox4.Controls.Add(this._txtVersion);
			this.groupBox4.Controls.Add(this._txtProduct);
			this.groupBox4.Controls.Add(this.label16);
			this.groupBox4.Controls.Add(this.label17);
			this.groupBox4.Controls.Add(this.label18);
			this.groupBox4.Controls.Add(this.label19);
			this.groupBox4.Controls.Add(this.label20);
			this.groupBox4.Controls.Add(this.label21);
			this.groupBox4.Controls.Add(this.label22);
			this.groupBox4.Font = null;
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// _txtType
			// 
			this._txtType.AccessibleDescription = null;
			this._txtType.AccessibleName = null;
			resources.ApplyResources(this._txtType, "_txtType");
			this._txtType.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtType.BackgroundImage = null;
			this._txtType.Font = null;
			this._txtType.Name = "_txtType";
			this._txtType.ReadOnly = true;
			// 
			// label14
			// 
			this.label14.AccessibleDescription = null;
			this.label14.AccessibleName = null;
			resources.ApplyResources(this.label14, "label14");
			this.label14.Font = null;
			this.label14.Name = "label14";
			// 
			// label15
			// 
			this.label15.AccessibleDescription = null;
			this.label15.AccessibleName = null;
			resources.ApplyResources(this.label15, "label15");
			this.label15.Font = null;
			this.label15.Name = "label15";
			// 
			// listBox1
			// 
			this.listBox1.AccessibleDescription = null;
			this.listBox1.AccessibleName = null;
			resources.ApplyResources(this.listBox1, "listBox1");
			this.listBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.listBox1.BackgroundImage = null;
			this.listBox1.Font = null;
			this.listBox1.Name = "listBox1";
			// 
			// _txtValidUntil
			// 
			this._txtValidUntil.AccessibleDescription = null;
			this._txtValidUntil.AccessibleName = null;
			resources.ApplyResources(this._txtValidUntil, "_txtValidUntil");
			this._txtValidUntil.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtValidUntil.BackgroundImage = null;
			this._txtValidUntil.Font = null;
			this._txtValidUntil.Name = "_txtValidUntil";
			this._txtValidUntil.ReadOnly = true;
			// 
			// _txtYourEmail
			// 
			this._txtYourEmail.AccessibleDescription = null;
			this._txtYourEmail.AccessibleName = null;
			resources.ApplyResources(this._txtYourEmail, "_txtYourEmail");
			this._txtYourEmail.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtYourEmail.BackgroundImage = null;
			this._txtYourEmail.Font = null;
			this._txtYourEmail.Name = "_txtYourEmail";
			this._txtYourEmail.ReadOnly = true;
			// 
			// _txtYourName
			// 
			this._txtYourName.AccessibleDescription = null;
			this._txtYourName.AccessibleName = null;
			resources.ApplyResources(this._txtYourName, "_txtYourName");
			this._txtYourName.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtYourName.BackgroundImage = null;
			this._txtYourName.Font = null;
			this._txtYourName.Name = "_txtYourName";
			this._txtYourName.ReadOnly = true;
			// 
			// _txtLicenseID
			// 
			this._txtLicenseID.AccessibleDescription = null;
			this._txtLicenseID.AccessibleName = null;
			resources.ApplyResources(this._txtLicenseID, "_txtLicenseID");
			this._txtLicenseID.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtLicenseID.BackgroundImage = null;
			this._txtLicenseID.Font = null;
			this._txtLicenseID.Name = "_txtLicenseID";
			this._txtLicenseID.ReadOnly = true;
			// 
			// _txtVersion
			// 
			this._txtVersion.AccessibleDescription = null;
			this._txtVersion.AccessibleName = null;
			resources.ApplyResources(this._txtVersion, "_txtVersion");
			this._txtVersion.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtVersion.BackgroundImage = null;
			this._txtVersion.Font = null;
			this._txtVersion.Name = "_txtVersion";
			this._txtVersion.ReadOnly = true;
			// 
			// _txtProduct
			// 
			this._txtProduct.AccessibleDescription = null;
			this._txtProduct.AccessibleName = null;
			resources.ApplyResources(this._txtProduct, "_txtProduct");
			this._txtProduct.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this._txtProduct.BackgroundImage = null;
			this._txtProduct.Font = null;
			this._txtProduct.Name = "_txtProduct";
			this._txtProduct.ReadOnly = true;
			// 
			// label16
			// 
			this.label16.AccessibleDescription = null;
			this.label16.AccessibleName = null;
			resources.ApplyResources(this.label16, "label16");
			this.label16.Font = null;
			this.label16.Name = "label16";
			// 
			// label17
			// 
			this.label17.AccessibleDescription = null;
			this.label17.AccessibleName = null;
			resources.ApplyResources(this.label17, "label17");
			this.label17.Font = null;
			this.label17.Name = "label17";
			// 
			// label18
			// 
			this.label18.AccessibleDescription = null;
			this.label18.AccessibleName = null;
			resources.ApplyResources(this.label18, "label18");
			this.label18.Font = null;
			this.label18.Name = "label18";
			// 
			// label19
			// 
			this.label19.AccessibleDescription = null;
			this.label19.AccessibleName = null;
			resources.ApplyResources(this.label19, "label19");
			this.label19.Font = null;
			this.label19.Name = "label19";
			// 
			// label20
			// 
			this.label20.AccessibleDescription = null;
			this.label20.AccessibleName = null;
			resources.ApplyResources(this.label20, "label20");
			this.label20.Font = null;
			this.label20.Name = "label20";
			// 
			// label21
			// 
			this.label21.AccessibleDescription = null;
			this.label21.AccessibleName = null;
			resources.ApplyResources(this.label21, "label21");
			this.label21.Font = null;
			this.label21.Name = "label21";
			// 
			// label22
			// 
			this.label22.AccessibleDescription = null;
			this.label22.AccessibleName = null;
			resources.ApplyResources(this.label22, "label22");
			this.label22.ForeColor = System.Drawing.Color.Green;
			this.label22.Name = "label22";
			// 
			// _btnCancel
			// 
			this._btnCancel.AccessibleDescription = null;
			this._btnCancel.AccessibleName = null;
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.BackgroundImage = null;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Font = null;
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnNext
			// 
			this._btnNext.AccessibleDescription = null;
			this._btnNext.AccessibleName = null;
			resources.ApplyResources(this._btnNext, "_btnNext");
			this._btnNext.BackgroundImage = null;
			this._btnNext.Font = null;
			this._btnNext.Name = "_btnNext";
			this._btnNext.Click += new System.EventHandler(this._btnNext_Click);
			// 
			// _saveLicenseDialog
			// 
			this._saveLicenseDialog.DefaultExt = "xml";
			this._saveLicenseDialog.FileName = "License.xml";
			resources.ApplyResources(this._saveLicenseDialog, "_saveLicenseDialog");
			// 
			// _openLicenseDialog
			// 
			this._openLicenseDialog.DefaultExt = "xml";
			resources.ApplyResources(this._openLicenseDialog, "_openLicenseDialog");
			// 
			// _btnBack
			// 
			this._btnBack.AccessibleDescription = null;
			this._btnBack.AccessibleName = null;
			resources.ApplyResources(this._btnBack, "_btnBack");
			this._btnBack.BackgroundImage = null;
			this._btnBack.Font = null;
			this._btnBack.Name = "_btnBack";
			this._btnBack.UseVisualStyleBackColor = true;
			this._btnBack.Click += new System.EventHandler(this._btnBack_Click);
			// 
			// LicenseRequestForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this._btnBack);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnNext);
			this.Controls.Add(this.tabControl1);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseRequestForm";
			this.Load += new System.EventHandler(this.LicenseRequestForm_Load);
			this.tabControl1.ResumeLayout(false);
			this._tabMode.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this._tabCode.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this._tabDemo.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this._tabLocal.ResumeLayout(false);
			this._tabLocal.PerformLayout();
			this._ctxLicenseDownload.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this._tabFinish.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}

		#region Implementation

		/// <summary>
		/// Only fields are touched here, since it runs before InitializeComponent. LicenseFile is
		/// the only setting with a fallback, a placeholder path in the executable's folder.
		/// </summary>
		private void InitAppSettings()
		{
			if (System.Configuration.ConfigurationManager.AppSettings["LicenseProductId"] != null)
				_productId = System.Configuration.ConfigurationManager.AppSettings["LicenseProductId"];

			if (System.Configuration.ConfigurationManager.AppSettings["LicenseProductName"] != null)
				_productName = System.Configuration.ConfigurationManager.AppSettings["LicenseProductName"];

			if (System.Configuration.ConfigurationManager.AppSettings["LicenseLicenseServiceUrl"] != null)
				_licenseServiceUrl = System.Configuration.ConfigurationManager.AppSettings["LicenseLicenseServiceUrl"];

			if (System.Configuration.ConfigurationManager.AppSettings["LicenseManualDownloadUrl"] != null)
				_manualDownloadUrl = System.Configuration.ConfigurationManager.AppSettings["LicenseManualDownloadUrl"];

			if (System.Configuration.ConfigurationManager.AppSettings["LicensePurchaseUrl"] != null)
				_purchaseUrl = System.Configuration.ConfigurationManager.AppSettings["LicensePurchaseUrl"];

			if (System.Configuration.ConfigurationManager.AppSettings["LicenseFile"] != null)
				_licenseFile = System.Configuration.ConfigurationManager.AppSettings["LicenseFile"];
			else
				_licenseFile = "|ExecutablePath|\\License.xml";

			// int.Parse and the bool.Parse calls below throw on malformed values. Because this
			// runs from the constructors, a bad setting prevents the form from being created.
			if (System.Configuration.ConfigurationManager.AppSettings["LicenseUseMachineId"] != null)
				_useMachineId = (MachineId.Identities)int.Parse(System.Configuration.ConfigurationManager.AppSettings["LicenseUseMachineId"]);

			// bool.Parse accepts "true" or "false" in any letter case and ignores surrounding
			// whitespace.
			if (System.Configuration.ConfigurationManager.AppSettings["LicenseShowSaveAsDialog"] != null)
				_showLicenseSaveAsDialog = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["LicenseShowSaveAsDialog"]);

			if (System.Configuration.ConfigurationManager.AppSettings["LicensingMode.InternetDemoRequestDisabled"] != null)
				_licensingModeInetDemoDisabled = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["LicensingMode.InternetDemoRequestDisabled"]);

			if (System.Configuration.ConfigurationManager.AppSettings["LicensingMode.InternetLicenseCodeDisabled"] != null)
				_licensingModeInetFullDisabled = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["LicensingMode.InternetLicenseCodeDisabled"]);

			if (System.Configuration.ConfigurationManager.AppSettings["LicensingMode.LocalLicenseImportDisabled"] != null)
				_licensingModeLocalDisabled = bool.Parse(System.Configuration.ConfigurationManager.AppSettings["LicensingMode.LocalLicenseImportDisabled"]);
		}

		/// <summary>
		/// Created lazily on first use and reused for every request, then disposed in Dispose.
		/// </summary>
		private LicenseRequestWaitForm WaitForm
		{
			get 
			{
				if (_waitForm == null)
				{
					// TopLevel with no taskbar button makes it a separate window that ShowWaitForm
					// shows modelessly.
					_waitForm = new LicenseRequestWaitForm();
					_waitForm.TopLevel = true;
					_waitForm.ShowInTaskbar = false;
				}
				return _waitForm;
			}
		}

		/// <summary>
		/// Clears all pages and adds back only the one for the current state, so the user cannot
		/// switch tabs directly. On input pages, Next starts disabled and Cancel stays disabled;
		/// the field handlers enable Next once input is present.
		/// </summary>
		private void ShowNextTab()
		{
			// Focus moves to the tab control first, so it does not stay on a control inside a page
			// that is about to be removed.
			this.tabControl1.Focus();
			this.tabControl1.TabPages.Clear();
			// A value that matches no case, such as 0, leaves the tab control empty and the
			// buttons unchanged.
			switch (_requestState)
			{
				case LicenseRequestState.Choose:
					this.tabControl1.TabPages.Add(this._tabMode);
					this._btnNext.Enabled = true;
					this._btnCancel.Enabled = true;
					this._btnBack.Enabled = false;
					break;
				case LicenseRequestState.RequestDemo:
					this.tabControl1.TabPages.Add(this._tabDemo);
					this._btnNext.Enabled = false;
					this._btnCancel.Enabled = false;
					this._btnBack.Enabled = true;
					// Focus is set after the page is added, because a control on a page that is
					// not in the tab control cannot take focus.
					this._txtFirstname.Focus();
					break;
				case LicenseRequestState.RequestFull:
					this.tabControl1.TabPages.Add(this._tabCode);
					this._btnNext.Enabled = false;
					this._btnCancel.Enabled = false;
					this._btnBack.Enabled = true;
					this._txtLicenseCode.Focus();
					break;
				case LicenseRequestState.ImportLocal:
					this.tabControl1.TabPages.Add(this._tabLocal);
					this._btnNext.Enabled = false;
					this._btnCancel.Enabled = false;
					this._btnBack.Enabled = true;
					this._btnLookupLocalLicensePath.Focus();
					break;
				// On this page Next saves the licence, and Back is disabled.
				case LicenseRequestState.Finish:
					this.tabControl1.TabPages.Add(this._tabFinish);
					this._btnNext.Enabled = true;
					this._btnCancel.Enabled = true;
					this._btnBack.Enabled = false;
					this._btnNext.Focus();
					break;
			}
		}

		/// <summary>
		/// Sends the demo page's fields to the licence service without waiting; the reply arrives
		/// in Proxy_GetDemoLicenseCompleted. The ninth and twelfth arguments are always empty
		/// strings.
		/// </summary>
		private void RequestDemoLicense()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
			
                using(LicenseService proxy = new LicenseService())
				{
					// An empty LicenseServiceUrl keeps the proxy's built-in URL.
					if (!string.IsNullOrEmpty(LicenseServiceUrl)) proxy.Url = LicenseServiceUrl;
					// The handler is attached before the call starts. The country argument is
					// SelectedValue, which comes from the CountryCoded column bound in Load.
					proxy.GetDemoLicenseCompleted += new GetDemoLicenseCompletedEventHandler(Proxy_GetDemoLicenseCompleted);
					// A machine id is sent only when UseMachineId is above zero; otherwise an
					// empty string is passed.
					proxy.GetDemoLicenseAsync(_productId, _txtFirstname.Text, _txtLastname.Text, _txtEmail.Text, _txtCompany.Text, 
						_txtAddress.Text, _txtZip.Text, _txtCity.Text, string.Empty, (string)_ddlCountry.SelectedValue, _txtPhone.Text, 
						string.Empty, (UseMachineId > 0 ? MachineId.Generate(UseMachineId).ToString() : string.Empty));
				}

				// Shown after the async call is started; the completion handler hides it and
				// restores the cursor.
				this.ShowWaitForm();
			}
			catch (Exception ex)
			{
				// Only failures while starting the request reach this catch, such as creating the
				// proxy or generating the machine id. Errors returned by the service arrive in the
				// completion handler.
				this.Cursor = Cursors.Default; 
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Resets the wait form and cursor before checking the outcome. On success the state
		/// becomes Finish and the finish tab is shown before PopulateData fills its fields.
		/// </summary>
		private void Proxy_GetDemoLicenseCompleted(object sender, GetDemoLicenseCompletedEventArgs e)
		{
			HideWaitForm();
			this.Cursor = Cursors.Default;

			// Every branch that does not reach Finish clears _licenseXmlDoc. This keeps the Finish
			// step from saving a stale result.
			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					try
					{
						_licenseXmlDoc = new XmlDocument();
						// A null resolver keeps DTDs and external entities in the returned XML
						// from being fetched.
						_licenseXmlDoc.XmlResolver = null;
						_licenseXmlDoc.LoadXml(e.Result.OuterXml);
						_requestState = LicenseRequestState.Finish;
						ShowNextTab();
						PopulateData();
					}
					catch (Exception ex)
					{
						_licenseXmlDoc = null;
						MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						_txtLicenseCode.SelectAll();
						_txtLicenseCode.Focus();
					}
				}
				else
				{
					_licenseXmlDoc = null;
					// Example: outer message "A" with inner message "B" is shown as "A", a line
					// break, then "B". Without an inner exception the text ends after the line
					// break.
					string errMsg = e.Error.Message + "\r\n";
					if (e.Error.InnerException != null) errMsg += e.Error.InnerException.Message;
					MessageBox.Show(this, errMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_txtLicenseCode.SelectAll();
					_txtLicenseCode.Focus();
				}
			}
			else
			{
				// A cancelled request shows no message.
				_licenseXmlDoc = null;
				_txtLicenseCode.SelectAll();
				_txtLicenseCode.Focus();
			}
		}

		/// <summary>
		/// Requests a full licence for the code typed on the code page, with the same machine-id
		/// rule as the demo request; the reply arrives in Proxy_GetLicenseCompleted.
		/// </summary>
		private void RequestFullLicense()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

                using(LicenseService proxy = new LicenseService()) 
				{
					if (!string.IsNullOrEmpty(LicenseServiceUrl)) proxy.Url = LicenseServiceUrl;
					proxy.GetLicenseCompleted += new GetLicenseCompletedEventHandler(Proxy_GetLicenseCompleted);
					proxy.GetLicenseAsync(_txtLicenseCode.Text, (UseMachineId > 0 ? MachineId.Generate(UseMachineId).ToString() : string.Empty));
				}

				this.ShowWaitForm();
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Handles the outcome the same way as the demo handler: Finish on success, otherwise a
		/// warning and refocus of the code box, or no message when cancelled.
		/// </summary>
		private void Proxy_GetLicenseCompleted(object sender, GetLicenseCompletedEventArgs e)
		{
			HideWaitForm();
			this.Cursor = Cursors.Default;

			if (!e.Cancelled)
			{
				if (e.Error == null)
				{
					try
					{
						_licenseXmlDoc = new XmlDocument();
						_licenseXmlDoc.XmlResolver = null;
						// The result is reloaded from its outer XML into a separate document that
						// this form owns and later saves.
						_licenseXmlDoc.LoadXml(e.Result.OuterXml);
						_requestState = LicenseRequestState.Finish;
						ShowNextTab();
						PopulateData();
					}
					catch (Exception ex)
					{
						_licenseXmlDoc = null;
						MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						_txtLicenseCode.SelectAll();
						_txtLicenseCode.Focus();
					}
				}
				else
				{
					_licenseXmlDoc = null;
					string errMsg = e.Error.Message + "\r\n";
					if (e.Error.InnerException != null) errMsg += e.Error.InnerException.Message;
					MessageBox.Show(this, errMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_txtLicenseCode.SelectAll();
					_txtLicenseCode.Focus();
				}
			}
			else
			{
				_licenseXmlDoc = null;
				_txtLicenseCode.SelectAll();
				_txtLicenseCode.Focus();
			}
		}

		/// <summary>
		/// Runs synchronously, unlike the service routes, so it uses no wait form or cursor change.
		/// </summary>
		private void ImportLocalLicense()
		{
			try
			{
				_licenseXmlDoc = new XmlDocument();
				// The same resolver rule applies to imported files. Any load or parse error is
				// reported, and the path is selected for correction.
				_licenseXmlDoc.XmlResolver = null;
				// The path is used as typed; XmlDocument.Load also accepts a relative path or a
				// URI.
				_licenseXmlDoc.Load(_txtLocalLicensePath.Text);
				// The state changes only after the file parsed and PopulateData mapped it to
				// LicenseFileData; XML that does not match throws into the catch below first.
				PopulateData();
				_requestState = LicenseRequestState.Finish;
				ShowNextTab();
			}
			catch (Exception ex)
			{
				_licenseXmlDoc = null;
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				_txtLocalLicensePath.SelectAll();
				_txtLocalLicensePath.Focus();
			}
		}

		/// <summary>
		/// Show is modeless, so this form keeps processing messages while the request runs and can
		/// receive the completion event.
		/// </summary>
		private void ShowWaitForm()
		{
			WaitForm.Show();
		}

		/// <summary>
		/// Reading WaitForm creates the wait form if none exists yet; it is hidden only when
		/// visible.
		/// </summary>
		private void HideWaitForm()
		{
			if (WaitForm.Visible)
			{
				WaitForm.Hide();
			}
		}


		/// <summary>
		/// Fills the read-only finish fields from _licenseXmlDoc and does nothing when it is null.
		/// Deserialization errors reach the caller's catch.
		/// </summary>
		private void PopulateData()
		{
			if (_licenseXmlDoc != null)
			{
				// The document is re-read as text so that XmlSerializer can map it to
				// LicenseFileData. Entity resolution is turned off on this reader too.
				using (XmlTextReader xr = new XmlTextReader(_licenseXmlDoc.OuterXml, XmlNodeType.Document, null))
				{
					xr.XmlResolver = null;
					XmlSerializer ser = new XmlSerializer(typeof(LicenseFileData));
                    LicenseFileData data = (LicenseFileData)ser.Deserialize(xr);
					LicenseData licData = data.License;

					_txtProduct.Text = licData.Product;
					_txtVersion.Text = licData.ProductVersion;
					_txtLicenseID.Text = licData.LicenseID;
					_txtType.Text = licData.LicenseType;
					_txtYourName.Text = licData.LicenseeName;
					_txtYourEmail.Text = licData.LicenseeEmail;

					// ValidUntilSpecified follows the XmlSerializer "Specified" pattern. When it
					// is false, the element was absent and ValidUntil holds no meaningful date.
					if (!licData.ValidUntilSpecified) _txtValidUntil.Text = "Unlimited";
					else _txtValidUntil.Text = licData.ValidUntil.ToShortDateString();

					// Clearing first keeps components from an earlier licence out of the list.
					listBox1.Items.Clear();
					// Components may be absent; the list is then left empty. Each entry is shown
					// as "TypeFullName Major.Minor", e.g. "A.B 2.1".
					if (licData.Components != null)
					{
						foreach (ComponentData compData in licData.Components)
						{
							listBox1.Items.Add(compData.TypeFullName + " " + compData.MajorVersion.ToString() + "." + compData.MinorVersion.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the embedded country XML into the typed data set and adds a placeholder row. The
		/// lookup by resource name is case-sensitive.
		/// </summary>
		private CountryCodeList LoadCountryCodeList()
		{
			using (CountryCodeList countryList = new CountryCodeList())
			{
				try
				{
					Assembly currentAssembly = Assembly.GetExecutingAssembly();

					// The resource name is built from the form's namespace, so moving the form to
					// another namespace requires renaming the embedded file to match.
					System.IO.Stream resStream = currentAssembly.GetManifestResourceStream(this.GetType().Namespace + ".CountryCodes.xml");
					// ReadXml fills the typed Country table from the resource stream.
					countryList.ReadXml(resStream);
					// Adds a placeholder entry alongside the real countries. AcceptChanges marks
					// all rows as unchanged.
					countryList.Country.AddCountryRow("N/A", "-- Select --");
					countryList.AcceptChanges();
				}
				catch(Exception ex)
				{
					// On failure, the error is shown and whatever was loaded is returned, possibly
					// an empty list.
					MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return countryList;
			}
		}

		#endregion

		#region Public Interface
		
		/// <summary>
		/// Read by ShowNextTab at the end of Load. After that it reflects the current step.
		/// </summary>
		public LicenseRequestState BeginAt
		{
			get { return _requestState; }
			set { _requestState = value; }
		}

		/// <summary>
		/// Also set by the constructor argument; it is sent with demo requests.
		/// </summary>
		public string SoftwareProductId
		{
			get { return _productId; }
			set { _productId = value; }
		}

		/// <summary>
		/// Used in the window title as the name followed by " Licensing".
		/// </summary>
		public string SoftwareProductName
		{
			get { return _productName; }
			set { _productName = value; }
		}

		/// <summary>
		/// An empty value keeps the proxy's default address.
		/// </summary>
		public string LicenseServiceUrl
		{
			get { return _licenseServiceUrl; }
			set { _licenseServiceUrl = value; }
		}

		/// <summary>
		/// When non-empty, Load shows it on the import page, with the machine id appended as a
		/// query parameter when one is used.
		/// </summary>
		public string ManualDownloadUrl
		{
			get { return _manualDownloadUrl; }
			set { _manualDownloadUrl = value; }
		}

		/// <summary>
		/// An empty value hides the purchase link during Load.
		/// </summary>
		public string PurchaseUrl
		{
			get { return _purchaseUrl; }
			set { _purchaseUrl = value; }
		}

		/// <summary>
		/// Only values above zero cause MachineId.Generate to be called.
		/// </summary>
		public MachineId.Identities UseMachineId 
		{	
			get { return _useMachineId; }
			set { _useMachineId = value; }
		}

		public string LicenseFile
		{
			get 
			{
				// Only a leading placeholder is expanded, and the result is stored back into the
				// field, so later reads return the resolved path. Example:
				// "|ExecutablePath|\License.xml" becomes the executable's folder plus
				// "\License.xml". A path without a known leading token is returned unchanged.
				if (_licenseFile.StartsWith("|ExecutablePath|")) _licenseFile = _licenseFile.Replace("|ExecutablePath|", Path.GetDirectoryName(Application.ExecutablePath));
				else if (_licenseFile.StartsWith("|ApplicationData|")) _licenseFile = _licenseFile.Replace("|ApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
				else if (_licenseFile.StartsWith("|CommonApplicationData|")) _licenseFile = _licenseFile.Replace("|CommonApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
				else if (_licenseFile.StartsWith("|CommonProgramFiles|")) _licenseFile = _licenseFile.Replace("|CommonProgramFiles|", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
				else if (_licenseFile.StartsWith("|LocalApplicationData|")) _licenseFile = _licenseFile.Replace("|LocalApplicationData|", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
				else if (_licenseFile.StartsWith("|MyDocuments|")) _licenseFile = _licenseFile.Replace("|MyDocuments|", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
				else if (_licenseFile.StartsWith("|ProgramFiles|")) _licenseFile = _licenseFile.Replace("|ProgramFiles|", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
				else if (_licenseFile.StartsWith("|System|")) _licenseFile = _licenseFile.Replace("|System|", Environment.GetFolderPath(Environment.SpecialFolder.System));
				return _licenseFile;
			}
			// Setting a new value replaces any expanded path; the next read expands it again.
			set { _licenseFile = value; }
		}

		public bool ShowLicenseSaveAsDialog
		{
			get { return _showLicenseSaveAsDialog; }
			set { _showLicenseSaveAsDialog = value; }
		}

        /// <summary>
        /// This flag and the next two are read only in Load, so changing them after the form is
        /// shown has no effect.
        /// </summary>
        public bool LicensingModeInetDemoDisabled
		{
			get { return _licensingModeInetDemoDisabled ; }
			set { _licensingModeInetDemoDisabled = value; }
		}

		public bool LicensingModeInetFullDisabled
		{
			get { return _licensingModeInetFullDisabled; }
			set { _licensingModeInetFullDisabled = value; }
		}

		public bool LicensingModeLocalDisabled
		{
			get { return _licensingModeLocalDisabled; }
			set { _licensingModeLocalDisabled = value; }
		}

		#endregion

		/// <summary>
		/// Prepares the first page and the input pages, then shows the tab for the starting state.
		/// </summary>
		private void LicenseRequestForm_Load(object sender, EventArgs e)
		{
			this.Text = SoftwareProductName + " Licensing";

			if (string.IsNullOrEmpty(PurchaseUrl)) this._llblPurchase.Visible = false;

			CountryCodeList countries = LoadCountryCodeList();
			// Not disposed: a disposed DataView empties the ComboBox bound to it.
			DataView dv = new DataView(countries.Country);
			// Sorted by display name, so the placeholder's position depends on its name.
			dv.Sort = "CountryName ASC";

			this._ddlCountry.DataSource = dv;
			this._ddlCountry.DisplayMember = "CountryName";
			this._ddlCountry.ValueMember = "CountryCoded";

			// Example: ManualDownloadUrl "X?a=1" with machine id M gives link text "X?a=1&&mid=M"
			// and box text "X?a=1&mid=M". Without a machine id both show "X?a=1".
			if (!string.IsNullOrEmpty(ManualDownloadUrl))
			{
				string param = string.Empty;
				if (UseMachineId > 0)
				{
					param = "&mid=" + MachineId.Generate(UseMachineId).ToString();
				}
				// A Label treats a single "&" as a mnemonic prefix, so each one is doubled for
				// display. The text box below keeps the raw URL that is actually opened or copied.
				_llLicenseDownload.Text = ManualDownloadUrl + param.Replace("&", "&&");
				// The link area is reset to the whole new text; otherwise only the range set in
				// the designer would be clickable.
				_llLicenseDownload.LinkArea = new LinkArea(0, _llLicenseDownload.Text.Length);
				_txtLicenseDownloadUrl.Text = ManualDownloadUrl + param;
			}

			// Removing the controls from the panel also keeps them out of the loop below that
			// checks the first remaining radio button.
			if (this.LicensingModeInetDemoDisabled) {
				this._rdbDemo.Visible = this._lblWelcomeDemoInfo.Visible = false;
				this.flowLayoutPanel1.Controls.Remove(_rdbDemo);
				this.flowLayoutPanel1.Controls.Remove(_lblWelcomeDemoInfo);
			}

			if (this.LicensingModeInetFullDisabled) {
				this._rdbFull.Visible = this._lblWelcomeFullInfo.Visible = false;
				this.flowLayoutPanel1.Controls.Remove(_rdbFull);
				this.flowLayoutPanel1.Controls.Remove(_lblWelcomeFullInfo);
			}

			if (this.LicensingModeLocalDisabled)
			{
				this._rbLocalFull.Visible = this._lblWelcomeLocalInfo.Visible = false;
				this.flowLayoutPanel1.Controls.Remove(_rbLocalFull);
				this.flowLayoutPanel1.Controls.Remove(_lblWelcomeLocalInfo);
			}
		 
			// Checks the first radio button left in the panel. The designer checks _rdbDemo, which
			// may have been removed above; without this, no remaining option would be selected.
			foreach(Control item in this.flowLayoutPanel1.Controls) {
				// When all three routes are disabled, no radio button remains and nothing is
				// checked.
				if (item is RadioButton) {
					((RadioButton)item).Checked = true;
					break;
				}
			}

			// Validating fires when focus leaves a field. Next is enabled only when first name,
			// last name and email are filled and the email matches the pattern.
			_txtFirstname.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtLastname.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtEmail.Validating += new CancelEventHandler(this.DemoText_Validating);
			// Company, address, zip, city and phone are not required, but leaving any of them also
			// reruns the check.
			_txtCompany.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtAddress.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtZip.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtCity.Validating += new CancelEventHandler(this.DemoText_Validating);
			_txtPhone.Validating += new CancelEventHandler(this.DemoText_Validating);
			
			// The code and path pages instead enable Next on any non-empty text, checked on every
			// change.
			_txtLicenseCode.TextChanged += new EventHandler(_LicenseCode_TextChange);
			_txtLocalLicensePath.TextChanged += new EventHandler(_LocalLicensePath_TextChanged);

			// The handlers are wired before ShowNextTab, which may put focus in one of these
			// fields.
			ShowNextTab();

		}

		private void _btnBack_Click(object sender, EventArgs e)
		{
			switch(_requestState)
			{
				case LicenseRequestState.Choose:
					break;
				// Back always returns to Choose from an input page. Finish has no Back, since a
				// licence has already been obtained.
				case LicenseRequestState.RequestDemo:
					_requestState = LicenseRequestState.Choose;
					ShowNextTab();
					break;
				case LicenseRequestState.RequestFull:
					_requestState = LicenseRequestState.Choose;
					ShowNextTab();
					break;
				case LicenseRequestState.ImportLocal:
					_requestState = LicenseRequestState.Choose;
					ShowNextTab();
					break;
				case LicenseRequestState.Finish:
					break;
			}
		}

		private void _btnCancel_Click(object sender, EventArgs e)
		{
			switch (_requestState)
			{
				// Cancel closes the form only on the first and last pages. On input pages, the
				// button is disabled and these branches do nothing.
				case LicenseRequestState.Choose:
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					break;
				case LicenseRequestState.RequestDemo:
					break;
				case LicenseRequestState.RequestFull:
					break;
				case LicenseRequestState.ImportLocal:
					break;
				case LicenseRequestState.Finish:
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					break;
			}
		}

		/// <summary>
		/// Each step does its own work here: choose a route, send a request, import a file, or
		/// save.
		/// </summary>
		private void _btnNext_Click(object sender, EventArgs e)
		{
			switch (_requestState)
			{
				case LicenseRequestState.Choose:
					// Visible is tested as well as Checked because a hidden option can still be
					// Checked. If no visible option is checked, the state stays Choose and the
					// same tab is shown again.
					if (this._rdbDemo.Checked && this._rdbDemo.Visible) {
						_requestState = LicenseRequestState.RequestDemo;
					}
					else if (this._rdbFull.Checked && this._rdbFull.Visible) {
						_requestState = LicenseRequestState.RequestFull;
					}
					else if (this._rbLocalFull.Checked && this._rbLocalFull.Visible) {
						_requestState = LicenseRequestState.ImportLocal;
					}
					ShowNextTab();
					break;
				case LicenseRequestState.RequestDemo:
               // The request steps do not change state here; the completion handler moves to
               // Finish on success.
               RequestDemoLicense();
					break;
				case LicenseRequestState.RequestFull:
					RequestFullLicense();
					break;
				case LicenseRequestState.ImportLocal:
					ImportLocalLicense();
					break;
				case LicenseRequestState.Finish:
					try
					{
						// The Save As path writes wherever the user picks and makes no backup.
						// Cancelling the dialog leaves the wizard open on the Finish tab.
						if (_showLicenseSaveAsDialog)
						{
							// FileName starts as License.xml and afterwards keeps the last path
							// chosen.
							if (_saveLicenseDialog.ShowDialog(this) == DialogResult.OK)
							{
								_licenseXmlDoc.Save(_saveLicenseDialog.FileName);
								this.DialogResult = DialogResult.OK;
								this.Close();
							}
						}
						else
						{
							// Reading LicenseFile expands any placeholder token and stores the
							// result.
							string licFile = this.LicenseFile;
							if (System.IO.File.Exists(licFile))
							{
								// Backup name example: "C:\App\License.xml" becomes
								// "C:\App\License-yyyyMMddhhmmss.xml" with the current time filled
								// in. File.Copy does not overwrite, so a second save within the
								// same second throws. The error is shown and the new licence is
								// not written.
								string backupFile = System.IO.Path.GetDirectoryName(licFile) + System.IO.Path.DirectorySeparatorChar +
									System.IO.Path.GetFileNameWithoutExtension(licFile) + "-" + 
									DateTime.Now.ToString("yyyyMMddhhmmss") + System.IO.Path.GetExtension(licFile);
								System.IO.File.Copy(licFile, backupFile);
							}
							// The old file is copied before this overwrite, so the previous
							// licence survives if saving the new one succeeds.
							_licenseXmlDoc.Save(licFile);
							this.DialogResult = DialogResult.OK;
							this.Close();
						}
					}
					catch(Exception ex)
					{
						// After a copy or save error, DialogResult stays unset and the form stays
						// open on Finish.
						MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					break;
			}

		}
		
		/// <summary>
		/// e.Cancel is never set, so focus can always leave the field; only the Next button's state
		/// changes.
		/// </summary>
		private void DemoText_Validating(object sender, CancelEventArgs e)
		{
			if (_txtFirstname.TextLength > 0 &&
				_txtLastname.TextLength > 0 &&
				_txtEmail.TextLength > 0)
			{
				Regex emailChk = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
				if (emailChk.IsMatch(_txtEmail.Text))
				{
					_btnNext.Enabled = true;
				}
				else
				{
					_btnNext.Enabled = false;
				}
			}
			else
			{
				_btnNext.Enabled = false;
			}
		}

		/// <summary>
		/// Any non-empty text counts as input, including whitespace only.
		/// </summary>
		private void _LicenseCode_TextChange(object sender, EventArgs e)
		{
			if (_txtLicenseCode.Text.Length > 0)
			{
				_btnNext.Enabled = true;
			}
			else
			{
				_btnNext.Enabled = false;
			}
		}

		/// <summary>
		/// The file is not checked here; ImportLocalLicense reports a path that cannot be loaded.
		/// </summary>
		private void _LocalLicensePath_TextChanged(object sender, EventArgs e)
		{
			if (_txtLocalLicensePath.Text.Length > 0)
			{
				_btnNext.Enabled = true;
			}
			else
			{
				_btnNext.Enabled = false;
			}
		}

		/// <summary>
		/// Process.Start with a URL opens it through the shell.
		/// </summary>
		private void _llblPurchase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if(!string.IsNullOrEmpty(this.PurchaseUrl)) Process.Start(this.PurchaseUrl);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Cancelling the dialog leaves the path unchanged. Setting Text raises TextChanged, which
		/// enables Next.
		/// </summary>
		private void _btnLookupLocalLicensePath_Click(object sender, EventArgs e)
		{
			if (this._openLicenseDialog.ShowDialog(this) == DialogResult.OK)
			{
				this._txtLocalLicensePath.Text = this._openLicenseDialog.FileName;
			}
		}

		private void _llLicenseDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(_txtLicenseDownloadUrl.Text)) Process.Start(_txtLicenseDownloadUrl.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void _ctxLicenseDownloadCopyItem_Click(object sender, EventArgs e)
		{
			this._txtLicenseDownloadUrl.SelectAll();
			Clipboard.SetText(this._txtLicenseDownloadUrl.Text);
		}

		private void _txtLicenseDownloadUrl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// The first left click after the field gains focus selects the whole URL; later
				// clicks place the caret normally.
				if (_txtLicenseDownloadUrlFirstMouseDown)
				{
					_txtLicenseDownloadUrl.SelectAll();
					_txtLicenseDownloadUrlFirstMouseDown = false;
				}
			}
		}

		/// <summary>
		/// True while the next left click should select the whole URL. Enter clears it and Leave
		/// sets it again.
		/// </summary>
		bool _txtLicenseDownloadUrlFirstMouseDown = true;
		/// <summary>
		/// Opens the same raw URL as the download link.
		/// </summary>
		private void _ctxLicenseDownloadOpenUrlItem_Click(object sender, EventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(_txtLicenseDownloadUrl.Text)) Process.Start(_txtLicenseDownloadUrl.Text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Modifiers must equal Control exactly, so Ctrl+Shift+C is suppressed. The arrow keys pass
		/// with any modifier, so Shift+arrow can still extend the selection.
		/// </summary>
		private void _txtLicenseDownloadUrl_KeyDown(object sender, KeyEventArgs e)
		{
			// Keeps the URL box effectively read-only while still allowing Ctrl+C, Ctrl+A and the
			// left and right arrows for selecting and copying.
			e.SuppressKeyPress =
				!((e.KeyCode == Keys.C && e.Modifiers == Keys.Control) ||
				(e.KeyCode == Keys.A && e.Modifiers == Keys.Control) ||
				(e.KeyCode == Keys.Left) ||
				(e.KeyCode == Keys.Right));
		}

		private void _txtLicenseDownloadUrl_Enter(object sender, EventArgs e)
		{
			_txtLicenseDownloadUrl.SelectAll();
			// Entering already selects all, so the next click must not select again. Leave resets
			// the flag for the next visit.
			_txtLicenseDownloadUrlFirstMouseDown = false;
		}

		private void _txtLicenseDownloadUrl_Leave(object sender, EventArgs e)
		{
			_txtLicenseDownloadUrlFirstMouseDown = true;
		}

		private void _ctxLicenseDownload_Opening(object sender, CancelEventArgs e)
		{
			// Opening the menu selects the URL so that what is shown highlighted is what Copy puts
			// on the clipboard.
			_txtLicenseDownloadUrl.Focus();
			_txtLicenseDownloadUrl.SelectAll();
		}

		/// <summary>
		/// Explicit values start at 1, so default(LicenseRequestState), which is 0, matches no
		/// state and ShowNextTab would show no page.
		/// </summary>
		public enum LicenseRequestState
		{
			Choose = 1, 
			RequestDemo = 2,
			RequestFull = 3, 
			Finish = 4,
			ImportLocal = 5
		}

	}
}
