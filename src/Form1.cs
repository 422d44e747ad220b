/*
 * Runs a step-by-step WinForms installer that unpacks .rpk zip packages into a chosen install
 * folder and can later remove them. Eight panels of the same size sit at one spot, and the click
 * handlers switch which one is visible and enabled. Two directory text boxes mirror each other so
 * the install and uninstall flows share one path. Installing reads each package twice with
 * SharpZipLib. The first pass merges route and scenario records into the install folder's
 * Routes.xml and Scenarios.xml and collects their IDs; the second extracts every other entry. Both
 * passes feed a per-package .inf record under PackageUninstallInfo, and uninstalling reads that
 * record back to strip the IDs, delete the listed files and prune empty folders, while Main can
 * also install silently through static copies of the install routines.
 */
#region Using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

#endregion

namespace RailSim_Package_Manager
{
	/// <summary>
	/// A single form holds every page of both the install and the uninstall flow, plus the static
	/// routines used by silent mode. The only navigation is showing one panel and hiding another.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{	
		/// <summary>
		/// This suffix is appended directly to an install path to name the folder that holds one
		/// .inf record per installed package. For example, D:\Games\Sim becomes
		/// D:\Games\Sim\PackageUninstallInfo. findRailSim and getRailSim strip a trailing backslash
		/// from the registry value, so the join produces a single separator.
		/// </summary>
		private const string PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION = "\\PackageUninstallInfo";
		/// <summary>
		/// This is the extension of the per-package record. installPackage builds the record name
		/// by replacing the last four characters of the package name, so MyLine.rpk yields
		/// MyLine.inf. findPackages lists only files whose last four characters equal this string.
		/// </summary>
		private const string UNINSTALL_FILE_EXTENSION = ".inf";
		/// <summary>
		/// findRailSimFile checks this flag on entry and again after its recursion. While it is
		/// false, every call returns an empty array and drops any matches gathered so far.
		/// </summary>
		private bool allowAutoSearch = true;
		private System.Windows.Forms.Panel IntroductionPanel;
		private System.Windows.Forms.PictureBox railSimPictureBox;
		private System.Windows.Forms.Label idIntro;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1Intro;
		private System.Windows.Forms.Label label2Intro;
		private System.Windows.Forms.RadioButton rbInstall;
		private System.Windows.Forms.RadioButton rbUninstall;
		private System.Windows.Forms.Button nextCancel;
		private System.Windows.Forms.Button nextIntro;
		private System.Windows.Forms.Button nextIChoosePackage;
		private System.Windows.Forms.Button cancelIChoosePackage;
		private System.Windows.Forms.Button previousIChoosePackage;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button icfPackageSelect;
		private System.Windows.Forms.OpenFileDialog icfOpenFileBrowser;
		private System.Windows.Forms.TextBox sourceLabelChooseFile;
		private System.Windows.Forms.Label notRPKWarning;
		private System.Windows.Forms.Panel InstallChoosePackagePanel;
		private System.Windows.Forms.Panel InstallChooseDirectoryPanel;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.FolderBrowserDialog iRailSimDirectoryBrowser;
		private System.Windows.Forms.Button icfRailSimDirectorySelect;
		private System.Windows.Forms.TextBox installDirectoryLabelInstall;
		private System.Windows.Forms.Button nextIChooseDirectory;
		private System.Windows.Forms.Button previousIChooseDirectory;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ProgressBar installationProgressBar;
		private System.Windows.Forms.Button install;
		private System.Windows.Forms.Button previousiInstallation;
		private System.Windows.Forms.Button cancelInstallation;
		private System.Windows.Forms.Button nextiInstallation;
		private System.Windows.Forms.Label CurrentInstallingFile;
		private System.Windows.Forms.Label informationLabeliChooseDirectory;
		private System.Windows.Forms.Label informationLabeliChooseDirectory2;
		private System.Windows.Forms.Label automaticSearchLabeliChooseDirectory;
		private System.Windows.Forms.Button icfAutomaticSearch;
		private System.Windows.Forms.Button cancelIChooseDirectory;
		private System.Windows.Forms.Label searchingLabeliChooseDirectory;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel SuccesfullInstallPanel;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Panel InstallationPanel;
		private System.Windows.Forms.Label searchingLabeluChooseDirectory;
		private System.Windows.Forms.Label automaticSearchLabeluChooseDirectory;
		private System.Windows.Forms.Button ucfAutomaticSearch;
		private System.Windows.Forms.Label informationLabeluChooseDirectory2;
		private System.Windows.Forms.Label informationLabeluChooseDirectory;
		private System.Windows.Forms.Button ucfRailSimDirectorySelect;
		private System.Windows.Forms.Button previousUChooseDirectory;
		private System.Windows.Forms.Button nextUChooseDirectory;
		private System.Windows.Forms.Button cancelUChooseDirectory;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Panel UninstallChooseDirectoryPanel;
		private System.Windows.Forms.Panel UninstallBrowsePackagesPanel;
		private System.Windows.Forms.Button previousUBrowsePackages;
		private System.Windows.Forms.Button nextUBrowsePackages;
		private System.Windows.Forms.Button cancelUBrowsePackages;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckedListBox uninstallPackagesListBox;
		private System.Windows.Forms.Panel UninstallationPanel;
		private System.Windows.Forms.Button previousuUninstallation;
		private System.Windows.Forms.Button nextuUninstallation;
		private System.Windows.Forms.Button canceluUninstallation;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button uninstall;
		private System.Windows.Forms.ListBox UninstallationList;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox uninstallDirectoryLabelInstall;
		private System.Windows.Forms.ProgressBar uninstallProgressBar;
		private System.Windows.Forms.Label noPackagesInstalledWarning;
		private System.Windows.Forms.Label finishedInfo2;
		private System.Windows.Forms.Label finishedInfo1;
		private System.Windows.Forms.Label confirmInstallationFile;
		private System.Windows.Forms.Label confirmInstallationDirectory;
		private System.Windows.Forms.Label uninstallInfoLabel;
		private System.Windows.Forms.Label CurrentUninstallingFile;
		private System.Windows.Forms.ProgressBar installDirectorySearchBar;
		private System.Windows.Forms.ProgressBar uninstallDirectorySearchBar;
		/// <summary>
		/// Set when the constructor receives package paths, meaning anything other than the lone
		/// -Uninstall switch. Form1_Load then skips the wizard and installs at once.
		/// </summary>
		private bool hasArguments = false;
		/// <summary>
		/// Copied from the constructor argument only in package mode. It hides the Install, Next
		/// and Cancel buttons of the installation page, and Form1_Load requests exit after
		/// installing.
		/// </summary>
		private bool noButtons = false;
		/// <summary>
		/// Set when the only argument is -Uninstall, so that Form1_Load opens directly on the
		/// installed-package list.
		/// </summary>
		private bool uninstallMode = false;
		/// <summary>
		/// Holds the package paths to install, in command-line order. It stays empty unless
		/// hasArguments is set.
		/// </summary>
		private string[] inputArgs = new string[0];
		/// <summary>
		/// The folder of the running executable, filled by removeEXE in the constructor. The XML
		/// routines look for serz.exe here before falling back to the folder in the install path
		/// box.
		/// </summary>
		private string currentDirectory = "";
		/// <summary>
		/// The designer's component container. Dispose releases it only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sorts the command line into a mode before the controls are built; the flags it sets are
		/// read later by Form1_Load.
		/// </summary>
		public Form1(string[] args, bool noButtons)
		{
			// removeEXE drops the last path segment, so C:\Tools\pm.exe gives C:\Tools.
			currentDirectory = removeEXE(Application.ExecutablePath);
			if (args.Length > 0)
			{
				// A lone -Uninstall selects uninstall mode. Any other non-empty array is what Main
				// passes when it found package files, so it is treated as a list of packages.
				if (args.Length == 1 && args[0] == "-Uninstall")
				{
					uninstallMode = true;
				}
				else
				{
					this.noButtons = noButtons;
					hasArguments = true;
					inputArgs = args;
				}
			}
			// The controls must exist before Form1_Load runs, and that handler is what acts on the
			// mode flags set above.
			InitializeComponent();
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose (disposing true) releases the designer container.
			// base.Dispose then releases the form itself and its child controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		/// <summary>
		/// This is the designer layout. All eight panels are 504 by 240 and sit at (0,120) below
		/// the 120-pixel logo. Only the introduction panel starts visible and enabled, and every
		/// other panel starts hidden and disabled until a handler shows it. Each panel carries a
		/// hidden label naming its page. The Next buttons on the package and directory pages start
		/// disabled until validation enables them, and Form1_Load replaces the tab indexes set
		/// here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.IntroductionPanel = new System.Windows.Forms.Panel();
			this.nextIntro = new System.Windows.Forms.Button();
			this.nextCancel = new System.Windows.Forms.Button();
			this.rbUninstall = new System.Windows.Forms.RadioButton();
			this.rbInstall = new System.Windows.Forms.RadioButton();
			this.label2Intro = new System.Windows.Forms.Label();
			this.label1Intro = new System.Windows.Forms.Label();
			this.idIntro = new System.Windows.Forms.Label();
			this.InstallChoosePackagePanel = new System.Windows.Forms.Panel();
			this.notRPKWarning = new System.Windows.Forms.Label();
			this.sourceLabelChooseFile = new System.Windows.Forms.TextBox();
			this.icfPackageSelect = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.previousIChoosePackage = new System.Windows.Forms.Button();
			this.nextIChoosePackage = new System.Windows.Forms.Button();
			this.cancelIChoosePackage = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.icfOpenFileBrowser = new System.Windows.Forms.OpenFileDialog();
			this.InstallChooseDirectoryPanel = new System.Windows.Forms.Panel();
			this.installDirectorySearchBar = new System.Windows.Forms.ProgressBar();
			this.searchingLabeliChooseDirectory = new System.Windows.Forms.Label();
			this.automaticSearchLabeliChooseDirectory = new System.Windows.Forms.Label();
			this.icfAutomaticSearch = new System.Windows.Forms.Button();
			this.informationLabeliChooseDirectory2 = new System.Windows.Forms.Label();
			this.informationLabeliChooseDirectory = new System.Windows.Forms.Label();
			this.installDirectoryLabelInstall = new System.Windows.Forms.TextBox();
			this.icfRailSimDirectorySelect = new System.Windows.Forms.Button();
			this.previousIChooseDirectory = new System.Windows.Forms.Button();
			this.nextIChooseDirectory = new System.Windows.Forms.Button();
			this.cancelIChooseDirectory = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.iRailSimDirectoryBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.InstallationPanel = new System.Windows.Forms.Panel();
			this.confirmInstallationDirectory = new System.Windows.Forms.Label();
			this.confirmInstallationFile = new System.Windows.Forms.Label();
			this.CurrentInstallingFile = new System.Windows.Forms.Label();
			this.nextiInstallation = new System.Windows.Forms.Button();
			this.installationProgressBar = new System.Windows.Forms.ProgressBar();
			this.label9 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.previousiInstallation = new System.Windows.Forms.Button();
			this.install = new System.Windows.Forms.Button();
			this.cancelInstallation = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.SuccesfullInstallPanel = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.finishedInfo2 = new System.Windows.Forms.Label();
			this.finishedInfo1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.UninstallChooseDirectoryPanel = new System.Windows.Forms.Panel();
			this.uninstallDirectorySearchBar = new System.Windows.Forms.ProgressBar();
			this.searchingLabeluChooseDirectory = new System.Windows.Forms.Label();
			this.automaticSearchLabeluChooseDirectory = new System.Windows.Forms.Label();
			this.ucfAutomaticSearch = new System.Windows.Forms.Button();
			this.informationLabeluChooseDirectory2 = new System.Windows.Forms.Label();
			this.informationLabeluChooseDirectory = new System.Windows.Forms.Label();
			this.uninstallDirectoryLabelInstall = new System.Windows.Forms.TextBox();
			this.ucfRailSimDirectorySelect = new System.Windows.Forms.Button();
			this.previousUChooseDirectory = new System.Windows.Forms.Button();
			this.nextUChooseDirectory = new System.Windows.Forms.Button();
			this.cancelUChooseDirectory = new System.Windows.Forms.Button();
			this.label16 = new System.Windows.Forms.Label();
			this.UninstallBrowsePackagesPanel = new System.Windows.Forms.Panel();
			this.noPackagesInstalledWarning = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.uninstallPackagesListBox = new System.Windows.Forms.CheckedListBox();
			this.previousUBrowsePackages = new System.Windows.Forms.Button();
			this.nextUBrowsePackages = new System.Windows.Forms.Button();
			this.cancelUBrowsePackages = new System.Windows.Forms.Button();
			this.label12 = new System.Windows.Forms.Label();
			this.UninstallationPanel = new System.Windows.Forms.Panel();
			this.CurrentUninstallingFile = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.uninstallProgressBar = new System.Windows.Forms.ProgressBar();
			this.uninstallInfoLabel = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.UninstallationList = new System.Windows.Forms.ListBox();
			this.uninstall = new System.Windows.Forms.Button();
			this.previousuUninstallation = new System.Windows.Forms.Button();
			this.nextuUninstallation = new System.Windows.Forms.Button();
			this.canceluUninstallation = new System.Windows.Forms.Button();
			this.railSimPictureBox = new System.Windows.Forms.PictureBox();
			this.IntroductionPanel.SuspendLayout();
			this.InstallChoosePackagePanel.SuspendLayout();
			this.InstallChooseDirectoryPanel.SuspendLayout();
			this.InstallationPanel.SuspendLayout();
			this.SuccesfullInstallPanel.SuspendLayout();
			this.UninstallChooseDirectoryPanel.SuspendLayout();
			this.UninstallBrowsePackagesPanel.SuspendLayout();
			this.UninstallationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.railSimPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// IntroductionPanel
			// 
			this.IntroductionPanel.Controls.Add(this.nextIntro);
			this.IntroductionPanel.Controls.Add(this.nextCancel);
			this.IntroductionPanel.Controls.Add(this.rbUninstall);
			this.IntroductionPanel.Controls.Add(this.rbInstall);
			this.IntroductionPanel.Controls.Add(this.label2Intro);
			this.IntroductionPanel.Controls.Add(this.label1Intro);
			this.IntroductionPanel.Controls.Add(this.idIntro);
			this.IntroductionPanel.Location = new System.Drawing.Point(0, 120);
			this.IntroductionPanel.Name = "IntroductionPanel";
			this.IntroductionPanel.Size = new System.Drawing.Size(504, 240);
			this.IntroductionPanel.TabIndex = 0;
			// 
			// nextIntro
			// 
			this.nextIntro.Location = new System.Drawing.Point(344, 208);
			this.nextIntro.Name = "nextIntro";
			this.nextIntro.Size = new System.Drawing.Size(75, 23);
			this.nextIntro.TabIndex = 15;
			this.nextIntro.Text = "Next >";
			this.nextIntro.Click += new System.EventHandler(this.NextIntroClick);
			// 
			// nextCancel
			// 
			this.nextCancel.Location = new System.Drawing.Point(424, 208);
			this.nextCancel.Name = "nextCancel";
			this.nextCancel.Size = new System.Drawing.Size(75, 23);
			this.nextCancel.TabIndex = 14;
			this.nextCancel.Text = "Cancel";
			this.nextCancel.Click += new System.EventHandler(this.CancelClick);
			// 
			// rbUninstall
			// 
			this.rbUninstall.Location = new System.Drawing.Point(128, 160);
			this.rbUninstall.Name = "rbUninstall";
			this.rbUninstall.Size = new System.Drawing.Size(160, 24);
			this.rbUninstall.TabIndex = 4;
			this.rbUninstall.Text = "Uninstall Existing Package";
			this.rbUninstall.Click += new System.EventHandler(this.radioClick);
			// 
			// rbInstall
			// 
			this.rbInstall.Checked = true;
			this.rbInstall.Location = new System.Drawing.Point(128, 120);
			this.rbInstall.Name = "rbInstall";
			this.rbInstall.Size = new System.Drawing.Size(160, 24);
			this.rbInstall.TabIndex = 3;
			this.rbInstall.TabStop = true;
			this.rbInstall.Text = "Install New Package";
			this.rbInstall.Click += new System.EventHandler(this.radioClick);
			// 
			// label2Intro
			// 
			this.label2Intro.Location = new System.Drawing.Point(72, 72);
			this.label2Intro.Name = "label2Intro";
			this.label2Intro.Size = new System.Drawing.Size(368, 23);
			this.label2Intro.TabIndex = 2;
			this.label2Intro.Text = "What would you like to do today?";
			this.label2Intro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1Intro
			// 
			this.label1Intro.Location = new System.Drawing.Point(144, 32);
			this.label1Intro.Name = "label1Intro";
			this.label1Intro.Size = new System.Drawing.Size(216, 24);
			this.label1Intro.TabIndex = 1;
			this.label1Intro.Text = "Welcome to RailSim Package Manager!";
			this.label1Intro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// idIntro
			// 
			this.idIntro.Location = new System.Drawing.Point(440, 16);
			this.idIntro.Name = "idIntro";
			this.idIntro.Size = new System.Drawing.Size(100, 23);
			this.idIntro.TabIndex = 0;
			this.idIntro.Text = "IntroPanel";
			this.idIntro.Visible = false;
			// 
			// InstallChoosePackagePanel
			// 
			this.InstallChoosePackagePanel.Controls.Add(this.notRPKWarning);
			this.InstallChoosePackagePanel.Controls.Add(this.sourceLabelChooseFile);
			this.InstallChoosePackagePanel.Controls.Add(this.icfPackageSelect);
			this.InstallChoosePackagePanel.Controls.Add(this.label3);
			this.InstallChoosePackagePanel.Controls.Add(this.previousIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.nextIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.cancelIChoosePackage);
			this.InstallChoosePackagePanel.Controls.Add(this.label2);
			this.InstallChoosePackagePanel.Enabled = false;
			this.InstallChoosePackagePanel.Location = new System.Drawing.Point(0, 120);
			this.InstallChoosePackagePanel.Name = "InstallChoosePackagePanel";
			this.InstallChoosePackagePanel.Size = new System.Drawing.Size(504, 240);
			this.InstallChoosePackagePanel.TabIndex = 8;
			this.InstallChoosePackagePanel.Visible = false;
			// 
			// notRPKWarning
			// 
			this.notRPKWarning.Location = new System.Drawing.Point(8, 152);
			this.notRPKWarning.Name = "notRPKWarning";
			this.notRPKWarning.Size = new System.Drawing.Size(488, 23);
			this.notRPKWarning.TabIndex = 23;
			this.notRPKWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// sourceLabelChooseFile
			// 
			this.sourceLabelChooseFile.Location = new System.Drawing.Point(48, 105);
			this.sourceLabelChooseFile.Name = "sourceLabelChooseFile";
			this.sourceLabelChooseFile.Size = new System.Drawing.Size(336, 20);
			this.sourceLabelChooseFile.TabIndex = 22;
			this.sourceLabelChooseFile.Text = "";
			this.sourceLabelChooseFile.WordWrap = false;
			this.sourceLabelChooseFile.TextChanged += new System.EventHandler(this.installPackageTextChanged);
			// 
			// icfPackageSelect
			// 
			this.icfPackageSelect.Location = new System.Drawing.Point(384, 104);
			this.icfPackageSelect.Name = "icfPackageSelect";
			this.icfPackageSelect.Size = new System.Drawing.Size(75, 23);
			this.icfPackageSelect.TabIndex = 21;
			this.icfPackageSelect.Text = "Browse";
			this.icfPackageSelect.Click += new System.EventHandler(this.icfPackageSelectClick);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(128, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(248, 24);
			this.label3.TabIndex = 19;
			this.label3.Text = "Please Select a RailSim Package to Install";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// previousIChoosePackage
			// 
			this.previousIChoosePackage.Location = new System.Drawing.Point(264, 208);
			this.previousIChoosePackage.Name = "previousIChoosePackage";
			this.previousIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.previousIChoosePackage.TabIndex = 18;
			this.previousIChoosePackage.Text = "< Previous";
			this.previousIChoosePackage.Click += new System.EventHandler(this.previousIChoosePackageClick);
			// 
			// nextIChoosePackage
			// 
			this.nextIChoosePackage.Enabled = false;
			this.nextIChoosePackage.Location = new System.Drawing.Point(344, 208);
			this.nextIChoosePackage.Name = "nextIChoosePackage";
			this.nextIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.nextIChoosePackage.TabIndex = 17;
			this.nextIChoosePackage.Text = "Next >";
			this.nextIChoosePackage.Click += new System.EventHandler(this.NextIChoosePackageClick);
			// 
			// cancelIChoosePackage
			// 
			this.cancelIChoosePackage.Location = new System.Drawing.Point(424, 208);
			this.cancelIChoosePackage.Name = "cancelIChoosePackage";
			this.cancelIChoosePackage.Size = new System.Drawing.Size(75, 23);
			this.cancelIChoosePackage.TabIndex = 16;
			this.cancelIChoosePackage.Text = "Cancel";
			this.cancelIChoosePackage.Click += new System.EventHandler(this.CancelClick);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(400, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "iChoosePackage";
			this.label2.Visible = false;
			// 
			// InstallChooseDirectoryPanel
			// 
			this.InstallChooseDirectoryPanel.Controls.Add(this.installDirectorySearchBar);
			this.InstallChooseDirectoryPanel.Controls.Add(this.searchingLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.automaticSearchLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.icfAutomaticSearch);
			this.InstallChooseDirectoryPanel.Controls.Add(this.informationLabeliChooseDirectory2);
			this.InstallChooseDirectoryPanel.Controls.Add(this.informationLabeliChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.installDirectoryLabelInstall);
			this.InstallChooseDirectoryPanel.Controls.Add(this.icfRailSimDirectorySelect);
			this.InstallChooseDirectoryPanel.Controls.Add(this.previousIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.nextIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.cancelIChooseDirectory);
			this.InstallChooseDirectoryPanel.Controls.Add(this.label4);
			this.InstallChooseDirectoryPanel.Enabled = false;
			this.InstallChooseDirectoryPanel.Location = new System.Drawing.Point(0, 120);
			this.InstallChooseDirectoryPanel.Name = "InstallChooseDirectoryPanel";
			this.InstallChooseDirectoryPanel.Size = new System.Drawing.Size(504, 240);
			this.InstallChooseDirectoryPanel.TabIndex = 10;
			this.InstallChooseDirectoryPanel.Visible = false;
			// 
			// installDirectorySearchBar
			// 
			this.installDirectorySearchBar.Enabled = false;
			this.installDirectorySearchBar.Location = new System.Drawing.Point(48, 112);
			this.installDirectorySearchBar.Name = "installDirectorySearchBar";
			this.installDirectorySearchBar.Size = new System.Drawing.Size(336, 24);
			this.installDirectorySearchBar.TabIndex = 30;
			this.installDirectorySearchBar.Visible = false;
			// 
			// searchingLabeliChooseDirectory
			// 
			this.searchingLabeliChooseDirectory.Location = new System.Drawing.Point(136, 48);
			this.searchingLabeliChooseDirectory.Name = "searchingLabeliChooseDirectory";
			this.searchingLabeliChooseDirectory.Size = new System.Drawing.Size(240, 23);
			this.searchingLabeliChooseDirectory.TabIndex = 29;
			this.searchingLabeliChooseDirectory.Text = "Searching for RailSim Install location...";
			this.searchingLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.searchingLabeliChooseDirectory.Visible = false;
			// 
			// automaticSearchLabeliChooseDirectory
			// 
			this.automaticSearchLabeliChooseDirectory.Location = new System.Drawing.Point(8, 152);
			this.automaticSearchLabeliChooseDirectory.Name = "automaticSearchLabeliChooseDirectory";
			this.automaticSearchLabeliChooseDirectory.Size = new System.Drawing.Size(336, 24);
			this.automaticSearchLabeliChooseDirectory.TabIndex = 28;
			this.automaticSearchLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// icfAutomaticSearch
			// 
			this.icfAutomaticSearch.Location = new System.Drawing.Point(356, 152);
			this.icfAutomaticSearch.Name = "icfAutomaticSearch";
			this.icfAutomaticSearch.Size = new System.Drawing.Size(104, 23);
			this.icfAutomaticSearch.TabIndex = 27;
			this.icfAutomaticSearch.Text = "Automatic Search";
			this.icfAutomaticSearch.Click += new System.EventHandler(this.setupInstallChooseDirectoryClick);
			// 
			// informationLabeliChooseDirectory2
			// 
			this.informationLabeliChooseDirectory2.Location = new System.Drawing.Point(8, 72);
			this.informationLabeliChooseDirectory2.Name = "informationLabeliChooseDirectory2";
			this.informationLabeliChooseDirectory2.Size = new System.Drawing.Size(488, 24);
			this.informationLabeliChooseDirectory2.TabIndex = 26;
			this.informationLabeliChooseDirectory2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// informationLabeliChooseDirectory
			// 
			this.informationLabeliChooseDirectory.Location = new System.Drawing.Point(8, 32);
			this.informationLabeliChooseDirectory.Name = "informationLabeliChooseDirectory";
			this.informationLabeliChooseDirectory.Size = new System.Drawing.Size(488, 24);
			this.informationLabeliChooseDirectory.TabIndex = 25;
			this.informationLabeliChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// installDirectoryLabelInstall
			// 
			this.installDirectoryLabelInstall.Location = new System.Drawing.Point(48, 113);
			this.installDirectoryLabelInstall.Name = "installDirectoryLabelInstall";
			this.installDirectoryLabelInstall.Size = new System.Drawing.Size(336, 20);
			this.installDirectoryLabelInstall.TabIndex = 24;
			this.installDirectoryLabelInstall.Text = "";
			this.installDirectoryLabelInstall.WordWrap = false;
			this.installDirectoryLabelInstall.TextChanged += new System.EventHandler(this.chooseInstallDirectoryTextChanged);
			// 
			// icfRailSimDirectorySelect
			// 
			this.icfRailSimDirectorySelect.Location = new System.Drawing.Point(384, 112);
			this.icfRailSimDirectorySelect.Name = "icfRailSimDirectorySelect";
			this.icfRailSimDirectorySelect.Size = new System.Drawing.Size(75, 23);
			this.icfRailSimDirectorySelect.TabIndex = 23;
			this.icfRailSimDirectorySelect.Text = "Browse";
			this.icfRailSimDirectorySelect.Click += new System.EventHandler(this.icfRailSimDirectorySelectClick);
			// 
			// previousIChooseDirectory
			// 
			this.previousIChooseDirectory.Location = new System.Drawing.Point(264, 208);
			this.previousIChooseDirectory.Name = "previousIChooseDirectory";
			this.previousIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.previousIChooseDirectory.TabIndex = 18;
			this.previousIChooseDirectory.Text = "< Previous";
			this.previousIChooseDirectory.Click += new System.EventHandler(this.PreviousIChooseDirectoryClick);
			// 
			// nextIChooseDirectory
			// 
			this.nextIChooseDirectory.Enabled = false;
			this.nextIChooseDirectory.Location = new System.Drawing.Point(344, 208);
			this.nextIChooseDirectory.Name = "nextIChooseDirectory";
			this.nextIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.nextIChooseDirectory.TabIndex = 17;
			this.nextIChooseDirectory.Text = "Next >";
			this.nextIChooseDirectory.Click += new System.EventHandler(this.NextIChooseDirectoryClick);
			// 
			// cancelIChooseDirectory
			// 
			this.cancelIChooseDirectory.Location = new System.Drawing.Point(424, 208);
			this.cancelIChooseDirectory.Name = "cancelIChooseDirectory";
			this.cancelIChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.cancelIChooseDirectory.TabIndex = 16;
			this.cancelIChooseDirectory.Text = "Cancel";
			this.cancelIChooseDirectory.Click += new System.EventHandler(this.CancelClick);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(400, 16);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 23);
			this.label4.TabIndex = 0;
			this.label4.Text = "iChooseDirectory";
			this.label4.Visible = false;
			// 
			// iRailSimDirectoryBrowser
			// 
			this.iRailSimDirectoryBrowser.SelectedPath = "c";
			// 
			// InstallationPanel
			// 
			this.InstallationPanel.Controls.Add(this.confirmInstallationDirectory);
			this.InstallationPanel.Controls.Add(this.confirmInstallationFile);
			this.InstallationPanel.Controls.Add(this.CurrentInstallingFile);
			this.InstallationPanel.Controls.Add(this.nextiInstallation);
			this.InstallationPanel.Controls.Add(this.installationProgressBar);
			this.InstallationPanel.Controls.Add(this.label9);
			this.InstallationPanel.Controls.Add(this.label7);
			this.InstallationPanel.Controls.Add(this.previousiInstallation);
			this.InstallationPanel.Controls.Add(this.install);
			this.InstallationPanel.Controls.Add(this.cancelInstallation);
			this.InstallationPanel.Controls.Add(this.label6);
			this.InstallationPanel.Enabled = false;
			this.InstallationPanel.Location = new System.Drawing.Point(0, 120);
			this.InstallationPanel.Name = "InstallationPanel";
			this.InstallationPanel.Size = new System.Drawing.Size(504, 240);
			this.InstallationPanel.TabIndex = 11;
			this.InstallationPanel.Visible = false;
			// 
			// confirmInstallationDirectory
			// 
			this.confirmInstallationDirectory.Location = new System.Drawing.Point(8, 112);
			this.confirmInstallationDirectory.Name = "confirmInstallationDirectory";
			this.confirmInstallationDirectory.Size = new System.Drawing.Size(488, 16);
			this.confirmInstallationDirectory.TabIndex = 30;
			this.confirmInstallationDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// confirmInstallationFile
			// 
			this.confirmInstallationFile.Location = new System.Drawing.Point(8, 56);
			this.confirmInstallationFile.Name = "confirmInstallationFile";
			this.confirmInstallationFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.confirmInstallationFile.Size = new System.Drawing.Size(488, 16);
			this.confirmInstallationFile.TabIndex = 29;
			this.confirmInstallationFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CurrentInstallingFile
			// 
			this.CurrentInstallingFile.BackColor = System.Drawing.SystemColors.Control;
			this.CurrentInstallingFile.Location = new System.Drawing.Point(8, 176);
			this.CurrentInstallingFile.Name = "CurrentInstallingFile";
			this.CurrentInstallingFile.Size = new System.Drawing.Size(488, 13);
			this.CurrentInstallingFile.TabIndex = 28;
			this.CurrentInstallingFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// nextiInstallation
			// 
			this.nextiInstallation.Enabled = false;
			this.nextiInstallation.Location = new System.Drawing.Point(344, 208);
			this.nextiInstallation.Name = "nextiInstallation";
			this.nextiInstallation.Size = new System.Drawing.Size(75, 23);
			this.nextiInstallation.TabIndex = 27;
			this.nextiInstallation.Text = "Next >";
			this.nextiInstallation.Click += new System.EventHandler(this.NextiInstallationClick);
			// 
			// installationProgressBar
			// 
			this.installationProgressBar.Location = new System.Drawing.Point(8, 144);
			this.installationProgressBar.Name = "installationProgressBar";
			this.installationProgressBar.Size = new System.Drawing.Size(488, 24);
			this.installationProgressBar.TabIndex = 23;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 80);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(488, 23);
			this.label9.TabIndex = 21;
			this.label9.Text = "To your RailSim directory, located at";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(488, 23);
			this.label7.TabIndex = 19;
			this.label7.Text = "Press Install to install the following RailSim Package";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// previousiInstallation
			// 
			this.previousiInstallation.Location = new System.Drawing.Point(184, 208);
			this.previousiInstallation.Name = "previousiInstallation";
			this.previousiInstallation.Size = new System.Drawing.Size(75, 23);
			this.previousiInstallation.TabIndex = 18;
			this.previousiInstallation.Text = "< Previous";
			this.previousiInstallation.Click += new System.EventHandler(this.PreviousiInstallationClick);
			// 
			// install
			// 
			this.install.Location = new System.Drawing.Point(264, 208);
			this.install.Name = "install";
			this.install.Size = new System.Drawing.Size(75, 23);
			this.install.TabIndex = 17;
			this.install.Text = "Install";
			this.install.Click += new System.EventHandler(this.InstallClick);
			// 
			// cancelInstallation
			// 
			this.cancelInstallation.Location = new System.Drawing.Point(424, 208);
			this.cancelInstallation.Name = "cancelInstallation";
			this.cancelInstallation.Size = new System.Drawing.Size(75, 23);
			this.cancelInstallation.TabIndex = 16;
			this.cancelInstallation.Text = "Cancel";
			this.cancelInstallation.Click += new System.EventHandler(this.CancelClick);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(400, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 23);
			this.label6.TabIndex = 0;
			this.label6.Text = "iConfirmInstall";
			this.label6.Visible = false;
			// 
			// SuccesfullInstallPanel
			// 
			this.SuccesfullInstallPanel.Controls.Add(this.label8);
			this.SuccesfullInstallPanel.Controls.Add(this.finishedInfo2);
			this.SuccesfullInstallPanel.Controls.Add(this.finishedInfo1);
			this.SuccesfullInstallPanel.Controls.Add(this.button1);
			this.SuccesfullInstallPanel.Controls.Add(this.button3);
			this.SuccesfullInstallPanel.Controls.Add(this.label5);
			this.SuccesfullInstallPanel.Enabled = false;
			this.SuccesfullInstallPanel.Location = new System.Drawing.Point(0, 120);
			this.SuccesfullInstallPanel.Name = "SuccesfullInstallPanel";
			this.SuccesfullInstallPanel.Size = new System.Drawing.Size(504, 240);
			this.SuccesfullInstallPanel.TabIndex = 12;
			this.SuccesfullInstallPanel.Visible = false;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 136);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(488, 23);
			this.label8.TabIndex = 23;
			this.label8.Text = "What would you like to do?";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// finishedInfo2
			// 
			this.finishedInfo2.Location = new System.Drawing.Point(8, 80);
			this.finishedInfo2.Name = "finishedInfo2";
			this.finishedInfo2.Size = new System.Drawing.Size(488, 23);
			this.finishedInfo2.TabIndex = 22;
			this.finishedInfo2.Text = "";
			this.finishedInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// finishedInfo1
			// 
			this.finishedInfo1.Location = new System.Drawing.Point(8, 48);
			this.finishedInfo1.Name = "finishedInfo1";
			this.finishedInfo1.Size = new System.Drawing.Size(488, 23);
			this.finishedInfo1.TabIndex = 21;
			this.finishedInfo1.Text = "";
			this.finishedInfo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(8, 208);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(88, 23);
			this.button1.TabIndex = 18;
			this.button1.Text = "Return to Start";
			this.button1.Click += new System.EventHandler(this.returnToStartClick);
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(424, 208);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 23);
			this.button3.TabIndex = 16;
			this.button3.Text = "Finish";
			this.button3.Click += new System.EventHandler(this.CancelClick);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(400, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 23);
			this.label5.TabIndex = 0;
			this.label5.Text = "iChoosePackage";
			this.label5.Visible = false;
			// 
			// UninstallChooseDirectoryPanel
			// 
			this.UninstallChooseDirectoryPanel.Controls.Add(this.uninstallDirectorySearchBar);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.searchingLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.automaticSearchLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.ucfAutomaticSearch);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.informationLabeluChooseDirectory2);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.informationLabeluChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.uninstallDirectoryLabelInstall);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.ucfRailSimDirectorySelect);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.previousUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.nextUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.cancelUChooseDirectory);
			this.UninstallChooseDirectoryPanel.Controls.Add(this.label16);
			this.UninstallChooseDirectoryPanel.Enabled = false;
			this.UninstallChooseDirectoryPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallChooseDirectoryPanel.Name = "UninstallChooseDirectoryPanel";
			this.UninstallChooseDirectoryPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallChooseDirectoryPanel.TabIndex = 13;
			this.UninstallChooseDirectoryPanel.Visible = false;
			// 
			// uninstallDirectorySearchBar
			// 
			this.uninstallDirectorySearchBar.Enabled = false;
			this.uninstallDirectorySearchBar.Location = new System.Drawing.Point(48, 112);
			this.uninstallDirectorySearchBar.Name = "uninstallDirectorySearchBar";
			this.uninstallDirectorySearchBar.Size = new System.Drawing.Size(336, 24);
			this.uninstallDirectorySearchBar.TabIndex = 30;
			this.uninstallDirectorySearchBar.Visible = false;
			// 
			// searchingLabeluChooseDirectory
			// 
			this.searchingLabeluChooseDirectory.Location = new System.Drawing.Point(136, 48);
			this.searchingLabeluChooseDirectory.Name = "searchingLabeluChooseDirectory";
			this.searchingLabeluChooseDirectory.Size = new System.Drawing.Size(240, 23);
			this.searchingLabeluChooseDirectory.TabIndex = 29;
			this.searchingLabeluChooseDirectory.Text = "Searching for RailSim Install location...";
			this.searchingLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.searchingLabeluChooseDirectory.Visible = false;
			// 
			// automaticSearchLabeluChooseDirectory
			// 
			this.automaticSearchLabeluChooseDirectory.Location = new System.Drawing.Point(8, 152);
			this.automaticSearchLabeluChooseDirectory.Name = "automaticSearchLabeluChooseDirectory";
			this.automaticSearchLabeluChooseDirectory.Size = new System.Drawing.Size(336, 24);
			this.automaticSearchLabeluChooseDirectory.TabIndex = 28;
			this.automaticSearchLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ucfAutomaticSearch
			// 
			this.ucfAutomaticSearch.Location = new System.Drawing.Point(356, 152);
			this.ucfAutomaticSearch.Name = "ucfAutomaticSearch";
			this.ucfAutomaticSearch.Size = new System.Drawing.Size(104, 23);
			this.ucfAutomaticSearch.TabIndex = 27;
			this.ucfAutomaticSearch.Text = "Automatic Search";
			this.ucfAutomaticSearch.Click += new System.EventHandler(this.setupUninstallChooseDirectoryClick);
			// 
			// informationLabeluChooseDirectory2
			// 
			this.informationLabeluChooseDirectory2.Location = new System.Drawing.Point(8, 72);
			this.informationLabeluChooseDirectory2.Name = "informationLabeluChooseDirectory2";
			this.informationLabeluChooseDirectory2.Size = new System.Drawing.Size(488, 24);
			this.informationLabeluChooseDirectory2.TabIndex = 26;
			this.informationLabeluChooseDirectory2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// informationLabeluChooseDirectory
			// 
			this.informationLabeluChooseDirectory.Location = new System.Drawing.Point(8, 32);
			this.informationLabeluChooseDirectory.Name = "informationLabeluChooseDirectory";
			this.informationLabeluChooseDirectory.Size = new System.Drawing.Size(488, 24);
			this.informationLabeluChooseDirectory.TabIndex = 25;
			this.informationLabeluChooseDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// uninstallDirectoryLabelInstall
			// 
			this.uninstallDirectoryLabelInstall.Location = new System.Drawing.Point(48, 113);
			this.uninstallDirectoryLabelInstall.Name = "uninstallDirectoryLabelInstall";
			this.uninstallDirectoryLabelInstall.Size = new System.Drawing.Size(336, 20);
			this.uninstallDirectoryLabelInstall.TabIndex = 24;
			this.uninstallDirectoryLabelInstall.Text = "";
			this.uninstallDirectoryLabelInstall.TextChanged += new System.EventHandler(this.chooseUninstallDirectoryTextChanged);
			// 
			// ucfRailSimDirectorySelect
			// 
			this.ucfRailSimDirectorySelect.Location = new System.Drawing.Point(384, 112);
			this.ucfRailSimDirectorySelect.Name = "ucfRailSimDirectorySelect";
			this.ucfRailSimDirectorySelect.Size = new System.Drawing.Size(75, 23);
			this.ucfRailSimDirectorySelect.TabIndex = 23;
			this.ucfRailSimDirectorySelect.Text = "Browse";
			this.ucfRailSimDirectorySelect.Click += new System.EventHandler(this.ufcRailSimDirectorySelectClick);
			// 
			// previousUChooseDirectory
			// 
			this.previousUChooseDirectory.Location = new System.Drawing.Point(264, 208);
			this.previousUChooseDirectory.Name = "previousUChooseDirectory";
			this.previousUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.previousUChooseDirectory.TabIndex = 18;
			this.previousUChooseDirectory.Text = "< Previous";
			this.previousUChooseDirectory.Click += new System.EventHandler(this.PreviousUChooseDirectoryClick);
			// 
			// nextUChooseDirectory
			// 
			this.nextUChooseDirectory.Enabled = false;
			this.nextUChooseDirectory.Location = new System.Drawing.Point(344, 208);
			this.nextUChooseDirectory.Name = "nextUChooseDirectory";
			this.nextUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.nextUChooseDirectory.TabIndex = 17;
			this.nextUChooseDirectory.Text = "Next >";
			this.nextUChooseDirectory.Click += new System.EventHandler(this.NextUChooseDirectoryClick);
			// 
			// cancelUChooseDirectory
			// 
			this.cancelUChooseDirectory.Location = new System.Drawing.Point(424, 208);
			this.cancelUChooseDirectory.Name = "cancelUChooseDirectory";
			this.cancelUChooseDirectory.Size = new System.Drawing.Size(75, 23);
			this.cancelUChooseDirectory.TabIndex = 16;
			this.cancelUChooseDirectory.Text = "Cancel";
			this.cancelUChooseDirectory.Click += new System.EventHandler(this.CancelClick);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(400, 16);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(100, 23);
			this.label16.TabIndex = 0;
			this.label16.Text = "uChooseDirectory";
			this.label16.Visible = false;
			// 
			// UninstallBrowsePackagesPanel
			// 
			this.UninstallBrowsePackagesPanel.Controls.Add(this.noPackagesInstalledWarning);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.label14);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.uninstallPackagesListBox);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.previousUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.nextUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.cancelUBrowsePackages);
			this.UninstallBrowsePackagesPanel.Controls.Add(this.label12);
			this.UninstallBrowsePackagesPanel.Enabled = false;
			this.UninstallBrowsePackagesPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallBrowsePackagesPanel.Name = "UninstallBrowsePackagesPanel";
			this.UninstallBrowsePackagesPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallBrowsePackagesPanel.TabIndex = 14;
			this.UninstallBrowsePackagesPanel.Visible = false;
			// 
			// noPackagesInstalledWarning
			// 
			this.noPackagesInstalledWarning.Location = new System.Drawing.Point(8, 176);
			this.noPackagesInstalledWarning.Name = "noPackagesInstalledWarning";
			this.noPackagesInstalledWarning.Size = new System.Drawing.Size(488, 16);
			this.noPackagesInstalledWarning.TabIndex = 22;
			this.noPackagesInstalledWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(8, 32);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(488, 23);
			this.label14.TabIndex = 21;
			this.label14.Text = "Please select which of your Installed packages you would like to Uninstall";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// uninstallPackagesListBox
			// 
			this.uninstallPackagesListBox.Location = new System.Drawing.Point(40, 72);
			this.uninstallPackagesListBox.Name = "uninstallPackagesListBox";
			this.uninstallPackagesListBox.Size = new System.Drawing.Size(416, 94);
			this.uninstallPackagesListBox.TabIndex = 20;
			this.uninstallPackagesListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.uninstallPackageListChecked);
			this.uninstallPackagesListBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chooseUPackageEnter);
			// 
			// previousUBrowsePackages
			// 
			this.previousUBrowsePackages.Location = new System.Drawing.Point(264, 208);
			this.previousUBrowsePackages.Name = "previousUBrowsePackages";
			this.previousUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.previousUBrowsePackages.TabIndex = 18;
			this.previousUBrowsePackages.Text = "< Previous";
			this.previousUBrowsePackages.Click += new System.EventHandler(this.PreviousUBrowsePackagesClick);
			// 
			// nextUBrowsePackages
			// 
			this.nextUBrowsePackages.Location = new System.Drawing.Point(344, 208);
			this.nextUBrowsePackages.Name = "nextUBrowsePackages";
			this.nextUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.nextUBrowsePackages.TabIndex = 17;
			this.nextUBrowsePackages.Text = "Next >";
			this.nextUBrowsePackages.Click += new System.EventHandler(this.NextUBrowsePackagesClick);
			// 
			// cancelUBrowsePackages
			// 
			this.cancelUBrowsePackages.Location = new System.Drawing.Point(424, 208);
			this.cancelUBrowsePackages.Name = "cancelUBrowsePackages";
			this.cancelUBrowsePackages.Size = new System.Drawing.Size(75, 23);
			this.cancelUBrowsePackages.TabIndex = 16;
			this.cancelUBrowsePackages.Text = "Cancel";
			this.cancelUBrowsePackages.Click += new System.EventHandler(this.CancelClick);
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(400, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(100, 23);
			this.label12.TabIndex = 0;
			this.label12.Text = "uBrowsePackages";
			this.label12.Visible = false;
			// 
			// UninstallationPanel
			// 
			this.UninstallationPanel.Controls.Add(this.CurrentUninstallingFile);
			this.UninstallationPanel.Controls.Add(this.label13);
			this.UninstallationPanel.Controls.Add(this.uninstallProgressBar);
			this.UninstallationPanel.Controls.Add(this.uninstallInfoLabel);
			this.UninstallationPanel.Controls.Add(this.label15);
			this.UninstallationPanel.Controls.Add(this.UninstallationList);
			this.UninstallationPanel.Controls.Add(this.uninstall);
			this.UninstallationPanel.Controls.Add(this.previousuUninstallation);
			this.UninstallationPanel.Controls.Add(this.nextuUninstallation);
			this.UninstallationPanel.Controls.Add(this.canceluUninstallation);
			this.UninstallationPanel.Enabled = false;
			this.UninstallationPanel.Location = new System.Drawing.Point(0, 120);
			this.UninstallationPanel.Name = "UninstallationPanel";
			this.UninstallationPanel.Size = new System.Drawing.Size(504, 240);
			this.UninstallationPanel.TabIndex = 15;
			this.UninstallationPanel.Visible = false;
			// 
			// CurrentUninstallingFile
			// 
			this.CurrentUninstallingFile.BackColor = System.Drawing.SystemColors.Control;
			this.CurrentUninstallingFile.Location = new System.Drawing.Point(8, 176);
			this.CurrentUninstallingFile.Name = "CurrentUninstallingFile";
			this.CurrentUninstallingFile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CurrentUninstallingFile.Size = new System.Drawing.Size(488, 13);
			this.CurrentUninstallingFile.TabIndex = 26;
			this.CurrentUninstallingFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(400, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(100, 23);
			this.label13.TabIndex = 0;
			this.label13.Text = "uConfirmUninstall";
			this.label13.Visible = false;
			// 
			// uninstallProgressBar
			// 
			this.uninstallProgressBar.Location = new System.Drawing.Point(8, 144);
			this.uninstallProgressBar.Name = "uninstallProgressBar";
			this.uninstallProgressBar.Size = new System.Drawing.Size(488, 24);
			this.uninstallProgressBar.TabIndex = 24;
			// 
			// uninstallInfoLabel
			// 
			this.uninstallInfoLabel.Location = new System.Drawing.Point(8, 112);
			this.uninstallInfoLabel.Name = "uninstallInfoLabel";
			this.uninstallInfoLabel.Size = new System.Drawing.Size(488, 23);
			this.uninstallInfoLabel.TabIndex = 22;
			this.uninstallInfoLabel.Text = "Press Uninstall to remove them from your computer";
			this.uninstallInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(8, 24);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(488, 23);
			this.label15.TabIndex = 21;
			this.label15.Text = "You are about to Uninstall the following packages";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// UninstallationList
			// 
			this.UninstallationList.Location = new System.Drawing.Point(128, 56);
			this.UninstallationList.Name = "UninstallationList";
			this.UninstallationList.Size = new System.Drawing.Size(248, 43);
			this.UninstallationList.TabIndex = 20;
			// 
			// uninstall
			// 
			this.uninstall.Location = new System.Drawing.Point(264, 208);
			this.uninstall.Name = "uninstall";
			this.uninstall.Size = new System.Drawing.Size(75, 23);
			this.uninstall.TabIndex = 19;
			this.uninstall.Text = "Uninstall";
			this.uninstall.Click += new System.EventHandler(this.UninstallClick);
			// 
			// previousuUninstallation
			// 
			this.previousuUninstallation.Location = new System.Drawing.Point(184, 208);
			this.previousuUninstallation.Name = "previousuUninstallation";
			this.previousuUninstallation.Size = new System.Drawing.Size(75, 23);
			this.previousuUninstallation.TabIndex = 18;
			this.previousuUninstallation.Text = "< Previous";
			this.previousuUninstallation.Click += new System.EventHandler(this.PreviousuUninstallationClick);
			// 
			// nextuUninstallation
			// 
			this.nextuUninstallation.Enabled = false;
			this.nextuUninstallation.Location = new System.Drawing.Point(344, 208);
			this.nextuUninstallation.Name = "nextuUninstallation";
			this.nextuUninstallation.Size = new System.Drawing.Size(75, 23);
			this.nextuUninstallation.TabIndex = 17;
			this.nextuUninstallation.Text = "Next >";
			this.nextuUninstallation.Click += new System.EventHandler(this.NextuUninstallationClick);
			// 
			// canceluUninstallation
			// 
			this.canceluUninstallation.Location = new System.Drawing.Point(424, 208);
			this.canceluUninstallation.Name = "canceluUninstallation";
			this.canceluUninstallation.Size = new System.Drawing.Size(75, 23);
			this.canceluUninstallation.TabIndex = 16;
			this.canceluUninstallation.Text = "Cancel";
			this.canceluUninstallation.Click += new System.EventHandler(this.CancelClick);
			// 
			// railSimPictureBox
			// 
			this.railSimPictureBox.Image = ((System.Drawing.Image)(Package_Manager.Properties.Resources.RailSim_Logo));
			this.railSimPictureBox.Location = new System.Drawing.Point(0, 0);
			this.railSimPictureBox.Name = "railSimPictureBox";
			this.railSimPictureBox.Size = new System.Drawing.Size(511, 120);
			this.railSimPictureBox.TabIndex = 7;
			this.railSimPictureBox.TabStop = false;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(506, 359);
			this.Controls.Add(this.UninstallBrowsePackagesPanel);
			this.Controls.Add(this.UninstallChooseDirectoryPanel);
			this.Controls.Add(this.SuccesfullInstallPanel);
			this.Controls.Add(this.InstallationPanel);
			this.Controls.Add(this.InstallChooseDirectoryPanel);
			this.Controls.Add(this.railSimPictureBox);
			this.Controls.Add(this.IntroductionPanel);
			this.Controls.Add(this.InstallChoosePackagePanel);
			this.Controls.Add(this.UninstallationPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RailSim Package Manager";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.IntroductionPanel.ResumeLayout(false);
			this.InstallChoosePackagePanel.ResumeLayout(false);
			this.InstallChoosePackagePanel.PerformLayout();
			this.InstallChooseDirectoryPanel.ResumeLayout(false);
			this.InstallChooseDirectoryPanel.PerformLayout();
			this.InstallationPanel.ResumeLayout(false);
			this.SuccesfullInstallPanel.ResumeLayout(false);
			this.UninstallChooseDirectoryPanel.ResumeLayout(false);
			this.UninstallChooseDirectoryPanel.PerformLayout();
			this.UninstallBrowsePackagesPanel.ResumeLayout(false);
			this.UninstallationPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.railSimPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>

		[STAThread]
		static void Main(string[] args) 
		{
			// packages grows by one element per qualifying argument through addElement, keeping
			// command-line order.
			string[] packages = new string[0];
			bool silentMode = false;
			bool noButtons  = false;
			// Existing .rpk files are collected, -Silent and -NoButtons set flags, and any other
			// argument is ignored here.
			for (int i = 0; i < args.Length; i++)
			{
				// Length > 4 makes sure Substring has four characters to take and that a name
				// precedes the extension. For example, D:\a.rpk qualifies when the file exists.
				if (File.Exists(args[i]) && args[i].Length > 4 && args[i].Substring(args[i].Length-4, 4) == ".rpk")
				{
					packages = addElement(packages, args[i]);
				}
				else if (args[i] == "-Silent")
				{
					silentMode = true;
				}
				else if (args[i] == "-NoButtons")
				{
					noButtons = true;
				}
			}
			// Packages take priority. With at least one, the form opens in install mode; with
			// -Silent, each package is installed with no window into the folder read from the
			// registry.
			if (packages.Length > 0)
			{
				if (!silentMode)
				{
					Application.Run(new Form1(packages, noButtons));
				}
				else
				{
					string railSimDirectory = getRailSim();
					// An empty string means the registry entry was not found, and silent mode then
					// installs nothing and ends.
					if (railSimDirectory != "")
					{
						for (int j = 0; j < packages.Length; j++)
						{
							silentInstallPackage(new FileInfo(packages[j]), railSimDirectory);
						}
					}	
				}
			}
			else if (args.Length == 0)
			{
				// With no arguments, the normal wizard starts from the introduction page.
				Application.Run(new Form1(args, false));
			}
			else if (args.Length == 1 && args[0] == "-Uninstall")
			{
				// A lone -Uninstall opens the package list. Any other argument set that produced
				// no packages, such as -Silent alone, falls through, and the program ends without
				// a window.
				Application.Run(new Form1(args, false));
			}
		}

		#region Utility Methods

		/// <summary>
		/// Returns the last segment from breakDownPath, so D:\Pk\Line.rpk gives Line.rpk. An empty
		/// input yields no segments and returns the empty string.
		/// </summary>
		private string getFileName(string line)
		{
			string[] lineParse = breakDownPath(line);
			if (lineParse.Length > 0)
			{
				return lineParse[lineParse.Length-1];
			}
			return "";
		}

		#endregion

		#region Event Methods

		#region Form Events

		/// <summary>
		/// Locks the window size, sets one tab order across all panels and attaches Enter-key
		/// handlers. It then branches on the constructor's mode: package mode installs at once,
		/// uninstall mode opens the package list, and otherwise the introduction page takes focus.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.MaximizeBox = false;
			// Equal minimum and maximum sizes, together with the fixed border set by the designer,
			// keep the window at its designed size.
			this.MaximumSize = this.Size;
			this.MinimumSize = this.Size;

			// Tab indexes are numbered across every panel. Hidden or disabled controls are skipped
			// by tab navigation, so the order effectively restarts on each visible page.
			this.nextIntro.TabIndex = 0;
			this.nextCancel.TabIndex = 1;
			this.rbInstall.TabIndex = 2;
			this.rbUninstall.TabIndex = 3;
			this.previousIChoosePackage.TabIndex = 4;
			this.nextIChoosePackage.TabIndex = 5;
			this.cancelIChoosePackage.TabIndex = 6;
			this.sourceLabelChooseFile.TabIndex = 7;
			this.icfPackageSelect.TabIndex = 8;
			this.previousIChooseDirectory.TabIndex = 9;
			this.nextIChooseDirectory.TabIndex = 10;
			this.cancelIChooseDirectory.TabIndex = 11;
			this.installDirectoryLabelInstall.TabIndex = 12;
			this.icfRailSimDirectorySelect.TabIndex = 13;
			this.icfAutomaticSearch.TabIndex = 14;
			this.previousiInstallation.TabIndex = 15;
			this.install.TabIndex = 16;
			this.nextiInstallation.TabIndex = 17;
			this.cancelInstallation.TabIndex = 18;
			this.uninstall.TabIndex = 19;
			this.previousUChooseDirectory.TabIndex = 20;
			this.nextUChooseDirectory.TabIndex = 21;
			this.cancelUChooseDirectory.TabIndex = 22;
			this.uninstallDirectoryLabelInstall.TabIndex = 23;
			this.ucfRailSimDirectorySelect.TabIndex = 24;
			this.ucfAutomaticSearch.TabIndex = 25;
			this.previousUBrowsePackages.TabIndex = 26;
			this.nextUBrowsePackages.TabIndex = 27;
			this.cancelUBrowsePackages.TabIndex = 28;
			this.uninstallPackagesListBox.TabIndex = 29;
			this.previousuUninstallation.TabIndex = 30;
			this.uninstall.TabIndex = 31;
			this.nextuUninstallation.TabIndex = 32;
			this.canceluUninstallation.TabIndex = 33;
			this.UninstallationList.TabIndex = 34;
			this.button1.TabIndex = 35;
			this.button3.TabIndex = 36;

			// Enter in these three boxes behaves like the page's Next button, through the
			// chooseIPackageEnter, chooseIDirectoryEnter and chooseUDirectoryEnter handlers.
			sourceLabelChooseFile.KeyPress += new KeyPressEventHandler(chooseIPackageEnter);
			installDirectoryLabelInstall.KeyPress += new KeyPressEventHandler(chooseIDirectoryEnter);
			uninstallDirectoryLabelInstall.KeyPress += new KeyPressEventHandler(chooseUDirectoryEnter);


			if (hasArguments)
			{
				if (noButtons)
				{
					// With -NoButtons nothing on the installation page can be clicked. Cancel is
					// left enabled but hidden.
					install.Enabled = false;
					install.Visible = false;
					nextiInstallation.Enabled = false;
					nextiInstallation.Visible = false;
					cancelInstallation.Enabled = true;
					cancelInstallation.Visible = false;
				}
				// The introduction page is skipped, and the Previous and Return to Start buttons
				// are removed because this run has no earlier page to return to.
				IntroductionPanel.Enabled = false;
				IntroductionPanel.Visible = false;
				previousiInstallation.Enabled = false;
				previousiInstallation.Visible = false;
				button1.Enabled = false;
				button1.Visible = false;
				
				// findRailSim fills the directory box from the registry. The install below uses
				// whatever that box then holds.
				findRailSim();

				// Only the first package is shown on the confirmation labels, while InstallClick
				// installs every entry in inputArgs.
				sourceLabelChooseFile.Text = inputArgs[0];
				confirmInstallationFile.Text = processAmpersands(getFileName(sourceLabelChooseFile.Text));
				confirmInstallationDirectory.Text = processAmpersands(installDirectoryLabelInstall.Text);

				InstallationPanel.Visible = true;
				InstallationPanel.Enabled = true;
				// InstallClick runs here inside Load, before the window is first shown, so the
				// whole install completes first. It does not read its sender or event arguments.
				InstallClick(new Object(), new EventArgs());
				if (noButtons)
				{
					// Exit is requested right after the install, so no page is left waiting for
					// input.
					Application.Exit();
				}
			}
			else if (uninstallMode)
			{
				IntroductionPanel.Enabled = false;
				IntroductionPanel.Visible = false;
				// The package list is the first page in this mode, so its Previous button is
				// hidden.
				previousUBrowsePackages.Enabled = false;
				previousUBrowsePackages.Visible = false;
				button1.Enabled = false;
				button1.Visible = false;
				
				// findRailSim must come before findPackages, because findPackages reads the
				// uninstall directory box that findRailSim fills.
				findRailSim();
				findPackages();
				UninstallBrowsePackagesPanel.Visible = true;
				UninstallBrowsePackagesPanel.Enabled = true;
				// Next stays disabled until uninstallPackageListChecked counts at least one
				// checked item.
				nextUBrowsePackages.Enabled = false;
				uninstallPackagesListBox.Focus();
			}
			else
			{
				nextIntro.Focus();
			}
		}

		#region Generic Events

		/// <summary>
		/// Shared by every Cancel button and by Finish. Application.Exit closes all forms, so
		/// Application.Run in Main returns.
		/// </summary>
		private void CancelClick(object sender, System.EventArgs e)
		{
			Console.WriteLine("cancel button clicked - exiting");
			Application.Exit();

		}

		#endregion

		#region IntroductionPage Events

		/// <summary>
		/// Leaves the introduction page for the flow chosen by the radio buttons. The install side
		/// clears a rejected package choice. The uninstall side resets the directory prompts if
		/// they show an error, then refreshes the path from the registry before showing the page.
		/// </summary>
		private void NextIntroClick(object sender, System.EventArgs e)
		{
			if (this.rbInstall.Checked)
			{
				Console.WriteLine("Install selected");
				IntroductionPanel.Enabled = false;
				IntroductionPanel.Visible = false;
				// A non-empty warning means the last package choice was rejected, so the box is
				// emptied. Emptying it fires installPackageTextChanged, which writes a prompt into
				// the warning, so the warning is cleared afterwards.
				if (this.notRPKWarning.Text != "")
				{
					this.sourceLabelChooseFile.Text = "";
					this.notRPKWarning.Text = "";
					Console.WriteLine();
					Console.WriteLine("!");
					Console.WriteLine();
				}
				InstallChoosePackagePanel.Visible = true;
				InstallChoosePackagePanel.Enabled = true;
				// Focus goes to Next when the page is already valid, and to the text box
				// otherwise.
				if (this.nextIChoosePackage.Enabled)
				{
					this.nextIChoosePackage.Focus();
				}
				else
				{
					this.sourceLabelChooseFile.Focus();
				}
			}
			else if (this.rbUninstall.Checked)
			{
				Console.WriteLine("Uninstall selected");
				// DoEvents lets pending paint and input messages run before the registry lookup
				// and panel switch.
				Application.DoEvents();
				// The box is reset only when the two prompt labels match none of the four listed
				// texts, which happens after an error or failure message. The initial or success
				// prompts leave the earlier path in place. These literals must stay identical to
				// the strings written by initialTextText and validDirectoryText.
				if (informationLabeluChooseDirectory.Text != "Please Select your RailSim install directory below" && informationLabeluChooseDirectory2.Text != "Or altenatvely try using the Automatic Search function" && informationLabeluChooseDirectory.Text != "RailSim was found in the location below" && informationLabeluChooseDirectory2.Text != "Please make sure that this is your correct RailSim install location")
				{
					uninstallDirectoryLabelInstall.Text = "";
					initialTextText();
				}
				IntroductionPanel.Enabled = false;
				IntroductionPanel.Visible = false;
				// findRailSim overwrites both directory boxes whenever the registry value is
				// present, replacing a path typed earlier.
				findRailSim();
				UninstallChooseDirectoryPanel.Visible = true;
				UninstallChooseDirectoryPanel.Enabled = true;
				if (this.nextUChooseDirectory.Enabled)
				{
					this.nextUChooseDirectory.Focus();
				}
				else
				{
					this.uninstallDirectoryLabelInstall.Focus();
				}
			}
		}

		/// <summary>
		/// Moves focus to Next after either radio button is clicked, so Enter continues from there.
		/// </summary>
		private void radioClick(object sender, System.EventArgs e)
		{
			nextIntro.Focus();
		}

		#endregion

		#region Install Choose Package Events

		/// <summary>
		/// Returns to the introduction page. The chosen package path stays in its box.
		/// </summary>
		private void previousIChoosePackageClick(object sender, System.EventArgs e)
		{
			InstallChoosePackagePanel.Enabled = false;
			InstallChoosePackagePanel.Visible = false;
			IntroductionPanel.Visible = true;
			IntroductionPanel.Enabled = true;
			nextIntro.Focus();
		}

		/// <summary>
		/// Opens a file dialog filtered to .rpk. Writing the chosen path into the box fires
		/// installPackageTextChanged first, and the extension check below then sets Next and the
		/// warning again.
		/// </summary>
		private void icfPackageSelectClick(object sender, System.EventArgs e)
		{
			Console.WriteLine("File Browser Opened");
			icfOpenFileBrowser.InitialDirectory = "C:\\" ;
            icfOpenFileBrowser.Title = "Select a File";
			icfOpenFileBrowser.FileName = "";
            icfOpenFileBrowser.Filter = "RailSim Package (*.rpk)|*.rpk" ;
            icfOpenFileBrowser.FilterIndex = 1 ;
			if(icfOpenFileBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string fileLine = icfOpenFileBrowser.FileName;
				sourceLabelChooseFile.Text = fileLine;
				// The last four characters decide the type. Only an exact .rpk suffix enables Next
				// and records the bare file name for the confirmation page.
				string fileType = fileLine.Substring(fileLine.Length - 4,4);
				Console.Write("FileType = ");
				Console.WriteLine(fileType);
				Console.Write("FileType Test = ");
				if (fileType == ".rpk")
				{
					nextIChoosePackage.Enabled = true;
					FileInfo fileDetails = new FileInfo(fileLine);
					confirmInstallationFile.Text = fileDetails.Name;
					this.notRPKWarning.Text = "";
				}
				else
				{
					nextIChoosePackage.Enabled = false;
					this.notRPKWarning.ForeColor = System.Drawing.Color.Red;
					this.notRPKWarning.Text = "File must be a (*.rpk) file. Please select a different file";
				}
			}
			else
			{
				// Cancelling keeps any existing path. Only an empty box produces the select-a-file
				// prompt.
				if (sourceLabelChooseFile.Text == "")
				{
					nextIChoosePackage.Enabled = false;
					this.notRPKWarning.ForeColor = System.Drawing.Color.Red;
					this.notRPKWarning.Text = "Please select a file";
				}
			}
			if (this.nextIChoosePackage.Enabled)
			{
				this.nextIChoosePackage.Focus();
			}
			else
			{
				this.sourceLabelChooseFile.Focus();
			}
		}

		/// <summary>
		/// Revalidates the package box on every edit. Next is enabled only for an existing file
		/// whose last three characters are rpk. Otherwise the warning is chosen in this order:
		/// empty box, missing file, wrong type.
		/// </summary>
		private void installPackageTextChanged(object sender, System.EventArgs e)
		{
			string line = sourceLabelChooseFile.Text;
			if (File.Exists(sourceLabelChooseFile.Text) && line.Length >= 3 && line.Substring(line.Length - 3, 3) == "rpk")
			{
				this.nextIChoosePackage.Enabled = true;
				FileInfo fileDetails = new FileInfo(line);
				// confirmInstallationFile keeps just the file name, so D:\Pk\Line.rpk gives
				// Line.rpk.
				confirmInstallationFile.Text = fileDetails.Name;
				this.notRPKWarning.Text = "";
			}
			else
			{
				nextIChoosePackage.Enabled = false;
				this.notRPKWarning.ForeColor = System.Drawing.Color.Red;
				if (sourceLabelChooseFile.Text == "")
				{
					this.notRPKWarning.Text = "Please select a file";
				}
				else if (!File.Exists(sourceLabelChooseFile.Text))
				{
					this.notRPKWarning.Text = "File does not exist";
				}
				else
				{
					this.notRPKWarning.Text = "File must be a (*.rpk) file. Please select a different file";
				}
			}
		}


		#endregion

		#region Install Choose Directory Events


		/// <summary>
		/// Moves from the package page to the directory page. It resets the directory prompts when
		/// they show neither the initial nor a success message, then refreshes the path from the
		/// registry.
		/// </summary>
		private void NextIChoosePackageClick(object sender, System.EventArgs e)
		{
			Console.WriteLine("Install selected");
			Application.DoEvents();
			// Reset happens only when the labels match none of the listed texts. The comparison
			// depends on these literals staying in step with the prompt helpers further down.
			if (informationLabeliChooseDirectory.Text != "Please Select your RailSim install directory below" && informationLabeliChooseDirectory2.Text != "Or altenatvely try using the Automatic Search function" && informationLabeliChooseDirectory.Text != "RailSim was found in the location below" && informationLabeliChooseDirectory2.Text != "Please make sure that this is the RailSim install location where the route to be packaged was created")
			{
				installDirectoryLabelInstall.Text = "";
				initialTextText();
			}
			InstallChoosePackagePanel.Enabled = false;
			InstallChoosePackagePanel.Visible = false;
			// A registry hit replaces whatever path the box held, and the TextChanged handlers
			// revalidate it.
			findRailSim();
			InstallChooseDirectoryPanel.Visible = true;
			InstallChooseDirectoryPanel.Enabled = true;
			if (nextIChooseDirectory.Enabled)
			{
				this.nextIChooseDirectory.Focus();
			}
			else
			{
				this.installDirectoryLabelInstall.Focus();
			}
		}

		#endregion

		#region Install Automatic Directory Selector

		/// <summary>
		/// Copies the install path into the uninstall box so both flows keep the same directory,
		/// then shows the package page again.
		/// </summary>
		private void PreviousIChooseDirectoryClick(object sender, System.EventArgs e)
		{
			InstallChooseDirectoryPanel.Enabled = false;
			InstallChooseDirectoryPanel.Visible = false;
			uninstallDirectoryLabelInstall.Text = installDirectoryLabelInstall.Text;
			InstallChoosePackagePanel.Visible = true;
			InstallChoosePackagePanel.Enabled = true;
			if (nextIChoosePackage.Enabled)
			{
				this.nextIChoosePackage.Focus();
			}
			else
			{
				this.sourceLabelChooseFile.Focus();
			}
		}

		/// <summary>
		/// The Automatic Search button on the install page reruns the registry lookup.
		/// </summary>
		private void setupInstallChooseDirectoryClick(object sender, System.EventArgs e)
		{
			findRailSim();
		}

		/// <summary>
		/// Reads InstallLocation from a fixed uninstall key under HKEY_LOCAL_MACHINE, opened
		/// read-only. One trailing backslash is removed, so D:\Games\Sim\ becomes D:\Games\Sim,
		/// matching how paths are joined elsewhere. A non-empty result is written into both
		/// directory boxes, which triggers their TextChanged validation. A missing key or empty
		/// value shows the failure prompts and leaves the boxes unchanged.
		/// </summary>
		private void findRailSim()
		{
			string inputDirectory = "";
			Microsoft.Win32.RegistryKey installPath = Microsoft.Win32.Registry.LocalMachine;
			installPath = installPath.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0824EE6D-137F-4B83-9628-8E7B000BEBA6}",false);
			if (installPath != null)
			{
				inputDirectory = installPath.GetValue("InstallLocation").ToString();
				Console.WriteLine(inputDirectory);
				// The length test stops an empty value from being indexed.
				if (inputDirectory.Length > 0 && inputDirectory[inputDirectory.Length - 1] == '\\')
				{
					inputDirectory = inputDirectory.Substring(0, inputDirectory.Length - 1);
				}
			}
			if (inputDirectory != "")
			{
				// Both boxes are set so the install and uninstall pages agree. Each assignment
				// runs that box's validation handler.
				installDirectoryLabelInstall.Text = inputDirectory;
				this.uninstallDirectoryLabelInstall.Text = inputDirectory;
			}
			else
			{
				autoSearchFailureText();
			}
		}


		/// <summary>
		/// Passes the chosen folder to manualDirectoryChoice with error messages on. A cancelled
		/// dialog changes nothing, and focus then follows the page's current validity.
		/// </summary>
		private void icfRailSimDirectorySelectClick(object sender, System.EventArgs e)
		{
			Console.WriteLine("Directory Browser Opened");
			if(iRailSimDirectoryBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string inputDirectory = iRailSimDirectoryBrowser.SelectedPath;
				DirectoryInfo dir = new DirectoryInfo(inputDirectory);
				manualDirectoryChoice(dir,true);
			} 
			Console.WriteLine("Directory Browser Closed");
			if (nextIChooseDirectory.Enabled)
			{
				this.nextIChooseDirectory.Focus();
			}
			else
			{
				this.installDirectoryLabelInstall.Focus();
			}

		}
		#endregion

		/// <summary>
		/// Fills the confirmation page and checks whether this package was installed before. Files
		/// in the record folder are compared with the package name after dropping the last four
		/// characters of each, so Line.inf matches Line.rpk. A match shows a red notice and
		/// disables Install; otherwise Install takes focus.
		/// </summary>
		private void NextIChooseDirectoryClick(object sender, System.EventArgs e)
		{
			InstallChooseDirectoryPanel.Enabled = false;
			InstallChooseDirectoryPanel.Visible = false;
			// processAmpersands doubles every & so the labels display it literally.
			confirmInstallationFile.Text = processAmpersands(getFileName(sourceLabelChooseFile.Text));
			confirmInstallationDirectory.Text = processAmpersands(installDirectoryLabelInstall.Text);
			// Keeps the uninstall box in step with the chosen install path.
			uninstallDirectoryLabelInstall.Text = installDirectoryLabelInstall.Text;
			Console.WriteLine();
			Console.WriteLine("Checking if package is already installed");
			Console.WriteLine(installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			Console.WriteLine();
			bool isInstalled = false;
			// With no record folder, nothing has been installed into this directory, and the check
			// is skipped.
			if (Directory.Exists(installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo uninstallInfoDir = new DirectoryInfo(installDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				FileInfo[] uninstallInfoFileList = uninstallInfoDir.GetFiles();
					
				Console.WriteLine(uninstallInfoFileList.Length);
				for (int i = 0; i < uninstallInfoFileList.Length; i++)
				{
					Console.WriteLine(uninstallInfoFileList[i].Name.Substring(0, uninstallInfoFileList[i].Name.Length - 4));
					Console.WriteLine(confirmInstallationFile.Text.Substring(0, confirmInstallationFile.Text.Length - 4));
					Console.WriteLine(uninstallInfoFileList[i].Name.Substring(0, uninstallInfoFileList[i].Name.Length - 4).CompareTo(confirmInstallationFile.Text.Substring(0, confirmInstallationFile.Text.Length - 4)));
					// CompareTo returning 0 means the two name stems are equal, which marks the
					// package as already installed.
					if (uninstallInfoFileList[i].Name.Substring(0, uninstallInfoFileList[i].Name.Length - 4).CompareTo(confirmInstallationFile.Text.Substring(0, confirmInstallationFile.Text.Length - 4)) == 0)
					{
						isInstalled = true;
					}
				}
			}
			if (isInstalled)
			{
				CurrentInstallingFile.ForeColor = System.Drawing.Color.Red;
				CurrentInstallingFile.Text = "THIS PACKAGE IS ALREADY INSTALLED. PLEASE UNINSTALL IT FIRST";
				// Install stays disabled here; resetToInitialPanelStatus is what enables it again.
				install.Enabled = false;
			}
			else
			{
				// Clears a notice left by an earlier visit so the page starts neutral.
				CurrentInstallingFile.ForeColor = System.Drawing.Color.Black;
				CurrentInstallingFile.Text = "";
				install.Focus();
			}
			InstallationPanel.Visible = true;
			InstallationPanel.Enabled = true;
		}

		/// <summary>
		/// WinForms labels treat &amp; as a mnemonic marker and hide it, so each &amp; is doubled
		/// to show it literally. For example, A&amp;B becomes A&amp;&amp;B. The result is built by
		/// appending one character at a time.
		/// </summary>
		private string processAmpersands(string line)
		{
			string newLine = "";
			for (int i = 0; i < line.Length; i++)
			{
				newLine = newLine + line[i];
				if (line[i] == '&')
				{
					newLine = newLine + '&';
				}
			}
			return newLine;
		}

		/// <summary>
		/// Returns to the directory page without changing the path or the confirmation labels.
		/// </summary>
		private void PreviousiInstallationClick(object sender, System.EventArgs e)
		{
			InstallationPanel.Enabled = false;
			InstallationPanel.Visible = false;
			InstallChooseDirectoryPanel.Visible = true;
			InstallChooseDirectoryPanel.Enabled = true;
			if (nextIChooseDirectory.Enabled)
			{
				this.nextIChooseDirectory.Focus();
			}
			else
			{
				this.installDirectoryLabelInstall.Focus();
			}
		}

		/// <summary>
		/// Disables navigation and forces a repaint, because the install runs on the UI thread. It
		/// then installs either every command-line package or the one in the package box into the
		/// path in the directory box. Next and Cancel are enabled again afterwards, while Install
		/// and Previous stay disabled.
		/// </summary>
		private void InstallClick(object sender, System.EventArgs e)
		{
			install.Enabled = false;
			previousiInstallation.Enabled = false;
			cancelInstallation.Enabled = false;
			// Update repaints at once, so the disabled buttons show before the long install blocks
			// the message loop.
			previousiInstallation.Update();
			CurrentInstallingFile.ForeColor = System.Drawing.Color.Black;
			install.Update();
			if (hasArguments && inputArgs.Length > 0)
			{
				for (int i = 0; i < inputArgs.Length; i++)
				{
					// Each package writes its own .inf record. finishedInfo1 ends up showing the
					// last package's name.
					installPackage(new FileInfo(inputArgs[i]), installDirectoryLabelInstall.Text);
				}
			}
			else
			{
				installPackage(new FileInfo(sourceLabelChooseFile.Text), installDirectoryLabelInstall.Text);
			}
			// From here only Next or Cancel can be used.
			nextiInstallation.Enabled = true;
			cancelInstallation.Enabled = true;
			nextiInstallation.Focus();
		}

		/// <summary>
		/// installPackage writes the success text into finishedInfo2, and a failed serz.exe lookup
		/// writes a failure text there. The file name is used only when neither has written
		/// anything.
		/// </summary>
		private void NextiInstallationClick(object sender, System.EventArgs e)
		{
			InstallationPanel.Enabled = false;
			InstallationPanel.Visible = false;
			if (finishedInfo2.Text == "")
			{
				finishedInfo2.ForeColor = System.Drawing.Color.Black;
				finishedInfo2.Text = confirmInstallationFile.Text;
			}
			SuccesfullInstallPanel.Visible = true;
			SuccesfullInstallPanel.Enabled = true;
			button3.Focus();
		}

		/// <summary>
		/// Clears all pages through resetToInitialPanelStatus, then shows the introduction page
		/// again.
		/// </summary>
		private void returnToStartClick(object sender, System.EventArgs e)
		{
			SuccesfullInstallPanel.Enabled = false;
			SuccesfullInstallPanel.Visible = false;
			resetToInitialPanelStatus();
			IntroductionPanel.Visible = true;
			IntroductionPanel.Enabled = true;
			nextIntro.Focus();
		}

		/// <summary>
		/// Restores every page's controls for a fresh run but keeps the install directory. Emptying
		/// the package box fires its validation handler, so the warning is cleared afterwards.
		/// </summary>
		private void resetToInitialPanelStatus()
		{
			rbInstall.Checked = true;
			rbUninstall.Checked = false;
			sourceLabelChooseFile.Text = "";
			nextIChoosePackage.Enabled = false;
			notRPKWarning.Text = "";
			// A CompareTo result of 1 against the empty string is taken to mean the box holds
			// text, which re-enables Next on the directory page.
			if (installDirectoryLabelInstall.Text.CompareTo("") == 1)
			{
				nextIChooseDirectory.Enabled = true;
			}
			else
			{
				nextIChooseDirectory.Enabled = false;
			}
			CurrentInstallingFile.Text = "";
			CurrentInstallingFile.ForeColor = System.Drawing.Color.Black;
			installationProgressBar.Value = 0;
			previousiInstallation.Enabled = true;
			install.Enabled = true;
			nextiInstallation.Enabled = false;
			// The package list is refilled by findPackages on the next visit, so it is emptied
			// here rather than appended to later.
			uninstallPackagesListBox.Items.Clear();
			noPackagesInstalledWarning.Text = "";
			uninstallPackagesListBox.Enabled = true;
			nextUBrowsePackages.Enabled = true;
			previousuUninstallation.Enabled = true;
			uninstall.Enabled = true;
			nextuUninstallation.Enabled = false;
			CurrentUninstallingFile.Text = "";
			UninstallationList.Items.Clear();
			UninstallationList.Enabled = true;
			uninstallProgressBar.Value = 0;
			uninstallInfoLabel.Text = "Press Uninstall to remove them from your computer";
			finishedInfo1.Text = "";
			finishedInfo2.Text = "";
			finishedInfo2.ForeColor = System.Drawing.Color.Black;
		}

		/// <summary>
		/// Puts the install directory page into a searching state: the progress bar replaces the
		/// prompts, the path box is emptied and disabled, and navigation is blocked. The Update
		/// calls repaint at once because the search holds the UI thread.
		/// </summary>
		private void startingInstallSearch()
		{
			installDirectorySearchBar.Visible = true;
			installDirectorySearchBar.Enabled = true;
			// Emptying the box fires chooseInstallDirectoryTextChanged, which also empties the
			// uninstall box.
			installDirectoryLabelInstall.Text = "";
			installDirectoryLabelInstall.Update();
			installDirectoryLabelInstall.Enabled = false;
			installDirectoryLabelInstall.Update();
			informationLabeliChooseDirectory.Visible = false;
			informationLabeliChooseDirectory2.Visible = false;
			automaticSearchLabeliChooseDirectory.Visible = false;
			icfRailSimDirectorySelect.Enabled = false;
			nextIChooseDirectory.Enabled = false;
			previousIChooseDirectory.Enabled = false;
			searchingLabeliChooseDirectory.Visible = true;
			searchingLabeliChooseDirectory.Update();
		}

		/// <summary>
		/// Reverses startingInstallSearch and resets the bar to 0. Next is not enabled here; the
		/// search result or the later validation sets it.
		/// </summary>
		private void endingInstallSearch()
		{
			installDirectorySearchBar.Value = 0;
			installDirectorySearchBar.Enabled = false;
			installDirectorySearchBar.Visible = false;
			installDirectoryLabelInstall.Enabled = true;
			installDirectoryLabelInstall.Update();
			searchingLabeliChooseDirectory.Visible = false;
			informationLabeliChooseDirectory.Visible = true;
			informationLabeliChooseDirectory2.Visible = true;
			automaticSearchLabeliChooseDirectory.Visible = true;
			icfRailSimDirectorySelect.Enabled = true;
			icfAutomaticSearch.Enabled = true;
			previousIChooseDirectory.Enabled = true;
			cancelIChooseDirectory.Enabled = true;
			icfAutomaticSearch.Text = "Automatic Search";
		}

		/// <summary>
		/// The uninstall-page counterpart of startingInstallSearch. The search updates both pages
		/// because they share one directory.
		/// </summary>
		private void startingUninstallSearch()
		{
			uninstallDirectorySearchBar.Visible = true;
			uninstallDirectorySearchBar.Enabled = true;
			uninstallDirectoryLabelInstall.Text = "";
			uninstallDirectoryLabelInstall.Update();
			uninstallDirectoryLabelInstall.Enabled = false;
			uninstallDirectoryLabelInstall.Update();
			informationLabeluChooseDirectory.Visible = false;
			informationLabeluChooseDirectory2.Visible = false;
			automaticSearchLabeluChooseDirectory.Visible = false;
			ucfRailSimDirectorySelect.Enabled = false;
			nextUChooseDirectory.Enabled = false;
			previousUChooseDirectory.Enabled = false;
			searchingLabeluChooseDirectory.Visible = true;
			searchingLabeluChooseDirectory.Update();
		}

		/// <summary>
		/// The uninstall-page counterpart of endingInstallSearch, restoring the prompts and buttons
		/// after a scan.
		/// </summary>
		private void endingUninstallSearch()
		{
			uninstallDirectorySearchBar.Value = 0;
			uninstallDirectorySearchBar.Enabled = false;
			uninstallDirectorySearchBar.Visible = false;
			uninstallDirectoryLabelInstall.Enabled = true;
			searchingLabeluChooseDirectory.Visible = false;
			informationLabeluChooseDirectory.Visible = true;
			informationLabeluChooseDirectory2.Visible = true;
			automaticSearchLabeluChooseDirectory.Visible = true;
			ucfRailSimDirectorySelect.Enabled = true;
			ucfAutomaticSearch.Enabled = true;
			previousUChooseDirectory.Enabled = true;
			cancelUChooseDirectory.Enabled = true;
			ucfAutomaticSearch.Text = "Automatic Search";
		}

		/// <summary>
		/// Scans the C: drive for an install while both directory pages are locked. When several
		/// candidates are found, the one with the earliest write time wins, and its folder goes
		/// into both path boxes. With none, both boxes are emptied and the failure prompts are
		/// shown.
		/// </summary>
		private void setupInstallChooseDirectory(bool install)
		{
			startingInstallSearch();
			startingUninstallSearch();
			Console.WriteLine("Trying to find RailSim directory");
			DirectoryInfo dir = new DirectoryInfo("c:\\");
			FileInfo[] railSimLocation;
			// With depth 0 and limit 7, the root counts as depth 1 and a call reaching depth 7
			// does nothing. So the root and five levels below it are scanned.
			railSimLocation = findRailSimFile(dir, 0, 7);
			
			if (railSimLocation.Length > 0)
			{
				FileInfo chosenFile = railSimLocation[0];
				if (railSimLocation.Length > 1)
				{
					// getEarliestRailSimFile is only needed when more than one candidate exists.
					chosenFile = getEarliestRailSimFile(railSimLocation);
				}
				this.nextIChooseDirectory.Enabled = true;
				this.installDirectoryLabelInstall.Text = chosenFile.DirectoryName;
				confirmInstallationDirectory.Text = chosenFile.DirectoryName;
				// validDirectoryText shows the success prompts on both pages.
				validDirectoryText();
				nextUChooseDirectory.Enabled = true;
				uninstallDirectoryLabelInstall.Text = chosenFile.DirectoryName;
			}
			else
			{
				// Emptying the boxes runs their validation, which disables Next before the failure
				// prompts are written.
				installDirectoryLabelInstall.Text = "";
				uninstallDirectoryLabelInstall.Text = "";
				autoSearchFailureText();
			}
			endingInstallSearch();
			endingUninstallSearch();
			
			Console.WriteLine("Finished trying to find RailSim directory");
		}

		/// <summary>
		/// Returns the file with the oldest LastWriteTime. Only a strictly earlier time (CompareTo
		/// returns -1) replaces the current choice, so a tie keeps the earlier array entry. The
		/// array must not be empty.
		/// </summary>
		private FileInfo getEarliestRailSimFile(FileInfo[] railSimFiles)
		{
			DateTime earliest = railSimFiles[0].LastWriteTime;
			FileInfo chosenFile = railSimFiles[0];
			for (int i = 1; i < railSimFiles.Length; i++)
			{
				if (railSimFiles[i].LastWriteTime.CompareTo(earliest) == -1)
				{
					Console.WriteLine("Success");
					chosenFile = railSimFiles[i];
					earliest = railSimFiles[i].LastWriteTime;
				}
				else
				{
					Console.WriteLine("Failure");
				}
			}
			return chosenFile;
		}

		/// <summary>
		/// A recursive, depth-limited search. It returns the expected executable of each folder
		/// that also has plugins\GameManager.rsp or Content\Routes.xml; a folder with both markers
		/// is returned twice. DoEvents keeps the window responsive. A folder that denies access is
		/// abandoned at that point, and only the matches found before it are kept.
		/// </summary>
		private FileInfo[] findRailSimFile(DirectoryInfo dir, int currentDepth, int depthLimit)
		{
			
			Application.DoEvents();
			if (allowAutoSearch == false)
			{
				return new FileInfo[0];
			}
			FileInfo[] railSimFileLocation = new FileInfo[0];
			// Depth is counted on entry, so the first call sees 1. Recursion ends when the counter
			// equals depthLimit.
			currentDepth = currentDepth + 1;
			if (currentDepth != depthLimit)
			{
				try
				{
					// Files are checked before subfolders, so a folder's own match comes ahead of
					// matches found deeper down.
					FileInfo[] fileList = dir.GetFiles();
					for (int i = 0; i < fileList.Length; i++)
					{
						if (fileList[i].Name == "RailSim.exe")
						{
							DirectoryInfo[] railSimSubDirecotry = dir.GetDirectories();
							for (int j = 0; j < railSimSubDirecotry.Length; j++)
							{
								if (railSimSubDirecotry[j].Name == "plugins")
								{
									Console.WriteLine("plugins found - checking for GameManager.rsp");
									Console.WriteLine(railSimSubDirecotry[j].FullName);
									FileInfo[] railSimPluginsSubList  = railSimSubDirecotry[j].GetFiles();
									for (int k = 0; k < railSimPluginsSubList.Length; k++)
									{
										if (railSimPluginsSubList[k].Name == "GameManager.rsp")
										{
											// The executable's FileInfo is recorded, not the
											// marker file. Its DirectoryName is what callers write
											// into the path boxes.
											railSimFileLocation = addFile(railSimFileLocation, fileList[i]);
											Console.Write("GameManager.rsp found - adding file - ");
											Console.WriteLine(railSimPluginsSubList[k].FullName);
										}
									}
								}
								if (railSimSubDirecotry[j].Name == "Content")
								{
									Console.WriteLine("Content found - checking for Routes.xml");
									Console.WriteLine(railSimSubDirecotry[j].FullName);
									FileInfo[] railSimContentSubList  = railSimSubDirecotry[j].GetFiles();
									for (int k = 0; k < railSimContentSubList.Length; k++)
									{
										if (railSimContentSubList[k].Name == "Routes.xml")
										{
											railSimFileLocation = addFile(railSimFileLocation, fileList[i]);
											Console.Write("Routes.xml found - adding file - ");
											Console.WriteLine(railSimContentSubList[k].FullName);
										}
									}
								}
							}
							Console.Write("FILE FOUND at - ");
							Console.WriteLine(fileList[i].FullName);
						}
						Application.DoEvents();
					}
					DirectoryInfo[] subDirectoryList = dir.GetDirectories();
					// At the top level, the bars' maximum is the number of root subfolders. One
					// step is taken at the start and one after each subfolder, so 10 subfolders
					// give 11 steps against a maximum of 10, which the bar clamps.
					if (currentDepth == 1)
					{
						this.installDirectorySearchBar.Maximum = subDirectoryList.Length;
						this.installDirectorySearchBar.Step = 1;
						this.installDirectorySearchBar.PerformStep();
						this.uninstallDirectorySearchBar.Maximum = subDirectoryList.Length;
						this.uninstallDirectorySearchBar.Step = 1;
						this.uninstallDirectorySearchBar.PerformStep();
					}
					for (int i = 0; i < subDirectoryList.Length; i++)
					{
						// Each subfolder's matches are appended after those already found.
						railSimFileLocation = addFileList(railSimFileLocation,findRailSimFile(subDirectoryList[i], currentDepth, depthLimit));
						if (currentDepth == 1)
						{
							this.installDirectorySearchBar.PerformStep();
							this.uninstallDirectorySearchBar.PerformStep();
						}
					}
				}
				catch (UnauthorizedAccessException)
				{
					// Access denied on GetFiles or GetDirectories ends the scan of this folder,
					// keeping what was collected before the exception.
					Console.WriteLine("UnauthorizedAccessException thrown");
				}
			}
			// Checked again after the recursion, so turning the flag off mid-scan discards partial
			// results all the way up.
			if (allowAutoSearch == false)
			{
				return new FileInfo[0];
			}
			return railSimFileLocation;
		}

		/// <summary>
		/// Returns a new array with the first list followed by the second. Neither input is
		/// changed.
		/// </summary>
		private FileInfo[] addFileList(FileInfo[] railSimFileLocation, FileInfo[] additionalLocations)
		{
			FileInfo[] newList = new FileInfo[railSimFileLocation.Length + additionalLocations.Length];
			for (int i = 0; i < railSimFileLocation.Length; i++)
			{
				newList[i] = railSimFileLocation[i];
			}
			for (int i = 0; i < additionalLocations.Length; i++)
			{
				newList[i + railSimFileLocation.Length] = additionalLocations[i];
			}
			return newList;
		}

		/// <summary>
		/// Returns a new array one element longer, with file at the end.
		/// </summary>
		private FileInfo[] addFile(FileInfo[] railSimFileLocation, FileInfo file)
		{
			FileInfo[] newList = new FileInfo[railSimFileLocation.Length + 1];
			for (int i = 0; i < railSimFileLocation.Length; i++)
			{
				newList[i] = railSimFileLocation[i];
			}
			newList[newList.Length - 1] = file;
			return newList;
		}

		/// <summary>
		/// Decides whether a folder is a valid install: it must contain plugins\GameManager.rsp or
		/// Content\Routes.xml. The folder's full path is written back into the install box, which
		/// its handler mirrors into the uninstall box. A valid folder enables both directory Next
		/// buttons and shows the success prompts. Otherwise Next is disabled and errors chooses
		/// between error prompts and clearing every directory text. A missing folder raises
		/// DirectoryNotFoundException from GetDirectories and takes the same invalid path.
		/// </summary>
		private void manualDirectoryChoice(DirectoryInfo dir, bool errors)
		{
			bool isRailSimDirectory = false;
			try
			{
				DirectoryInfo[] railSimSubDirecotry = dir.GetDirectories();
				for (int j = 0; j < railSimSubDirecotry.Length; j++)
				{
					if (railSimSubDirecotry[j].Name == "plugins")
					{
						Console.WriteLine("plugins found - checking for GameManager.rsp");
						Console.WriteLine(railSimSubDirecotry[j].FullName);
						FileInfo[] railSimPluginsSubList  = railSimSubDirecotry[j].GetFiles();
						for (int k = 0; k < railSimPluginsSubList.Length; k++)
						{
							if (railSimPluginsSubList[k].Name == "GameManager.rsp")
							{
								isRailSimDirectory = true;
								// break leaves only the inner file loop. The outer loop keeps
								// checking the remaining subfolders.
								break;
							}
						}
					}
					if (railSimSubDirecotry[j].Name == "Content")
					{
						Console.WriteLine("Content found - checking for Routes.xml");
						Console.WriteLine(railSimSubDirecotry[j].FullName);
						FileInfo[] railSimContentSubList  = railSimSubDirecotry[j].GetFiles();
						for (int k = 0; k < railSimContentSubList.Length; k++)
						{
							if (railSimContentSubList[k].Name == "Routes.xml")
							{
								isRailSimDirectory = true;
								break;
							}
						}
					}
				}
				
				// FullName is absolute, so a relative entry is rewritten to its resolved path.
				// Because the text changes, chooseInstallDirectoryTextChanged runs again with the
				// new value.
				installDirectoryLabelInstall.Text = dir.FullName;
				if (isRailSimDirectory == true)
				{
					nextIChooseDirectory.Enabled = true;
					nextUChooseDirectory.Enabled = true;
					validDirectoryText();
				}
				else
				{
					if (errors == true)
					{
						notRailSimDirectoryText();
					}
					else
					{
						clearText();
					}
					invalidDirectorySetup();
					Console.WriteLine("Selected Directory is not a RailSim directory structure");
				}
			}
			catch (DirectoryNotFoundException)
			{
				// Next is disabled first. Then an empty box with errors on shows the starting
				// prompts in red, a non-empty box reports a missing folder, and with errors off
				// everything is cleared.
				invalidDirectorySetup();
				if (installDirectoryLabelInstall.Text == "" && errors != false)
				{
					noTextText();
				}
				else if (errors == true)
				{
					invalidDirectoryText();
				}
				else
				{
					clearText();
				}
			}
		}

		/// <summary>
		/// Mirrors every edit into the uninstall box and validates it. The DirectoryInfo
		/// constructor throws for an empty or malformed path. The catch handles those cases by
		/// disabling Next and showing either the empty-box or the missing-folder prompts.
		/// </summary>
		private void chooseInstallDirectoryTextChanged(object sender, System.EventArgs e)
		{
			uninstallDirectoryLabelInstall.Text = installDirectoryLabelInstall.Text;
			try
			{
				DirectoryInfo dir = new DirectoryInfo(installDirectoryLabelInstall.Text);
				manualDirectoryChoice(dir,true);
			}
			catch
			{
				Console.WriteLine();
				Console.WriteLine("no file");
				Console.WriteLine();
				invalidDirectorySetup();
				if (installDirectoryLabelInstall.Text == "")
				{
					noTextText();
				}
				else
				{
					invalidDirectoryText();
				}
			}
		}

		/// <summary>
		/// Mirrors uninstall-box edits into the install box, with the same validation and error
		/// handling as chooseInstallDirectoryTextChanged.
		/// </summary>
		private void chooseUninstallDirectoryTextChanged(object sender, System.EventArgs e)
		{
			installDirectoryLabelInstall.Text = uninstallDirectoryLabelInstall.Text;
			try
			{
				DirectoryInfo dir = new DirectoryInfo(uninstallDirectoryLabelInstall.Text);
				manualDirectoryChoice(dir,true);
			}
			catch
			{
				invalidDirectorySetup();
				if (uninstallDirectoryLabelInstall.Text == "")
				{
					noTextText();
				}
				else
				{
					invalidDirectoryText();
				}
			}
		}

		/// <summary>
		/// Both directory pages share one validation state, so their Next buttons are disabled
		/// together.
		/// </summary>
		private void invalidDirectorySetup()
		{
			nextIChooseDirectory.Enabled = false;
			nextUChooseDirectory.Enabled = false;
		}

		/// <summary>
		/// Installs one package in two passes over the zip. The first pass counts entries and
		/// passes each ScenarioInfo.xml and Route.xml entry to addToXML or createNewXML, which
		/// merge its records into Scenarios.xml or Content\Routes.xml and return the IDs it
		/// carries. The second pass extracts every other entry whose resolved path lies inside
		/// installDestination. The IDs, the entry count and each extracted path form the .inf
		/// record that uninstallPackage reads back. Finally, every Blueprints.pak below the install
		/// folder is deleted.
		/// </summary>
		private void installPackage(FileInfo zipFileName, string installDestination)
		{
			// Replaces the last four characters of the package name, so MyLine.rpk yields
			// MyLine.inf.
			string uninstallInfoFileName = zipFileName.Name.Substring(0, zipFileName.Name.Length-4) + UNINSTALL_FILE_EXTENSION;
			CurrentInstallingFile.ForeColor = System.Drawing.Color.Black;
			// The record folder is created on the first install into this directory.
			if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			}
			// Opened to overwrite, with Unicode encoding, so reinstalling a package replaces its
			// record.
			StreamWriter uninstallInfo = new StreamWriter(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION + "\\" + uninstallInfoFileName, false, System.Text.Encoding.Unicode);
			bool isRoute = false;
		    // This is the first-pass reader. A ZipInputStream only moves forward, so it is closed
		    // and a second stream is opened on the same file for extraction.
		    ICSharpCode.SharpZipLib.Zip.ZipInputStream firstFileClass = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(zipFileName.FullName));
			int zipFileLength = 0;
			ICSharpCode.SharpZipLib.Zip.ZipEntry firstFile;
			string[] packageIDs = new string[0];
			string[] scenarioIDs = new string[0];
			string[] scenarioRouteIDs = new string[0];
			Console.WriteLine("Looping through file now");
			CurrentInstallingFile.Text = "Adding Game Framework";
			CurrentInstallingFile.Update();
			// The entry count is not known yet, so a fixed maximum of 20 with one step shows that
			// work has started.
			installationProgressBar.Maximum = 20;
			installationProgressBar.Step = 1;
			installationProgressBar.PerformStep();
			while ((firstFile = firstFileClass.GetNextEntry()) != null)
			{
				// Keeps the window responsive while the first pass runs on the UI thread.
				Application.DoEvents();
				zipFileLength++;
				// A scenario entry is used only if the Scenarios.xml next to it resolves inside
				// installDestination. The target's path is the entry name with ScenarioInfo.xml
				// replaced by Scenarios.xml.
				if (firstFile.Name.Length >= 16 && firstFile.Name.Substring(firstFile.Name.Length - 16, 16) == "ScenarioInfo.xml" && isInsideInstallFolder(installDestination, installDestination + firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml"))
				{
					// An existing Scenarios.bin means records are merged into the current file.
					// Otherwise a new Scenarios.xml is written from this entry alone.
					if (File.Exists(installDestination + "\\" + firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.bin"))
					{
						string[] packageScenarioIDs = addToXML(firstFile, installDestination, firstFileClass, "\t\t<cScenarioProperties d:id=\"", firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml", true);
						string[] packageScenarioRouteIDs = new string[packageScenarioIDs.Length];
						// Takes the 36 characters before the separator that precedes
						// ScenarioInfo.xml, which is the name of the folder holding the entry. For
						// a 70-character name those are characters 17 to 52. Every scenario ID
						// from this entry is paired with it.
						string routeID = firstFile.Name.Substring(firstFile.Name.Length - 53,36);
						for (int i = 0; i < packageScenarioIDs.Length; i++)
						{
							packageScenarioRouteIDs[i] = routeID;
						}
						// These are parallel arrays: scenarioIDs[i] belongs to the route in
						// scenarioRouteIDs[i], and the pair is written together as one ID line.
						scenarioIDs      = concatenateLists(scenarioIDs, packageScenarioIDs);
						scenarioRouteIDs = concatenateLists(scenarioRouteIDs, packageScenarioRouteIDs);
					}
					else
					{
						string[] packageScenarioIDs = createNewXML(firstFile, installDestination, firstFileClass, firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml", true);
						string[] packageScenarioRouteIDs = new string[packageScenarioIDs.Length];
						string routeID = firstFile.Name.Substring(firstFile.Name.Length - 53,36);
						for (int i = 0; i < packageScenarioIDs.Length; i++)
						{
							packageScenarioRouteIDs[i] = routeID;
						}
						scenarioIDs      = concatenateLists(scenarioIDs, packageScenarioIDs);
						scenarioRouteIDs = concatenateLists(scenarioRouteIDs, packageScenarioRouteIDs);
					}
				}
				else if (firstFile.Name.Length > 10 && firstFile.Name.Substring(firstFile.Name.Length - 9, 9) == "Route.xml")
				{
					// Routes.xml is handled as plain XML with no serz.exe step (scenario false).
					// It is merged if present and created otherwise. Each Route.xml entry's IDs
					// replace those from any earlier one.
					if (File.Exists(installDestination + "\\Content\\Routes.xml"))
					{
						packageIDs = addToXML(firstFile, installDestination, firstFileClass, "\t\t<cRouteProperties d:id=\"", "\\Content\\Routes.xml", false);
					}
					else
					{
						packageIDs = createNewXML(firstFile, installDestination, firstFileClass, "\\Content\\Routes.xml", false);
					}
					isRoute = true;
				}
			}
			Console.WriteLine("Loop finished");

			Console.WriteLine("IDNO " + packageIDs.Length);
			// The record layout is: IDNO n, then n lines of ID <id>; SCENARIOIDNO m, then m lines
			// of ID <scenario id> <route id>; the entry count; then one path per extracted file.
			// uninstallPackage parses these prefixes in exactly this order.
			uninstallInfo.WriteLine("IDNO " + packageIDs.Length);
			for (int i = 0; i < packageIDs.Length; i++)
			{
				Console.WriteLine("ID " + packageIDs[i]);
				uninstallInfo.WriteLine("ID " + packageIDs[i]); 
			}
			Console.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
			uninstallInfo.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
			for (int i = 0; i < scenarioIDs.Length; i++)
			{
				Console.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]); 
				uninstallInfo.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]); 
			}
			firstFileClass.Close();
			// The second-pass reader starts again from the first entry.
			ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(zipFileName.FullName));
			if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			}
			// The maximum is n + 1 + (n + 1) / 20, and the bar starts at (n + 1) / 20 plus one
			// step, so one step per entry lands on the maximum. For example, n = 39 gives a
			// maximum of 42 and a start of 2, which is 3 after the step and 42 after 39 entries.
			installationProgressBar.Maximum = zipFileLength + 1 + (zipFileLength+1) / 20;
            installationProgressBar.Step = 1;
			installationProgressBar.Value = (zipFileLength + 1) / 20;
			installationProgressBar.PerformStep();

			int fileCounter = 0;

			Console.WriteLine("UNZIPPING FILE");
			Console.WriteLine(zipFileLength + " files");
			Console.WriteLine();
			// This count covers all entries, including skipped and merged ones. uninstallPackage
			// uses it only to size its progress bar.
			uninstallInfo.WriteLine(zipFileLength);

		    ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
			while ((theEntry = s.GetNextEntry()) != null) 
			{
				// isInsideInstallFolder resolves the joined path. An entry resolving outside
				// installDestination is neither written nor recorded.
				if (!isInsideInstallFolder(installDestination, installDestination + "\\" + theEntry.Name))
				{
					Console.WriteLine("Skipping " + theEntry.Name);
				}
				else if (!(theEntry.Name.Length >= 9 && theEntry.Name.Substring(theEntry.Name.Length - 9, 9) == "Route.xml") && !(theEntry.Name.Length >= 16 && theEntry.Name.Substring(theEntry.Name.Length - 16, 16) == "ScenarioInfo.xml" ))
				{
					fileCounter++;
					Console.WriteLine(theEntry.Name);
					string fileDerectory = theEntry.Name;
					// Names over 67 characters are shortened for display. The last segment is
					// kept, earlier segments are prepended from the end while the running length
					// plus the next segment stays under 64, and ... goes in front. For example, a
					// 20-character name with a 30-character folder before it keeps that folder (20
					// + 30 = 50), then stops at a 36-character one (51 + 36 = 87).
					if (fileDerectory.Length > 67)
					{
						string[] path = breakDownPath(fileDerectory);
						fileDerectory = path[path.Length - 1];
						for (int i = path.Length - 2; i >=0; i--)
						{
							if (fileDerectory.Length + path[i].Length >= 64)
							{
								break;
							}
							else
							{
								fileDerectory = "\\" + path[i] + fileDerectory;
							}
						}
						fileDerectory = "..." + fileDerectory;
					}
					CurrentInstallingFile.Text = "Installing " + fileDerectory;
					CurrentInstallingFile.Update();
					string directoryName = Path.GetDirectoryName(theEntry.Name);
					string fileName      = Path.GetFileName(theEntry.Name);
					// This is the line uninstallPackage later tests with File.Exists and deletes.
					uninstallInfo.WriteLine(installDestination + directoryName + "\\" + fileName);
					// Creates the entry's folder chain. An entry that names only a folder has an
					// empty file name and produces no file.
					if (directoryName.Length > 0)
					{
						Directory.CreateDirectory(installDestination + "\\" + directoryName);
					}
					if (fileName != String.Empty)
					{
						// Copies the current entry's data in 2048-byte chunks until Read returns 0
						// at the end of the entry.
						using (FileStream streamWriter = File.Create(installDestination + "\\" + theEntry.Name))
						{
							int size = 2048;
							byte[] data = new byte[2048];
							while (true) 
							{
								size = s.Read(data, 0, data.Length);
								if (size > 0)
								{
									streamWriter.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					Console.WriteLine("FOUND ROUTE OR SCENARIO");
				}
				installationProgressBar.PerformStep();
				// The bar steps once per entry, whether the entry was extracted, skipped or
				// merged.
				Application.DoEvents();
			}
			s.Close();
			Console.WriteLine(isRoute);
			installationProgressBar.Value = installationProgressBar.Maximum;
			Console.WriteLine("FINISHED UNZIPPING");
			Console.WriteLine(fileCounter + " files");
			CurrentInstallingFile.Text = "Installation Complete";
			// The record is closed only after both passes, so it also lists the extracted paths.
			uninstallInfo.Close();
			finishedInfo1.Text = zipFileName.Name;
			// A serz.exe failure message written during the merge is left in place instead of the
			// success text.
			if (finishedInfo2.Text == "")
			{
				finishedInfo2.ForeColor = System.Drawing.Color.Black;
				finishedInfo2.Text = "has been succesfully installed!";
			}
			// Deletes every Blueprints.pak anywhere below the install folder, not only those that
			// came with this package.
			DeleteAllBlueprintsPak(installDestination);
		}

		/// <summary>
		/// Returns a new array holding list followed by list2, so [a] and [b, c] give [a, b, c].
		/// </summary>
		private string[] concatenateLists(string[] list, string[] list2)
		{
			string[] newList = new string[list.Length + list2.Length];
			for (int i = 0; i < list.Length; i++)
			{
				newList[i] = list[i];
			}
			for (int i = list.Length; i < (list.Length + list2.Length); i++)
			{
				newList[i] = list2[i - list.Length];
			}
			return newList;
		}

		/// <summary>
		/// Merges one package entry into an existing XML file and returns the IDs the entry
		/// declares. For scenarios, serz.exe is first run on the .bin next to the target before the
		/// .xml is read. The file's lines are grouped into blocks, each starting at a line that
		/// begins with startTag and carrying a 36-character ID seven lines below. Blocks whose ID
		/// the package declares are dropped, the rest are written back between the three header
		/// lines and two footer lines, and the entry's records are appended. For scenarios,
		/// serz.exe is then run on the .xml and the .xml is deleted.
		/// </summary>
		private string[] addToXML(ICSharpCode.SharpZipLib.Zip.ZipEntry file, string installDestination, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipFile, string startTag, string fileDetails, bool scenario)
		{
			if (scenario)
			{
				// fileDetails ends in xml, so replacing its last three characters gives the .bin
				// path; \x\Scenarios.xml becomes \x\Scenarios.bin.
				string packageLocationBin = installDestination + fileDetails.Substring(0,fileDetails.Length - 3) + "bin";
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				// Without the .bin, nothing is merged and no IDs are returned.
				if (!File.Exists(packageLocationBin))
				{
					return new string[0];
				}
				// serz.exe is looked for next to this program first, then in the folder in the
				// install path box. If neither has it, a red failure message goes to finishedInfo2
				// and the merge is skipped.
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
				}
				else if (File.Exists(installDirectoryLabelInstall.Text + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDirectoryLabelInstall.Text + "\\serz.exe";
				}
				else
				{
					finishedInfo2.ForeColor = System.Drawing.Color.Red;
					finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
					return new string[0];
				}
				if (File.Exists(packageLocationBin))
				{
					runSERZ.Start();
					runSERZ.WaitForExit();
				}
			}

			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			// The whole file is read into memory as lines before parsing. The same path is
			// rewritten below.
			StreamReader sr = new StreamReader(installDestination + fileDetails);
			string[] installationLines = new string[0];
			idLocation[] revisedIDLocation = new idLocation[0];
			
			string lineadd;
			while ((lineadd = sr.ReadLine()) != null)
			{
				installationLines = addXMLLine(installationLines, lineadd);
			}
			sr.Close();
			string startGUIDTag = "\t\t\t\t\t<DevString d:type=\"cDeltaString\">";
			// Scanning starts after the three header lines and stops before the two footer lines.
			// The ID is read from the line seven below each start tag, using fixed tab indentation
			// and the DevString tag.
			for (int lineNumber = 3; lineNumber < installationLines.Length - 2; lineNumber++)
			{
				
				Application.DoEvents();
				if (installationLines[lineNumber].Length > startTag.Length && installationLines[lineNumber].Substring(0, startTag.Length) == startTag)
				{
					if (installationLines[lineNumber + 7].Substring(0,startGUIDTag.Length) == startGUIDTag)
					{
						// The 36 characters right after the DevString tag become the block's ID,
						// and the start-tag line is its first line.
						revisedIDLocation = addID(revisedIDLocation, installationLines[lineNumber + 7].Substring(startGUIDTag.Length, 36), lineNumber);
					}
					else
					{
						Console.WriteLine("GUID TAG NOT FOUND"); 
					}
				}
			}
			if (revisedIDLocation.Length > 0)
			{
				revisedIDLocation[revisedIDLocation.Length-1].end = installationLines.Length - 3;
			}
			Console.WriteLine(installDestination + fileDetails);
			// Opening the writer truncates the file; the lines to keep are already in memory.
			StreamWriter udpatedRouteFile = new StreamWriter(installDestination + fileDetails);
			int bytesRead = 0;
			byte[] recordData = new byte[40];
			byte[] idLength     = new byte[2];

			// The entry data is laid out as two bytes whose first byte is the ID count, then 37
			// bytes per ID of which the first 36 form the ID, then the XML records to append.
			bytesRead = zipFile.Read(idLength,0,idLength.Length);
			try
			{
				if (bytesRead > 0)
				{
					// Only the first byte of the pair is used, so the count runs from 0 to 255.
					int idNo = idLength[0];
					packageIDs = new string[idNo];
					for (int i = 0; i < idNo; i++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for(int j = 0; j < idChars.Length; j++)
						{
							// Each byte becomes one char, so the IDs are taken as single-byte
							// text.
							idChars[j] = (char)idBytes[j];
						}
						packageIDs[i] = new String(idChars);
					}
					
					idLocation[] updatedIDLocation = new idLocation[0];
					for (int i = 0; i < revisedIDLocation.Length; i++)
					{
						// Existing blocks for IDs in this package are dropped, so reinstalling a
						// package replaces its records instead of duplicating them.
						if (!contains(packageIDs, revisedIDLocation[i]))
						{
							updatedIDLocation = addID(updatedIDLocation, revisedIDLocation[i]);
						}
					}
					// The three header lines go back out unchanged, followed by the kept blocks in
					// their original order.
					udpatedRouteFile.WriteLine(installationLines[0]);
					udpatedRouteFile.WriteLine(installationLines[1]);
					udpatedRouteFile.WriteLine(installationLines[2]);
					for (int i = 0; i < updatedIDLocation.Length; i++)
					{
						for (int j = updatedIDLocation[i].start; j <= updatedIDLocation[i].end; j++)
						{
							udpatedRouteFile.WriteLine(installationLines[j]);
						}
					}
					// Copies the rest of the entry 40 bytes at a time, one byte per char. A short
					// final chunk is padded: with 25 bytes read, positions 0-24 hold data, 25-38
					// become spaces (32) and 39 a line feed (10).
					while ((bytesRead = zipFile.Read(recordData, 0, recordData.Length)) > 0)
					{
						Application.DoEvents();
						if (bytesRead < recordData.Length)
						{
							for (int j = bytesRead; j < recordData.Length - 1;	 j++)
							{
								recordData[j] = 32;
							}
							recordData[recordData.Length - 1] = 10;
						}
						char[] recordChars = new char[recordData.Length];
						for(int i = 0; i < recordData.Length; i++)
						{
							recordChars[i] = (char)recordData[i];
							Console.Write(recordChars[i]);
						}
						Console.WriteLine();
						udpatedRouteFile.Write(recordChars);
					}
					// The two footer lines close the file after the appended records.
					udpatedRouteFile.WriteLine(installationLines[installationLines.Length - 2]);
					udpatedRouteFile.WriteLine(installationLines[installationLines.Length - 1]);
				}
			}
			finally
			{
				// finally closes the writer even when reading the entry data throws.
				udpatedRouteFile.Close();
			}
			// serz.exe is run on the rewritten .xml, and the .xml is deleted afterwards whether or
			// not the tool was found.
			if (scenario)
			{
				string packageLocationBin = installDestination + fileDetails;
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else if (File.Exists(installDirectoryLabelInstall.Text + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDirectoryLabelInstall.Text + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else 
				{
					finishedInfo2.ForeColor = System.Drawing.Color.Red;
					finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
				}
				if (File.Exists(packageLocationBin))
				{
					File.Delete(packageLocationBin);
				}
			}
			return packageIDs;
		}
		
		/// <summary>
		/// Writes a new XML file that holds only the entry's records between a fixed three-line
		/// header and two-line footer, and returns the entry's IDs. It creates the target folder if
		/// needed and reads the entry data in the same layout as addToXML. For scenarios, serz.exe
		/// is then run on the new .xml and the .xml is deleted.
		/// </summary>
		private string[] createNewXML(ICSharpCode.SharpZipLib.Zip.ZipEntry file, string installDestination, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipFile, string fileDetails, bool scenario)
		{
			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			Console.WriteLine(installDestination + fileDetails);
			FileInfo newDirectory = new FileInfo(installDestination + fileDetails);
			if (!Directory.Exists(newDirectory.DirectoryName))
			{
				Directory.CreateDirectory(newDirectory.DirectoryName);
			}
			// Creating the writer replaces any file already at this path.
			StreamWriter newRouteXML = new StreamWriter(installDestination + fileDetails);
			int bytesRead = 0;
			byte[] recordData = new byte[40];
			byte[] idLength = new byte[2];
			bytesRead = zipFile.Read(idLength,0,idLength.Length);
			try
			{
				if (bytesRead > 0)
				{
					int idNo = idLength[0];
					packageIDs = new string[idNo];
					for (int i = 0; i < idNo; i++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for(int j = 0; j < idChars.Length; j++)
						{
							idChars[j] = (char)idBytes[j];
						}
						packageIDs[i] = new String(idChars);
					}
					
					// The three header lines and two footer lines match what addToXML and
					// removeXML skip over and write back.
					newRouteXML.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
					newRouteXML.WriteLine("<cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"356721456\">");
					newRouteXML.WriteLine("\t<Record>");
					while ((bytesRead = zipFile.Read(recordData, 0, recordData.Length)) > 0)
					{
						Application.DoEvents();
						if (bytesRead < recordData.Length)
						{
							for (int j = bytesRead; j < recordData.Length - 1;	 j++)
							{
								recordData[j] = 32;
							}
							recordData[recordData.Length - 1] = 10;
						}
						char[] recordChars = new char[recordData.Length];
						for(int i = 0; i < recordData.Length; i++)
						{
							recordChars[i] = (char)recordData[i];
							Console.Write(recordChars[i]);
						}
						Console.WriteLine();
						newRouteXML.Write(recordChars);
					}
					newRouteXML.WriteLine("\t</Record>");
					newRouteXML.WriteLine("</cRecordSet>");
				}
			}
			finally
			{
				newRouteXML.Close();
			}
			// Same tool lookup order as addToXML: next to this program, then the folder in the
			// install path box. If neither has it, the failure message is set.
			if (scenario)
			{
				string packageLocationBin = installDestination + fileDetails;
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else if (File.Exists(installDirectoryLabelInstall.Text + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDirectoryLabelInstall.Text + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else
				{
					finishedInfo2.ForeColor = System.Drawing.Color.Red;
					finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
				}
				if (File.Exists(packageLocationBin))
				{
					File.Delete(packageLocationBin);
				}
			}
			return packageIDs;
		}

		/// <summary>
		/// Appends by copying into an array one element longer. It serves any string list, not only
		/// XML lines.
		/// </summary>
		private string[] addXMLLine(string[] routesXML, string nextLine)
		{
			string[] newRoutesXML = new string[routesXML.Length+1];
			for (int i = 0; i < routesXML.Length; i++)
			{
				newRoutesXML[i] = routesXML[i];
			}
			newRoutesXML[newRoutesXML.Length - 1] = nextLine;
			return newRoutesXML;
		}

		/// <summary>
		/// Describes one record block in a loaded XML file: its 36-character ID and its first and
		/// last line indexes, both inclusive.
		/// </summary>
		struct idLocation
		{
			public string id;
			public int start;
			public int end;
			
		}

		/// <summary>
		/// A linear search that compares each package ID with the block's ID using ordinal string
		/// equality.
		/// </summary>
		private bool contains(string[] packageIDs, idLocation id)
		{
			for (int i = 0; i < packageIDs.Length; i++)
			{
				if (packageIDs[i] == id.id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends a new block starting at idLine. Before copying, the previous last block's end is
		/// set to idLine - 1 in the caller's array, so each block closes when the next opens. The
		/// new block's end stays 0 until the next call or the caller sets it.
		/// </summary>
		private idLocation[] addID(idLocation[] ids, string idNo, int idLine)
		{
			idLocation[] newIDLocation = new idLocation[ids.Length+1];
			if (ids.Length > 0)
			{
				ids[ids.Length-1].end = idLine-1;
			}
			for (int i = 0; i < ids.Length; i++)
			{
				newIDLocation[i] = ids[i];
			}
			newIDLocation[newIDLocation.Length-1] = new idLocation();
			newIDLocation[newIDLocation.Length-1].id    = idNo;
			newIDLocation[newIDLocation.Length-1].start = idLine;
			return newIDLocation;
		}

		/// <summary>
		/// Appends a copy of an already complete block, keeping its start and end.
		/// </summary>
		private idLocation[] addID(idLocation[] revisedIDLocation, idLocation id)
		{
			idLocation[] newIDLocation = new idLocation[revisedIDLocation.Length+1];
			for (int i = 0; i < revisedIDLocation.Length; i++)
			{
				newIDLocation[i] = revisedIDLocation[i];
			}
			newIDLocation[newIDLocation.Length-1] = id;
			return newIDLocation;
		}

		/// <summary>
		/// Splits at each backslash or at the platform separator. Adjacent separators give an empty
		/// segment and a leading separator gives an empty first segment, while a trailing separator
		/// adds none. For example, C:\a\b.exe gives C:, a and b.exe, and \x gives an empty segment
		/// followed by x.
		/// </summary>
		private string[] breakDownPath(string path)
		{
			string[] lineParse = new string[0];
			int last = 0;
			for (int cutter = 0; cutter < path.Length; cutter++)
			{
				if (path[cutter].CompareTo('\\') == 0 || path[cutter] == Path.DirectorySeparatorChar)
				{
					lineParse = addXMLLine(lineParse, path.Substring(last,cutter - last));
					last = cutter + 1;
				}
			}
			// Adds the text after the last separator, if there is any.
			if (last < path.Length)
			{
				lineParse = addXMLLine(lineParse, path.Substring(last, path.Length - last));
			}
			return lineParse;
		}

		#region Uninstall Choose Directory Events


		/// <summary>
		/// Copies the uninstall path into the install box so both flows keep the directory, then
		/// returns to the introduction page.
		/// </summary>
		private void PreviousUChooseDirectoryClick(object sender, System.EventArgs e)
		{
			UninstallChooseDirectoryPanel.Enabled = false;
			UninstallChooseDirectoryPanel.Visible = false;
			installDirectoryLabelInstall.Text = uninstallDirectoryLabelInstall.Text;
			IntroductionPanel.Visible = true;
			IntroductionPanel.Enabled = true;
			nextIntro.Focus();
		}

		/// <summary>
		/// The Automatic Search button on the uninstall page reruns the registry lookup.
		/// </summary>
		private void setupUninstallChooseDirectoryClick(object sender, System.EventArgs e)
		{
			findRailSim();
		}

		/// <summary>
		/// Checks the chosen folder for the same markers as manualDirectoryChoice, but only writes
		/// the path into the uninstall box. That write fires chooseUninstallDirectoryTextChanged,
		/// which runs manualDirectoryChoice and sets the Next buttons. A folder without markers
		/// also shows the not-found prompts.
		/// </summary>
		private void ufcRailSimDirectorySelectClick(object sender, System.EventArgs e)
		{
			Console.WriteLine("Directory Browser Opened");
			if(iRailSimDirectoryBrowser.ShowDialog() != DialogResult.Cancel)
			{
				string inputDirectory = iRailSimDirectoryBrowser.SelectedPath;
				bool isRailSimDirectory = false;
				DirectoryInfo dir = new DirectoryInfo(inputDirectory);
				DirectoryInfo[] railSimSubDirecotry = dir.GetDirectories();
				for (int j = 0; j < railSimSubDirecotry.Length; j++)
				{
					if (railSimSubDirecotry[j].Name == "plugins")
					{
						Console.WriteLine("plugins found - checking for GameManager.rsp");
						Console.WriteLine(railSimSubDirecotry[j].FullName);
						FileInfo[] railSimPluginsSubList  = railSimSubDirecotry[j].GetFiles();
						for (int k = 0; k < railSimPluginsSubList.Length; k++)
						{
							if (railSimPluginsSubList[k].Name == "GameManager.rsp")
							{
								isRailSimDirectory = true;
								break;
							}
						}
					}
					if (railSimSubDirecotry[j].Name == "Content")
					{
						Console.WriteLine("Content found - checking for Routes.xml");
						Console.WriteLine(railSimSubDirecotry[j].FullName);
						FileInfo[] railSimContentSubList  = railSimSubDirecotry[j].GetFiles();
						for (int k = 0; k < railSimContentSubList.Length; k++)
						{
							if (railSimContentSubList[k].Name == "Routes.xml")
							{
								isRailSimDirectory = true;
								break;
							}
						}
					}
				}
				if (isRailSimDirectory == true)
				{
					uninstallDirectoryLabelInstall.Text = inputDirectory;
					Console.WriteLine();
					Console.WriteLine("1");
				}
				else
				{
					uninstallDirectoryLabelInstall.Text = inputDirectory;
					Console.WriteLine("Selected Directory is not a RailSim directory structure");
					Console.WriteLine();
					Console.WriteLine("2");
					notRailSimDirectoryText();
				}
			} 
			else
			{
				nextIChooseDirectory.Enabled = false;
				Console.WriteLine();
				Console.WriteLine("3");
			}
			Console.WriteLine("Directory Browser Closed");
			if (nextUChooseDirectory.Enabled)
			{
				this.nextUChooseDirectory.Focus();
			}
			else
			{
				this.uninstallDirectoryLabelInstall.Focus();
			}
		}

		#endregion


		/// <summary>
		/// Moves to the package list. The install box gets the uninstall path, and findPackages
		/// fills the list from that directory's record folder.
		/// </summary>
		private void NextUChooseDirectoryClick(object sender, System.EventArgs e)
		{
			UninstallChooseDirectoryPanel.Enabled = false;
			UninstallChooseDirectoryPanel.Visible = false;
			installDirectoryLabelInstall.Text = uninstallDirectoryLabelInstall.Text;
			// findPackages adds items without clearing the list. PreviousUBrowsePackagesClick and
			// resetToInitialPanelStatus empty it when the user leaves this page.
			findPackages();
			nextUBrowsePackages.Enabled = false;
			// An empty list is disabled and shows a red notice, so Next can never be enabled.
			if (uninstallPackagesListBox.Items.Count == 0)
			{
				uninstallPackagesListBox.Enabled = false;
				noPackagesInstalledWarning.ForeColor = System.Drawing.Color.Red;
				noPackagesInstalledWarning.Text = "You have no RailSim packages currently installed";
			}
			UninstallBrowsePackagesPanel.Visible = true;
			UninstallBrowsePackagesPanel.Enabled = true;
			if (nextUBrowsePackages.Enabled)
			{
				this.nextUBrowsePackages.Focus();
			}
			else
			{
				this.uninstallPackagesListBox.Focus();
			}
		}

		/// <summary>
		/// Clears both directory boxes and shows the starting prompts in black on both pages.
		/// Clearing the boxes fires their handlers first, and these texts then replace the messages
		/// those handlers wrote.
		/// </summary>
		private void initialTextText()
		{
			installDirectoryLabelInstall.Text = "";
			uninstallDirectoryLabelInstall.Text = "";
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Black;
			informationLabeliChooseDirectory.Text = "Please Select your RailSim install directory below";
			informationLabeliChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Black;
			informationLabeluChooseDirectory.Text = "Please Select your RailSim install directory below";
			informationLabeluChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
		}

		/// <summary>
		/// Each prompt helper writes the same pair of texts to the install and the uninstall
		/// directory page, so the two stay consistent. This one reports a path that does not exist.
		/// </summary>
		private void invalidDirectoryText()
		{
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeliChooseDirectory.Text = "The folder below does not exist on your system";
			informationLabeliChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeluChooseDirectory.Text = "The folder below does not exist on your system";
			informationLabeluChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
		}

		/// <summary>
		/// Used when a folder exists but has neither marker file.
		/// </summary>
		private void notRailSimDirectoryText()
		{
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeliChooseDirectory.Text = "RailSim not found in this Directory";
			informationLabeliChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeluChooseDirectory.Text = "RailSim not found in this Directory";
			informationLabeluChooseDirectory2.Text = "Please select your RailSim install folder using the options below";
		}

		/// <summary>
		/// Uses the same words as initialTextText but in red. Validation calls it when the box is
		/// empty.
		/// </summary>
		private void noTextText()
		{
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeliChooseDirectory.Text = "Please Select your RailSim install directory below";
			informationLabeliChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeluChooseDirectory.Text = "Please Select your RailSim install directory below";
			informationLabeluChooseDirectory2.Text = "Or altenatvely try using the Automatic Search function";
		}

		/// <summary>
		/// NextIntroClick and NextIChoosePackageClick compare label text against these literals, so
		/// rewording any prompt changes when those pages reset the directory.
		/// </summary>
		private void validDirectoryText()
		{
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Black;
			informationLabeliChooseDirectory.Text = "RailSim was found in the location below";
			informationLabeliChooseDirectory2.Text = "Please make sure that this is your correct RailSim install location";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Black;
			informationLabeluChooseDirectory.Text = "RailSim was found in the location below";
			informationLabeluChooseDirectory2.Text = "Please make sure that this is your correct RailSim install location";
		}
		
		/// <summary>
		/// Shown when the registry lookup or the disk scan finds no install.
		/// </summary>
		private void autoSearchFailureText()
		{
			informationLabeliChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeliChooseDirectory.Text = "Your RailSim install directory could not be found";
			informationLabeliChooseDirectory2.Text = "Please locate your RailSim install by clicking on browse below";
			informationLabeluChooseDirectory.ForeColor = System.Drawing.Color.Red;
			informationLabeluChooseDirectory.Text = "Your RailSim install directory could not be found";
			informationLabeluChooseDirectory2.Text = "Please locate your RailSim install by clicking on browse below";
		}

		/// <summary>
		/// Empties both boxes and all prompts. manualDirectoryChoice uses it when errors is false.
		/// </summary>
		private void clearText()
		{
			installDirectoryLabelInstall.Text = "";
			uninstallDirectoryLabelInstall.Text = "";
			informationLabeliChooseDirectory.Text = "";
			informationLabeliChooseDirectory2.Text = "";
			informationLabeluChooseDirectory.Text = "";
			informationLabeluChooseDirectory2.Text = "";
		}

		#region Unppload Browse Packages events

		/// <summary>
		/// Empties the package list, which findPackages refills on the next visit, and clears its
		/// warning before returning to the directory page.
		/// </summary>
		private void PreviousUBrowsePackagesClick(object sender, System.EventArgs e)
		{
			UninstallBrowsePackagesPanel.Enabled = false;
			UninstallBrowsePackagesPanel.Visible = false;
			uninstallPackagesListBox.Items.Clear();
			noPackagesInstalledWarning.Text = "";
			uninstallPackagesListBox.Enabled = true;
			nextUBrowsePackages.Enabled = true;
			UninstallChooseDirectoryPanel.Visible = true;
			UninstallChooseDirectoryPanel.Enabled = true;
			if (nextUChooseDirectory.Enabled)
			{
				this.nextUChooseDirectory.Focus();
			}
			else
			{
				this.uninstallDirectoryLabelInstall.Focus();
			}
		}

		/// <summary>
		/// Lists every file in the record folder whose last four characters are .inf. The FileInfo
		/// objects themselves are added, so later steps can cast the items back. It reads the
		/// uninstall path box, so that box must be set first.
		/// </summary>
		private void findPackages()
		{
			Console.WriteLine("Finding Existing Packages");
			Console.WriteLine(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			if (Directory.Exists(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo uninstallInfoDir = new DirectoryInfo(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				FileInfo[] uninstallInfoFileList = uninstallInfoDir.GetFiles();
				FileInfo[] uninstallInformationFileList = new FileInfo[0];
				
				Console.WriteLine("scanning list");
				for (int i = 0; i < uninstallInfoFileList.Length; i++)
				{
					if (uninstallInfoFileList[i].FullName.Length >= 4)
					{
						Console.WriteLine(uninstallInfoFileList[i].Name);
						if (uninstallInfoFileList[i].Name.Substring(uninstallInfoFileList[i].Name.Length - 4, 4).CompareTo(UNINSTALL_FILE_EXTENSION) == 0)
						{
							uninstallInformationFileList = addFile(uninstallInformationFileList, uninstallInfoFileList[i]);
						}
					}
				}
				// Adds all matches in one call, keeping the order returned by GetFiles.
				uninstallPackagesListBox.Items.AddRange(uninstallInformationFileList);
			}
			else
			{
				Console.WriteLine("No packages exist");
			}
			Console.WriteLine("Finished Package Search");
		}


		/// <summary>
		/// ItemCheck fires before the state changes, so CheckedItems.Count is still the old count.
		/// It is corrected by the change: an item leaving Checked subtracts one, and any other
		/// change adds one. For example, with one item checked, unchecking it gives 1 - 1 = 0,
		/// which disables Next.
		/// </summary>
		private void uninstallPackageListChecked(object sender, ItemCheckEventArgs e)
		{
			int numberChecked = uninstallPackagesListBox.CheckedItems.Count;
			Console.WriteLine(e.CurrentValue.ToString());
			if (e.CurrentValue.ToString() == "Checked")
			{
				Console.WriteLine("checked");
				numberChecked = numberChecked - 1;
			}
			else
			{
				Console.WriteLine("unchecked");
				numberChecked = numberChecked + 1;
			}
			Console.WriteLine(numberChecked);
			if (numberChecked > 0)
			{
				nextUBrowsePackages.Enabled = true;
			}
			else
			{
				nextUBrowsePackages.Enabled = false;
			}
		}

		/// <summary>
		/// Copies the checked FileInfo items into the confirmation list, which uninstallPackages
		/// reads.
		/// </summary>
		private void NextUBrowsePackagesClick(object sender, System.EventArgs e)
		{
			UninstallBrowsePackagesPanel.Enabled = false;
			UninstallBrowsePackagesPanel.Visible = false;
			UninstallationList.Items.Clear();
			for (int i = 0; i < uninstallPackagesListBox.CheckedItems.Count; i++)
			{
				UninstallationList.Items.Add(uninstallPackagesListBox.CheckedItems[i]);
			}
			UninstallationPanel.Visible = true;
			UninstallationPanel.Enabled = true;
			uninstall.Focus();
		}

		#endregion

		/// <summary>
		/// Empties the confirmation list, which NextUBrowsePackagesClick rebuilds, and returns to
		/// the package list with its checks intact.
		/// </summary>
		private void PreviousuUninstallationClick(object sender, System.EventArgs e)
		{
			UninstallationPanel.Enabled = false;
			UninstallationPanel.Visible = false;
			UninstallationList.Items.Clear();
			UninstallBrowsePackagesPanel.Visible = true;
			UninstallBrowsePackagesPanel.Enabled = true;
			if (nextUBrowsePackages.Enabled)
			{
				this.nextUBrowsePackages.Focus();
			}
			else
			{
				this.uninstallPackagesListBox.Focus();
			}
		}

		/// <summary>
		/// Follows the same pattern as InstallClick: navigation is disabled and the panel repainted
		/// before the blocking work. Afterwards the list is frozen and only Next or Cancel remain.
		/// </summary>
		private void UninstallClick(object sender, System.EventArgs e)
		{
			previousuUninstallation.Enabled = false;
			uninstall.Enabled = false;
			canceluUninstallation.Enabled = false;
			UninstallationPanel.Update();
			uninstallPackages();
			nextuUninstallation.Enabled = true;
			UninstallationList.Enabled = false;
			canceluUninstallation.Enabled = true;
			nextuUninstallation.Focus();
		}

		/// <summary>
		/// Searches the whole tree below installDir for files named Blueprints.pak and deletes each
		/// one. It runs after every install and after each package is uninstalled.
		/// </summary>
		private void DeleteAllBlueprintsPak(string installDir)
		{
			DirectoryInfo dir = new DirectoryInfo(installDir);
			FileInfo[] fileList = dir.GetFiles("Blueprints.pak", SearchOption.AllDirectories);
			foreach (FileInfo file in fileList )
			{
				Console.WriteLine("delete " + file);
				file.Delete();
			}
		}

		/// <summary>
		/// Writes the success text only when no failure message is already in finishedInfo2.
		/// </summary>
		private void NextuUninstallationClick(object sender, System.EventArgs e)
		{
			UninstallationPanel.Enabled = false;
			UninstallationPanel.Visible = false;
			if (finishedInfo2.Text == "")
			{
				finishedInfo2.Text = "Uninstallation succesful!";
			}
			SuccesfullInstallPanel.Visible = true;
			SuccesfullInstallPanel.Enabled = true;
			button3.Focus();
		}

		/// <summary>
		/// Works through the listed records in list order. For each, uninstallPackage undoes it,
		/// the Blueprints.pak files are deleted, and the .inf record is removed. Afterwards the
		/// record folder is deleted if nothing is left in it.
		/// </summary>
		private void uninstallPackages()
		{
			FileInfo[] uninstalls = new FileInfo[UninstallationList.Items.Count];

			for (int i = 0; i < uninstalls.Length; i++)
			{
				// findPackages added these items as FileInfo, and the confirmation list copied
				// them, so the cast holds.
				uninstalls[i] = (FileInfo)UninstallationList.Items[i];
			}
			for (int i = 0; i < uninstalls.Length; i++)
			{
				uninstallProgressBar.Value = 0;
				string uninstallFileDirectory = uninstalls[i].Name;
				if (uninstallFileDirectory.Length > 67)
				{
					string[] path = breakDownPath(uninstallFileDirectory);
					uninstallFileDirectory = path[path.Length - 1];
					for (int j = path.Length - 2; j >=0; j--)
					{
						if (uninstallFileDirectory.Length + path[j].Length >= 64)
						{
							break;
						}
						else
						{
							uninstallFileDirectory = "\\" + path[j] + uninstallFileDirectory;
						}
					}
					uninstallFileDirectory = "..." + uninstallFileDirectory;
				}
				uninstallInfoLabel.Text = "Uninstalling " + uninstalls[i].Name;
				uninstallInfoLabel.Update();
				// Deleting the .inf only after uninstallPackage returns keeps the record if that
				// call throws.
				uninstallPackage(uninstalls[i]);
				DeleteAllBlueprintsPak(installDirectoryLabelInstall.Text);
				uninstalls[i].Delete();
			}

			Console.WriteLine();
			Console.WriteLine(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			Console.WriteLine();
			if (Directory.Exists(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				DirectoryInfo uninstallInfoDir = new DirectoryInfo(uninstallDirectoryLabelInstall.Text + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
				DirectoryInfo[] uninstallInfoDirList = uninstallInfoDir.GetDirectories();
				FileInfo[] uninstallInfoFileList = uninstallInfoDir.GetFiles();

				// Directory.Delete without recursion needs an empty folder, so it is attempted
				// only when no files or subfolders remain.
				if (uninstallInfoFileList.Length == 0 && uninstallInfoDirList.Length == 0)
				{
					uninstallInfoDir.Delete();
				}
			}
			else
			{
				Console.WriteLine("DID NOT FIND THE FILE");
			}
			// The info label is cleared and the completion text set once all packages are done.
			uninstallInfoLabel.Text = "";
			uninstallInfoLabel.Update();
			CurrentUninstallingFile.Text = "Uninstallation Complete";
			CurrentUninstallingFile.Update();
		}

		/// <summary>
		/// Reads one .inf record in the order installPackage wrote it. Scenario IDs are removed
		/// from each route's Scenarios.xml. Every listed path that still exists is deleted and
		/// empty parent folders are pruned. Finally, route IDs whose Content\Routes\&lt;id&gt;
		/// folder is gone are removed from Routes.xml. It always returns 0.
		/// </summary>
		private int uninstallPackage(FileInfo uninstallInfo)
		{
			StreamReader uninstallInformation = new StreamReader(uninstallInfo.FullName);
			string temp = uninstallInformation.ReadLine();
			// An empty record file skips all work and is just closed.
			if (temp != null)
			{
				int idnumber = 0;
				string[] ids = new string[0];
				// Headers are matched by fixed-length Substring. When the IDNO section is present,
				// the line after its IDs is read so the next check sees the SCENARIOIDNO header.
				if (temp.Substring(0,5) == "IDNO ")
				{
					idnumber = int.Parse(temp.Substring(5,temp.Length-5));
					for (int i = 0; i < idnumber; i++)
					{
						temp = uninstallInformation.ReadLine();
						if (temp.Substring(0,3) == "ID ")
						{
							ids = addXMLLine(ids, temp.Substring(3,temp.Length-3));
						}
					}
					temp = uninstallInformation.ReadLine();
					Console.WriteLine("ID FOUND");
				}
				if (temp.Substring(0,13) == "SCENARIOIDNO ")
				{
					idnumber = int.Parse(temp.Substring(13,temp.Length-13));
					string[] scenarioIDs = new string[0];
					string[] scenarioRouteIDs = new string[0];
					for (int i = 0; i < idnumber; i++)
					{
						temp = uninstallInformation.ReadLine();
						if (temp.Substring(0,3) == "ID ")
						{
							// Each scenario line is ID, space, scenario ID, space, route ID. The
							// first 36 characters after the prefix and the last 36 characters of
							// the line are taken.
							scenarioIDs = addXMLLine(scenarioIDs, temp.Substring(3,36));
							scenarioRouteIDs = addXMLLine(scenarioRouteIDs, temp.Substring(temp.Length-36,36));
						}
					}
					if (scenarioIDs.Length > 0)
					{
						string currentRouteID = scenarioRouteIDs[0];
						string[] routeScenarioIDs = new string[0];
						for (int i = 0; i < scenarioIDs.Length; i++)
						{
							routeScenarioIDs = addXMLLine(routeScenarioIDs, scenarioIDs[i]);
							// removeXML runs once for each run of consecutive entries sharing a
							// route, when the next route differs or at the last entry. For
							// example, routes A, A, B trigger calls at i = 1 for A and at i = 2
							// for B.
							if ((i < scenarioIDs.Length - 1) && (currentRouteID != scenarioRouteIDs[i + 1]) || ( i == scenarioIDs.Length - 1))
							{
								removeXML(routeScenarioIDs, uninstallDirectoryLabelInstall.Text + "\\Content\\Routes\\" + currentRouteID + "\\Scenarios.xml", "\t\t<cScenarioProperties d:id=\"", false);
								if (i < scenarioIDs.Length - 1)
								{
									currentRouteID = scenarioRouteIDs[i + 1];
								}
							}
						}
					}
					// Moves on to the entry-count line written after the scenario section.
					temp = uninstallInformation.ReadLine();
					Console.WriteLine("SCENARIOID FOUND");
				}
				// The entry count plus one is the bar maximum. Counting files from 1 leaves room
				// for the final Value = Maximum.
				uninstallProgressBar.Maximum = int.Parse(temp) + 1;
				
				
				int fileCounter = 1;
				string line;
				while ((line = uninstallInformation.ReadLine()) != null)
				{
					// Paths already gone are skipped, but they still advance the bar.
					if (File.Exists(line))
					{
						string uninstallFileDirectory = line;
						// Uses the same display shortening as installPackage, with limits of 65
						// and 62 instead of 67 and 64.
						if (uninstallFileDirectory.Length > 65)
						{
							string[] path = breakDownPath(uninstallFileDirectory);
							uninstallFileDirectory = path[path.Length - 1];
							for (int j = path.Length - 2; j >=0; j--)
							{
								if (uninstallFileDirectory.Length + path[j].Length >= 62)
								{
									break;
								}
								else
								{
									uninstallFileDirectory = "\\" + path[j] + uninstallFileDirectory;
								}
							}
							uninstallFileDirectory = "..." + uninstallFileDirectory;
						}
						CurrentUninstallingFile.Text = "Uninstalling " + uninstallFileDirectory;
						CurrentUninstallingFile.Update();

						uninstallProgressBar.Value = fileCounter;
						FileInfo fileToDelete = new FileInfo(line);
						DirectoryInfo dirToDelete = fileToDelete.Directory;
						fileToDelete.Delete();
						// delete removes the folder the file was in if it is now empty, along with
						// emptied parents up to the install root.
						delete(dirToDelete);
					}
					uninstallProgressBar.Value = fileCounter;
					uninstallProgressBar.Update();
					Application.DoEvents();
					fileCounter++;
				}
				if (ids.Length > 0)
				{
					string[] idsToRemove = new string[0];
					for (int i = 0; i < ids.Length; i++)
					{
						// A route ID is removed from Routes.xml only when its Content\Routes\<id>
						// folder no longer exists, so routes that still hold files keep their
						// entries.
						if (!Directory.Exists(uninstallDirectoryLabelInstall.Text + "\\Content\\Routes\\" + ids[i]))
						{
							idsToRemove = addXMLLine(idsToRemove, ids[i]);
						}
					}
					// route true means Routes.xml is kept and rewritten even if every block is
					// removed.
					removeXML(idsToRemove, uninstallDirectoryLabelInstall.Text + "\\Content\\Routes.xml", "\t\t<cRouteProperties d:id=\"", true);
				}
				uninstallProgressBar.Value = uninstallProgressBar.Maximum;
			}
			uninstallInformation.Close();
			return 0;
		}

		/// <summary>
		/// Removes dir if it has no files or subfolders, then repeats on its parent, so a chain of
		/// emptied folders collapses. It stops at the first non-empty folder, or when dir's full
		/// path equals the uninstall box text. For example, removing the only file in D:\Sim\A\B
		/// deletes B, then A if it is empty, and stops at D:\Sim.
		/// </summary>
		private void delete(DirectoryInfo dir)
		{
			if (dir.FullName.CompareTo(uninstallDirectoryLabelInstall.Text) != 0)
			{
				FileInfo[] fileList = dir.GetFiles();
				DirectoryInfo[] subDirectoryList = dir.GetDirectories();
				if (subDirectoryList.Length == 0 && fileList.Length == 0)
				{
					DirectoryInfo backDirectory = dir.Parent;
					dir.Delete();
					// The parent is visited only if it still exists.
					if (Directory.Exists(dir.Parent.FullName) )
					{
						delete(backDirectory);
					}
				}
			}
		}

		/// <summary>
		/// Removes the blocks whose IDs are in packageIDs from an XML file, using the same block
		/// parsing as addToXML. For a scenario file (route false), serz.exe is first run on the
		/// .bin, and after the rewrite it is run on the .xml, which is then deleted. When no blocks
		/// survive and the file is not a route file with blocks, nothing is rewritten, and the .bin
		/// next to the path is deleted instead.
		/// </summary>
		private void removeXML(string[] packageIDs, string uninstallDirectory, string startTag, bool route)
		{
			if (!route)
			{
				// The .bin path is the .xml path with its last three characters replaced.
				string packageLocationBin = uninstallDirectory.Substring(0,uninstallDirectory.Length - 3) + "bin";
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
				}
				else if (File.Exists(installDirectoryLabelInstall.Text + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDirectoryLabelInstall.Text + "\\serz.exe";
				}
				else
				{
					finishedInfo2.ForeColor = System.Drawing.Color.Red;
					finishedInfo2.Text = "Uninstall Not Complete - serz.exe could not be located";
					return;
				}
				if (File.Exists(packageLocationBin))
				{
					runSERZ.Start();
					runSERZ.WaitForExit();
				}
			}

			Console.WriteLine(uninstallDirectory);
			// Returns early when the .xml is absent; nothing is changed.
			if (!File.Exists(uninstallDirectory))
			{
				return;
			}
			StreamReader sr = new StreamReader(uninstallDirectory);
			string[] installationLines = new string[0];
			idLocation[] revisedIDLocation = new idLocation[0];
			
			string lineadd;
			while ((lineadd = sr.ReadLine()) != null)
			{
				installationLines = addXMLLine(installationLines, lineadd);
			}
			sr.Close();
			string startGUIDTag = "\t\t\t\t\t<DevString d:type=\"cDeltaString\">";
			// Uses the same header, footer and seven-line ID layout as addToXML.
			for (int lineNumber = 3; lineNumber < installationLines.Length - 2; lineNumber++)
			{
				if (installationLines[lineNumber].Length > startTag.Length && installationLines[lineNumber].Substring(0, startTag.Length) == startTag)
				{
					if (installationLines[lineNumber + 7].Substring(0,startGUIDTag.Length) == startGUIDTag)
					{
						revisedIDLocation = addID(revisedIDLocation, installationLines[lineNumber + 7].Substring(startGUIDTag.Length, 36), lineNumber);
					}
					else
					{
						Console.WriteLine("GUID TAG NOT FOUND"); 
					}
				}
			}
			if (revisedIDLocation.Length > 0)
			{
				revisedIDLocation[revisedIDLocation.Length-1].end = installationLines.Length - 3;
			}
			// Blocks that survive keep their original order and line spans.
			idLocation[] updatedIDLocation = new idLocation[0];
			for (int i = 0; i < revisedIDLocation.Length; i++)
			{
				if (!contains(packageIDs, revisedIDLocation[i]))
				{
					updatedIDLocation = addID(updatedIDLocation, revisedIDLocation[i]);
				}
			}
			// A scenario file is rewritten only if some block survives. Routes.xml is rewritten
			// whenever it had any blocks, even if all are removed, leaving just the header and
			// footer.
			if (updatedIDLocation.Length > 0 || (route && revisedIDLocation.Length > 0))
			{
				StreamWriter updatedRouteFile = new StreamWriter(uninstallDirectory);
				updatedRouteFile.WriteLine(installationLines[0]);
				updatedRouteFile.WriteLine(installationLines[1]);
				updatedRouteFile.WriteLine(installationLines[2]);
				for (int i = 0; i < updatedIDLocation.Length; i++)
				{
					for (int j = updatedIDLocation[i].start; j <= updatedIDLocation[i].end; j++)
					{
						updatedRouteFile.WriteLine(installationLines[j]);
					}
				}
				updatedRouteFile.WriteLine(installationLines[installationLines.Length - 2]);
				updatedRouteFile.WriteLine(installationLines[installationLines.Length - 1]);
				updatedRouteFile.Close();
				// For scenarios, the rewritten .xml is passed to serz.exe. If the tool is missing,
				// the method returns before the .xml is deleted.
				if (!route)
				{
					string packageLocationBin = uninstallDirectory;
					System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
					runSERZ.StartInfo.CreateNoWindow = true;
					runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
					if (File.Exists(currentDirectory + "\\serz.exe"))
					{
						runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
					}
					else if (File.Exists(installDirectoryLabelInstall.Text + "\\serz.exe"))
					{
						runSERZ.StartInfo.FileName = installDirectoryLabelInstall.Text + "\\serz.exe";
					}
					else
					{
						finishedInfo2.ForeColor = System.Drawing.Color.Red;
						finishedInfo2.Text = "was not successfully installed - serz.exe could not be located";
						return;
					}
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
			}
			else
			{
				// With no surviving blocks, the .bin next to the path is deleted instead of being
				// rebuilt.
				string packageLocationBin = uninstallDirectory.Substring(0,uninstallDirectory.Length - 3) + "bin";
				if (File.Exists(packageLocationBin))
				{
					File.Delete(packageLocationBin);
				}
			}
			// The scenario .xml is removed once it has been handled.
			if (!route && File.Exists(uninstallDirectory))
			{
				File.Delete(uninstallDirectory);
			}
		}
		#endregion 
		
		#region KeyPress events 

		/// <summary>
		/// A KeyPress reports Enter as '\r'. It advances only when Next is enabled.
		/// </summary>
		private void chooseIPackageEnter(Object o, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (nextIChoosePackage.Enabled)
				{
					this.NextIChoosePackageClick(o, e);
				}
			}
		}

		private void chooseIDirectoryEnter(Object o, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (nextIChooseDirectory.Enabled)
				{
					this.NextIChooseDirectoryClick(o, e);
				}
			}
		}

		private void chooseUDirectoryEnter(Object o, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				if (nextUChooseDirectory.Enabled)
				{
					this.NextUChooseDirectoryClick(o, e);
				}
			}
		}

		/// <summary>
		/// On any key press, the selected item's selection state is set to match its checked state.
		/// </summary>
		private void chooseUPackageEnter(Object o, KeyPressEventArgs e)
		{
			if (uninstallPackagesListBox.SelectedIndex != -1)
			{
				uninstallPackagesListBox.SetSelected(uninstallPackagesListBox.SelectedIndex, uninstallPackagesListBox.GetItemChecked(uninstallPackagesListBox.SelectedIndex));
			}

		}


		#endregion

		#endregion

		#region Static Methods

		/// <summary>
		/// The static twin of findRailSim used by silent mode. It uses the same key and
		/// trailing-backslash trimming, but returns the path instead of updating the form, and
		/// returns an empty string when the key is missing.
		/// </summary>
		private static string getRailSim()
		{
			string inputDirectory = "";
			Microsoft.Win32.RegistryKey installPath = Microsoft.Win32.Registry.LocalMachine;
			installPath = installPath.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0824EE6D-137F-4B83-9628-8E7B000BEBA6}",false);
			if (installPath != null)
			{
				inputDirectory = installPath.GetValue("InstallLocation").ToString();
				Console.WriteLine(inputDirectory);
				if (inputDirectory.Length > 0 && inputDirectory[inputDirectory.Length - 1] == '\\')
				{
					inputDirectory = inputDirectory.Substring(0, inputDirectory.Length - 1);
				}
			}
			return inputDirectory;
		}

		/// <summary>
		/// The windowless version of installPackage used by Main with -Silent. It makes the same
		/// two passes, writes the same record layout and applies the same inside-folder check. It
		/// shows no progress or labels, looks for serz.exe next to this program and then in
		/// installDestination, and does not delete Blueprints.pak files.
		/// </summary>
		private static void silentInstallPackage(FileInfo zipFileName, string installDestination)
		{
			string uninstallInfoFileName = zipFileName.Name.Substring(0, zipFileName.Name.Length-4) + UNINSTALL_FILE_EXTENSION;
			if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			}
			StreamWriter uninstallInfo = new StreamWriter(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION + "\\" + uninstallInfoFileName, false, System.Text.Encoding.Unicode);
			bool isRoute = false;
		    ICSharpCode.SharpZipLib.Zip.ZipInputStream firstFileClass = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(zipFileName.FullName));
			int zipFileLength = 0;
			ICSharpCode.SharpZipLib.Zip.ZipEntry firstFile;
			string[] packageIDs = new string[0];
			string[] scenarioIDs = new string[0];
			string[] scenarioRouteIDs = new string[0];
			Console.WriteLine("Looping through file now");
			while ((firstFile = firstFileClass.GetNextEntry()) != null)
			{
				// DoEvents still pumps any queued messages, although no form is open in this mode.
				Application.DoEvents();
				zipFileLength++;
				if (firstFile.Name.Length >= 16 && firstFile.Name.Substring(firstFile.Name.Length - 16, 16) == "ScenarioInfo.xml" && isInsideInstallFolder(installDestination, installDestination + firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml"))
				{
					if (File.Exists(installDestination + "\\" + firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.bin"))
					{
						string[] packageScenarioIDs = silentAddToXML(firstFile, installDestination, firstFileClass, "\t\t<cScenarioProperties d:id=\"", firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml", true);
						string[] packageScenarioRouteIDs = new string[packageScenarioIDs.Length];
						// Takes the same 36-character folder name before ScenarioInfo.xml as
						// installPackage.
						string routeID = firstFile.Name.Substring(firstFile.Name.Length - 53,36);
						for (int i = 0; i < packageScenarioIDs.Length; i++)
						{
							packageScenarioRouteIDs[i] = routeID;
						}
						scenarioIDs      = silentConcatenateLists(scenarioIDs, packageScenarioIDs);
						scenarioRouteIDs = silentConcatenateLists(scenarioRouteIDs, packageScenarioRouteIDs);
					}
					else
					{
						string[] packageScenarioIDs = silentCreateNewXML(firstFile, installDestination, firstFileClass, firstFile.Name.Substring(0,firstFile.Name.Length - 16) + "Scenarios.xml", true);
						string[] packageScenarioRouteIDs = new string[packageScenarioIDs.Length];
						string routeID = firstFile.Name.Substring(firstFile.Name.Length - 53,36);
						for (int i = 0; i < packageScenarioIDs.Length; i++)
						{
							packageScenarioRouteIDs[i] = routeID;
						}
						scenarioIDs      = silentConcatenateLists(scenarioIDs, packageScenarioIDs);
						scenarioRouteIDs = silentConcatenateLists(scenarioRouteIDs, packageScenarioRouteIDs);
					}
				}
				else if (firstFile.Name.Length > 10 && firstFile.Name.Substring(firstFile.Name.Length - 9, 9) == "Route.xml")
				{
					if (File.Exists(installDestination + "\\Content\\Routes.xml"))
					{
						packageIDs = silentAddToXML(firstFile, installDestination, firstFileClass, "\t\t<cRouteProperties d:id=\"", "\\Content\\Routes.xml", false);
					}
					else
					{
						packageIDs = silentCreateNewXML(firstFile, installDestination, firstFileClass, "\\Content\\Routes.xml", false);
					}
					isRoute = true;
				}
			}
			Console.WriteLine("Loop finished");

			Console.WriteLine("IDNO " + packageIDs.Length);
			uninstallInfo.WriteLine("IDNO " + packageIDs.Length);
			for (int i = 0; i < packageIDs.Length; i++)
			{
				Console.WriteLine("ID " + packageIDs[i]);
				uninstallInfo.WriteLine("ID " + packageIDs[i]); 
			}
			Console.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
			uninstallInfo.WriteLine("SCENARIOIDNO " + scenarioIDs.Length);
			for (int i = 0; i < scenarioIDs.Length; i++)
			{
				Console.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]); 
				uninstallInfo.WriteLine("ID " + scenarioIDs[i] + " " + scenarioRouteIDs[i]); 
			}
			firstFileClass.Close();
			// This is the second pass, which extracts on a fresh stream as in installPackage.
			ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(zipFileName.FullName));
			if (!Directory.Exists(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION))
			{
				Directory.CreateDirectory(installDestination + PACKAGE_UNINSTALL_INFORMATION_FOLDER_EXTENSION);
			}

			int fileCounter = 0;

			Console.WriteLine("UNZIPPING FILE");
			Console.WriteLine(zipFileLength + " files");
			Console.WriteLine();
			// The entry count line sits between the ID sections and the file paths, matching what
			// uninstallPackage expects.
			uninstallInfo.WriteLine(zipFileLength);

		    ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
			while ((theEntry = s.GetNextEntry()) != null) 
			{
				// Entries resolving outside installDestination are skipped and left out of the
				// record.
				if (!isInsideInstallFolder(installDestination, installDestination + "\\" + theEntry.Name))
				{
					Console.WriteLine("Skipping " + theEntry.Name);
				}
				else if (!(theEntry.Name.Length >= 9 && theEntry.Name.Substring(theEntry.Name.Length - 9, 9) == "Route.xml") && !(theEntry.Name.Length >= 16 && theEntry.Name.Substring(theEntry.Name.Length - 16, 16) == "ScenarioInfo.xml" ))
				{
					fileCounter++;
					Console.WriteLine(theEntry.Name);
					string fileDerectory = theEntry.Name;
					if (fileDerectory.Length > 67)
					{
						string[] path = silentBreakDownPath(fileDerectory);
						fileDerectory = path[path.Length - 1];
						for (int i = path.Length - 2; i >=0; i--)
						{
							if (fileDerectory.Length + path[i].Length >= 64)
							{
								break;
							}
							else
							{
								fileDerectory = "\\" + path[i] + fileDerectory;
							}
						}
						fileDerectory = "..." + fileDerectory;
					}
					string directoryName = Path.GetDirectoryName(theEntry.Name);
					string fileName      = Path.GetFileName(theEntry.Name);
					// This is the recorded path that uninstallPackage later checks and deletes.
					uninstallInfo.WriteLine(installDestination + directoryName + "\\" + fileName);
					if (directoryName.Length > 0)
					{
						Directory.CreateDirectory(installDestination + "\\" + directoryName);
					}
					if (fileName != String.Empty)
					{
						using (FileStream streamWriter = File.Create(installDestination + "\\" + theEntry.Name))
						{
							int size = 2048;
							byte[] data = new byte[2048];
							while (true) 
							{
								size = s.Read(data, 0, data.Length);
								if (size > 0)
								{
									streamWriter.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					Console.WriteLine("FOUND ROUTE OR SCENARIO");
				}
				Application.DoEvents();
			}
			s.Close();
			Console.WriteLine(isRoute);
			Console.WriteLine("FINISHED UNZIPPING");
			Console.WriteLine(fileCounter + " files");
			uninstallInfo.Close();
		}

		/// <summary>
		/// GetFullPath resolves . and .. segments, then the result must begin with the install
		/// folder plus a separator, ignoring case. With D:\Sim, D:\Sim\Content\a.bin passes.
		/// D:\Sim\..\x.dll resolves to D:\x.dll and fails, and D:\Sim2\a fails because the required
		/// prefix is D:\Sim\. Any exception, such as one for invalid path characters, returns
		/// false.
		/// </summary>
		private static bool isInsideInstallFolder(string installDestination, string targetPath)
		{
			try
			{
				string basePath = Path.GetFullPath(installDestination + "\\");
				string fullTarget = Path.GetFullPath(targetPath);
				return fullTarget.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// A static copy of breakDownPath that appends with addElement, so silent mode needs no
		/// form instance.
		/// </summary>
		private static string[] silentBreakDownPath(string path)
		{
			string[] lineParse = new string[0];
			int last = 0;
			for (int cutter = 0; cutter < path.Length; cutter++)
			{
				if (path[cutter].CompareTo('\\') == 0 || path[cutter] == Path.DirectorySeparatorChar)
				{
					lineParse = addElement(lineParse, path.Substring(last,cutter - last));
					last = cutter + 1;
				}
			}
			if (last < path.Length)
			{
				lineParse = addElement(lineParse, path.Substring(last, path.Length - last));
			}
			return lineParse;
		}

		/// <summary>
		/// Joins every segment except the last with backslashes, so C:\Tools\pm.exe gives C:\Tools.
		/// An empty path returns an empty string.
		/// </summary>
		private static string silentRemoveEXE(string path)
		{
			string[] pathFinder = silentBreakDownPath(path);
			string safePath = "";
			if (path.Length > 0)
			{
				for (int i = 0; i < pathFinder.Length - 1; i++)
				{
					safePath += pathFinder[i];
					if (i < pathFinder.Length - 2)
					{
						safePath += "\\";
					}
				}
			}
			return safePath;
		}

		/// <summary>
		/// A static copy of addToXML. It looks for serz.exe next to this program, then in
		/// installDestination. If neither has it, a scenario merge returns no IDs before reading,
		/// and the rerun afterwards is skipped, with no message shown.
		/// </summary>
		private static string[] silentAddToXML(ICSharpCode.SharpZipLib.Zip.ZipEntry file, string installDestination, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipFile, string startTag, string fileDetails, bool scenario)
		{
			// Recomputed on each call, since static code cannot read the instance field.
			string currentDirectory = silentRemoveEXE(Application.ExecutablePath);
			if (scenario)
			{
				string packageLocationBin = installDestination + fileDetails.Substring(0,fileDetails.Length - 3) + "bin";
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (!File.Exists(packageLocationBin))
				{
					return new string[0];
				}
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDestination + "\\serz.exe";
				}
				else
				{
					return new string[0];
				}
				if (File.Exists(packageLocationBin))
				{
					runSERZ.Start();
					runSERZ.WaitForExit();
				}
			}

			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			StreamReader sr = new StreamReader(installDestination + fileDetails);
			string[] installationLines = new string[0];
			idLocation[] revisedIDLocation = new idLocation[0];
			
			string lineadd;
			while ((lineadd = sr.ReadLine()) != null)
			{
				installationLines = addElement(installationLines, lineadd);
			}
			sr.Close();
			string startGUIDTag = "\t\t\t\t\t<DevString d:type=\"cDeltaString\">";
			for (int lineNumber = 3; lineNumber < installationLines.Length - 2; lineNumber++)
			{
				
				Application.DoEvents();
				if (installationLines[lineNumber].Length > startTag.Length && installationLines[lineNumber].Substring(0, startTag.Length) == startTag)
				{
					if (installationLines[lineNumber + 7].Substring(0,startGUIDTag.Length) == startGUIDTag)
					{
						revisedIDLocation = silentAddID(revisedIDLocation, installationLines[lineNumber + 7].Substring(startGUIDTag.Length, 36), lineNumber);
					}
					else
					{
						Console.WriteLine("GUID TAG NOT FOUND"); 
					}
				}
			}
			if (revisedIDLocation.Length > 0)
			{
				revisedIDLocation[revisedIDLocation.Length-1].end = installationLines.Length - 3;
			}
			Console.WriteLine(installDestination + fileDetails);
			StreamWriter udpatedRouteFile = new StreamWriter(installDestination + fileDetails);
			int bytesRead = 0;
			byte[] recordData = new byte[40];
			byte[] idLength     = new byte[2];

			bytesRead = zipFile.Read(idLength,0,idLength.Length);
			try
			{
				if (bytesRead > 0)
				{
					int idNo = idLength[0];
					packageIDs = new string[idNo];
					for (int i = 0; i < idNo; i++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for(int j = 0; j < idChars.Length; j++)
						{
							idChars[j] = (char)idBytes[j];
						}
						packageIDs[i] = new String(idChars);
					}
					
					idLocation[] updatedIDLocation = new idLocation[0];
					for (int i = 0; i < revisedIDLocation.Length; i++)
					{
						if (!silentContains(packageIDs, revisedIDLocation[i]))
						{
							updatedIDLocation = silentAddID(updatedIDLocation, revisedIDLocation[i]);
						}
					}
					udpatedRouteFile.WriteLine(installationLines[0]);
					udpatedRouteFile.WriteLine(installationLines[1]);
					udpatedRouteFile.WriteLine(installationLines[2]);
					for (int i = 0; i < updatedIDLocation.Length; i++)
					{
						for (int j = updatedIDLocation[i].start; j <= updatedIDLocation[i].end; j++)
						{
							udpatedRouteFile.WriteLine(installationLines[j]);
						}
					}
					while ((bytesRead = zipFile.Read(recordData, 0, recordData.Length)) > 0)
					{
						Application.DoEvents();
						if (bytesRead < recordData.Length)
						{
							for (int j = bytesRead; j < recordData.Length - 1;	 j++)
							{
								recordData[j] = 32;
							}
							recordData[recordData.Length - 1] = 10;
						}
						char[] recordChars = new char[recordData.Length];
						for(int i = 0; i < recordData.Length; i++)
						{
							recordChars[i] = (char)recordData[i];
							Console.Write(recordChars[i]);
						}
						Console.WriteLine();
						udpatedRouteFile.Write(recordChars);
					}
					udpatedRouteFile.WriteLine(installationLines[installationLines.Length - 2]);
					udpatedRouteFile.WriteLine(installationLines[installationLines.Length - 1]);
				}
			}
			finally
			{
				udpatedRouteFile.Close();
			}
			if (scenario)
			{
				string packageLocationBin = installDestination + fileDetails;
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDestination + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				if (File.Exists(packageLocationBin))
				{
					File.Delete(packageLocationBin);
				}
			}
			return packageIDs;
		}
		
		/// <summary>
		/// A static copy of createNewXML. serz.exe is looked for next to this program and then in
		/// installDestination, and the new scenario .xml is deleted whether or not the tool was
		/// found.
		/// </summary>
		private static string[] silentCreateNewXML(ICSharpCode.SharpZipLib.Zip.ZipEntry file, string installDestination, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipFile, string fileDetails, bool scenario)
		{
			string currentDirectory = silentRemoveEXE(Application.ExecutablePath);
			Console.WriteLine(installDestination + fileDetails);
			string[] packageIDs = new string[0];
			Console.WriteLine(installDestination + fileDetails);
			FileInfo newDirectory = new FileInfo(installDestination + fileDetails);
			if (!Directory.Exists(newDirectory.DirectoryName))
			{
				Directory.CreateDirectory(newDirectory.DirectoryName);
			}
			StreamWriter newRouteXML = new StreamWriter(installDestination + fileDetails);
			int bytesRead = 0;
			byte[] recordData = new byte[40];
			byte[] idLength = new byte[2];
			bytesRead = zipFile.Read(idLength,0,idLength.Length);
			try
			{
				if (bytesRead > 0)
				{
					int idNo = idLength[0];
					packageIDs = new string[idNo];
					for (int i = 0; i < idNo; i++)
					{
						byte[] idBytes = new byte[37];
						bytesRead = zipFile.Read(idBytes, 0, idBytes.Length);
						char[] idChars = new char[idBytes.Length - 1];
						for(int j = 0; j < idChars.Length; j++)
						{
							idChars[j] = (char)idBytes[j];
						}
						packageIDs[i] = new String(idChars);
					}
					
					newRouteXML.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
					newRouteXML.WriteLine("<cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"356721456\">");
					newRouteXML.WriteLine("\t<Record>");
					while ((bytesRead = zipFile.Read(recordData, 0, recordData.Length)) > 0)
					{
						Application.DoEvents();
						if (bytesRead < recordData.Length)
						{
							for (int j = bytesRead; j < recordData.Length - 1;	 j++)
							{
								recordData[j] = 32;
							}
							recordData[recordData.Length - 1] = 10;
						}
						char[] recordChars = new char[recordData.Length];
						for(int i = 0; i < recordData.Length; i++)
						{
							recordChars[i] = (char)recordData[i];
							Console.Write(recordChars[i]);
						}
						Console.WriteLine();
						newRouteXML.Write(recordChars);
					}
					newRouteXML.WriteLine("\t</Record>");
					newRouteXML.WriteLine("</cRecordSet>");
				}
			}
			finally
			{
				newRouteXML.Close();
			}
			if (scenario)
			{
				string packageLocationBin = installDestination + fileDetails;
				System.Diagnostics.Process runSERZ = new System.Diagnostics.Process();
				runSERZ.StartInfo.CreateNoWindow = true;
				runSERZ.StartInfo.Arguments = '\"' + packageLocationBin + '\"';
				if (File.Exists(currentDirectory + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = currentDirectory + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				else if (File.Exists(installDestination + "\\serz.exe"))
				{
					runSERZ.StartInfo.FileName = installDestination + "\\serz.exe";
					if (File.Exists(packageLocationBin))
					{
						runSERZ.Start();
						runSERZ.WaitForExit();
					}
				}
				if (File.Exists(packageLocationBin))
				{
					File.Delete(packageLocationBin);
				}
			}
			return packageIDs;
		}

		/// <summary>
		/// A static copy of concatenateLists that returns list followed by list2.
		/// </summary>
		private static string[] silentConcatenateLists(string[] list, string[] list2)
		{
			string[] newList = new string[list.Length + list2.Length];
			for (int i = 0; i < list.Length; i++)
			{
				newList[i] = list[i];
			}
			for (int i = list.Length; i < (list.Length + list2.Length); i++)
			{
				newList[i] = list2[i - list.Length];
			}
			return newList;
		}

		/// <summary>
		/// A static copy of the first addID: it closes the previous block at idLine - 1 in the
		/// caller's array and appends a new block starting at idLine.
		/// </summary>
		private static idLocation[] silentAddID(idLocation[] ids, string idNo, int idLine)
		{
			idLocation[] newIDLocation = new idLocation[ids.Length+1];
			if (ids.Length > 0)
			{
				ids[ids.Length-1].end = idLine-1;
			}
			for (int i = 0; i < ids.Length; i++)
			{
				newIDLocation[i] = ids[i];
			}
			newIDLocation[newIDLocation.Length-1] = new idLocation();
			newIDLocation[newIDLocation.Length-1].id    = idNo;
			newIDLocation[newIDLocation.Length-1].start = idLine;
			return newIDLocation;
		}

		/// <summary>
		/// A static copy of the second addID, appending an already complete block.
		/// </summary>
		private static idLocation[] silentAddID(idLocation[] revisedIDLocation, idLocation id)
		{
			idLocation[] newIDLocation = new idLocation[revisedIDLocation.Length+1];
			for (int i = 0; i < revisedIDLocation.Length; i++)
			{
				newIDLocation[i] = revisedIDLocation[i];
			}
			newIDLocation[newIDLocation.Length-1] = id;
			return newIDLocation;
		}

		/// <summary>
		/// A static copy of contains, using ordinal equality on the block ID.
		/// </summary>
		private static bool silentContains(string[] packageIDs, idLocation id)
		{
			for (int i = 0; i < packageIDs.Length; i++)
			{
				if (packageIDs[i] == id.id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A static array append used by Main and the silent routines. It copies into a new array
		/// one element longer.
		/// </summary>
		private static string[] addElement(string[] routesXML, string nextLine)
		{
			string[] newRoutesXML = new string[routesXML.Length+1];
			for (int i = 0; i < routesXML.Length; i++)
			{
				newRoutesXML[i] = routesXML[i];
			}
			newRoutesXML[newRoutesXML.Length - 1] = nextLine;
			return newRoutesXML;
		}


		/// <summary>
		/// The instance copy of silentRemoveEXE, built on breakDownPath. The constructor uses it to
		/// find this program's folder for the serz.exe lookup.
		/// </summary>
		private string removeEXE(string path)
		{
			string[] pathFinder = breakDownPath(path);
			string safePath = "";
			if (path.Length > 0)
			{
				for (int i = 0; i < pathFinder.Length - 1; i++)
				{
					safePath += pathFinder[i];
					if (i < pathFinder.Length - 2)
					{
						safePath += "\\";
					}
				}
			}
			return safePath;
		}



		#endregion
	}
}
