/*
 * Each test builds its own Game, a fresh install folder named in the registry as the game's. It
 * then drives Form1 through Game's reflection helpers or runs the built exe on that folder, and
 * checks the files by hand afterwards. Disposing the Game deletes the folder.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
	// One test for each job in JOBS.md, through Form1 as Main makes it or through the built exe.
	public class JobTests
	{
		/// <summary>
		/// Routes.xml starts with one record, BaseRoute named "base". The package's Route.xml holds
		/// BaseRoute and NewRoute, both named "package", so the merge replaces the base record and
		/// adds the new one: two ids, both named "package".
		/// </summary>
		static void AssertInstalled(Game game, string name)
		{
			Assert.True(File.Exists(game.Folder + "/Content/Routes/" + Game.NewRoute + "/Scenery/" + name + ".bin"));
			Assert.True(File.Exists(game.Folder + "/PackageUninstallInfo/" + name + ".inf"));
			Assert.Equal(new[] { Game.BaseRoute + " package", Game.NewRoute + " package" }, Game.Ids(game.Folder + "/Content/Routes.xml"));
		}

		static void AssertUninstalled(Game game)
		{
			Assert.False(Directory.Exists(game.Folder + "/Content/Routes/" + Game.NewRoute));
			Assert.False(Directory.Exists(game.Folder + "/PackageUninstallInfo"));
			// The base route's record keeps the package's name: uninstall takes out only the
			// NewRoute record and does not bring back "base".
			Assert.Equal(new[] { Game.BaseRoute + " package" }, Game.Ids(game.Folder + "/Content/Routes.xml"));
		}

		[Fact]
		public void StartWizard_ShowsIntroductionThenPackageChoice_AndCancelExits()
		{
			using (Game game = new Game(false))
			{
				Form1 form = Game.Open();
				Assert.True(Game.Get<Panel>(form, "IntroductionPanel").Visible);
				Assert.True(Game.Get<RadioButton>(form, "rbInstall").Checked);
				Game.Click(form, "nextIntro");
				Assert.True(Game.Get<Panel>(form, "InstallChoosePackagePanel").Visible);
				Game.Click(form, "cancelIChoosePackage");
				Assert.True(form.IsDisposed);
			}
		}

		[Fact]
		public void WizardInstall_UnpacksFiles_MergesRoutes_RecordsPackage_AndDeletesBlueprintsPak()
		{
			using (Game game = new Game(false))
			{
				File.WriteAllText(game.Folder + "/Content/Blueprints.pak", "");
				Form1 form = Game.InstallThroughWizard(game.Package("a"));
				Assert.Equal("has been succesfully installed!", Game.Text(form, "finishedInfo2"));
				AssertInstalled(game, "a");
				Assert.False(File.Exists(game.Folder + "/Content/Blueprints.pak"));
			}
		}

		[Fact]
		public void WizardUninstall_DeletesFilesAndFolders_RemovesRouteRecords_AndTheRecord()
		{
			using (Game game = new Game(false))
			{
				Game.InstallThroughWizard(game.Package("a")).Close();
				// The name given is matched against the Name of the list's FileInfo items, so the
				// package is named by its record file, a.inf.
				Form1 form = Game.UninstallThroughWizard("a.inf");
				Assert.Equal("Uninstallation succesful!", Game.Text(form, "finishedInfo2"));
				AssertUninstalled(game);
			}
		}

		[Fact]
		public void CommandLineWithNoButtons_InstallsEveryPackage_AndCloses()
		{
			using (Game game = new Game(false))
			{
				// Both packages add the same NewRoute, so the second merge replaces its record
				// rather than adding one, and Routes.xml still holds two ids.
				game.Run("-NoButtons", game.Package("a"), game.Package("b"));
				AssertInstalled(game, "a");
				AssertInstalled(game, "b");
			}
		}

		[Fact]
		public void SilentInstall_InstallsWithoutWindow_AndMergesScenariosThroughSerz()
		{
			using (Game game = new Game(true))
			{
				game.WriteScenarios(Game.BaseRoute, Game.Record(Game.ScenarioTag, Game.Id(10), "game"));
				game.Run("-Silent", game.Package("a", Game.Id(11)));
				AssertInstalled(game, "a");
				// The game's record comes back first and the package's record after it, both read
				// from Scenarios.bin through serz.exe.
				Assert.Equal(new[] { Game.Id(10) + " game", Game.Id(11) + " package" }, game.Scenarios(Game.BaseRoute));
			}
		}

		[Fact]
		public void CommandLineUninstall_OpensOnTheInstalledPackages()
		{
			using (Game game = new Game(false))
			{
				game.Run("-Silent", game.Package("a"));
				Form1 form = Game.Open("-Uninstall");
				Assert.True(Game.Get<Panel>(form, "UninstallBrowsePackagesPanel").Visible);
				CheckedListBox list = Game.Get<CheckedListBox>(form, "uninstallPackagesListBox");
				Assert.Equal(-1, list.SelectedIndex);
				// OnKeyPress is protected, so it is called through reflection, as though 'a' were
				// typed into the list while nothing is selected. A throw there would reach the
				// test wrapped by Invoke and fail it.
				typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new KeyPressEventArgs('a') });
				Game.UninstallFromList(form, "a.inf");
				AssertUninstalled(game);
			}
		}
	}
}
