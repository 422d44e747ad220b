/*
 * Each test installs a package whose ScenarioInfo.xml carries scenario records for the base route,
 * then reads that route's Scenarios.bin back as id and name pairs through Game.Scenarios.
 */
using System.IO;
using RailSim_Package_Manager;
using Xunit;

namespace PackageManager.Tests
{
	// The scenario half of install and uninstall, through the game's serz.exe (its stand-in, in the game's folder).
	public class ScenarioTests
	{
		[Fact]
		public void InstallIntoExistingScenariosBin_ReplacesSameIdsKeepsOthers_AndUninstallTakesThemOut()
		{
			using (Game game = new Game(true))
			{
				game.WriteScenarios(Game.BaseRoute, Game.Record(Game.ScenarioTag, Game.Id(10), "game") + Game.Record(Game.ScenarioTag, Game.Id(11), "game"));
				Game.InstallThroughWizard(game.Package("a", Game.Id(11), Game.Id(12))).Close();
				// Id 11 was in both, so the package's record replaced the game's; 10 stayed and 12
				// was added.
				Assert.Equal(new[] { Game.Id(10) + " game", Game.Id(11) + " package", Game.Id(12) + " package" }, game.Scenarios(Game.BaseRoute));
				Game.UninstallThroughWizard("a.inf");
				// Uninstall takes out every id the package brought, 11 included, though 11 had
				// been the game's before the install.
				Assert.Equal(new[] { Game.Id(10) + " game" }, game.Scenarios(Game.BaseRoute));
			}
		}

		[Fact]
		public void InstallWithoutScenariosBin_WritesANewOne_AndUninstallDeletesItWhenEmptied()
		{
			using (Game game = new Game(true))
			{
				Game.InstallThroughWizard(game.Package("a", Game.Id(11))).Close();
				Assert.Equal(new[] { Game.Id(11) + " package" }, game.Scenarios(Game.BaseRoute));
				Game.UninstallThroughWizard("a.inf");
				Assert.False(File.Exists(game.ScenariosBin(Game.BaseRoute)));
			}
		}

		[Fact]
		public void InstallWithoutSerz_SaysSerzCouldNotBeLocated()
		{
			using (Game game = new Game(false))
			{
				// No serz.exe was copied in and the package carries a scenario record, so the
				// install fails with this message.
				Form1 form = Game.InstallThroughWizard(game.Package("a", Game.Id(11)));
				Assert.Equal("was not successfully installed - serz.exe could not be located", Game.Text(form, "finishedInfo2"));
			}
		}
	}
}
