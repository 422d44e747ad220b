/*
 * Each test sets a text box or clicks a button through Game's helpers, then reads back a label's
 * text or a button's Enabled state. The labels change as soon as Text is set, with no click in
 * between.
 */
using System.IO;
using System.Windows.Forms;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
	// The checks on wrong input that the wizard makes, and the branches that install rests on.
	public class WizardRuleTests
	{
		[Fact]
		public void ChoosePackage_RefusesNoFile_MissingFile_AndFileThatIsNotAnRpk()
		{
			using (Game game = new Game(false))
			{
				Form1 form = Game.Open();
				Game.Click(form, "nextIntro");
				TextBox package = Game.Get<TextBox>(form, "sourceLabelChooseFile");
				package.Text = game.Folder + "/missing.rpk";
				// The path ends in .rpk, but no file is there.
				Assert.Equal("File does not exist", Game.Text(form, "notRPKWarning"));
				package.Text = game.Folder + "/plugins/GameManager.rsp";
				// This file exists but is not an .rpk.
				Assert.Equal("File must be a (*.rpk) file. Please select a different file", Game.Text(form, "notRPKWarning"));
				package.Text = "";
				// An empty path gets its own message and leaves Next disabled.
				Assert.Equal("Please select a file", Game.Text(form, "notRPKWarning"));
				Assert.False(Game.Get<Button>(form, "nextIChoosePackage").Enabled);
			}
		}

		[Fact]
		public void ChooseFolder_RefusesMissingFolder_AndFolderWithoutTheGame()
		{
			using (Game game = new Game(false))
			{
				Form1 form = Game.ChooseFolderPage(game.Package("a"));
				TextBox folder = Game.Get<TextBox>(form, "installDirectoryLabelInstall");
				folder.Text = game.Folder + "/missing";
				Assert.Equal("The folder below does not exist on your system", Game.Text(form, "informationLabeliChooseDirectory"));
				Assert.False(Game.Get<Button>(form, "nextIChooseDirectory").Enabled);
				// Content exists, but it is a folder below the game's root rather than the root
				// itself.
				folder.Text = game.Folder + "/Content";
				Assert.Equal("RailSim not found in this Directory", Game.Text(form, "informationLabeliChooseDirectory"));
				Assert.False(Game.Get<Button>(form, "nextIChooseDirectory").Enabled);
			}
		}

		[Fact]
		public void InstallingAPackageAlreadyInstalled_IsRefused()
		{
			using (Game game = new Game(false))
			{
				string package = game.Package("a");
				Game.InstallThroughWizard(package).Close();
				Form1 form = Game.ChooseFolderPage(package);
				// After the first install, which left its record a.inf in PackageUninstallInfo,
				// the same package is refused on the install page and Install is disabled.
				Game.Click(form, "nextIChooseDirectory");
				Assert.Equal("THIS PACKAGE IS ALREADY INSTALLED. PLEASE UNINSTALL IT FIRST", Game.Text(form, "CurrentInstallingFile"));
				Assert.False(Game.Get<Button>(form, "install").Enabled);
			}
		}

		[Fact]
		public void UninstallWithNoPackagesInstalled_SaysSo()
		{
			using (Game game = new Game(false))
			{
				// No names are given, so UninstallFromList checks nothing in the empty list before
				// its clicks.
				Form1 form = Game.UninstallThroughWizard();
				Assert.Equal("You have no RailSim packages currently installed", Game.Text(form, "noPackagesInstalledWarning"));
				Assert.False(Game.Get<Button>(form, "nextUBrowsePackages").Enabled);
			}
		}

		[Fact]
		public void InstallIntoAGameWithoutRoutesXml_WritesANewOne_ThroughTheWizardAndSilently()
		{
			// Each pass gets its own Game, so the wizard run and the silent run each start from a
			// fresh folder.
			foreach (bool silent in new[] { false, true })
			{
				using (Game game = new Game(false))
				{
					// Without Routes.xml the install writes one from the package's Route.xml
					// alone, so both records are named "package", the same result as a merge into
					// the file Game starts with.
					File.Delete(game.Folder + "/Content/Routes.xml");
					if (silent)
					{
						game.Run("-Silent", game.Package("a"));
					}
					else
					{
						Game.InstallThroughWizard(game.Package("a"));
					}
					Assert.Equal(new[] { Game.BaseRoute + " package", Game.NewRoute + " package" }, Game.Ids(game.Folder + "/Content/Routes.xml"));
				}
			}
		}
	}
}
