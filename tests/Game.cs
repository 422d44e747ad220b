using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using RailSim_Package_Manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PackageManager.Tests
{
	// A game install folder of its own in the temporary folder, named in the registry as the game's,
	// with the packages made for it and the program driven on it, as a form or as the built exe.
	public class Game : IDisposable
	{
		public const string RouteTag = "cRouteProperties";
		public const string ScenarioTag = "cScenarioProperties";
		public static readonly string BaseRoute = Id(1);
		public static readonly string NewRoute = Id(2);
		public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

		static Game()
		{
			// Mono keeps its registry in files: the tests write to one of their own, not to the machine's.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PackageManager.Tests.registry"));
		}

		public Game(bool withSerz)
		{
			Directory.CreateDirectory(Folder + "/plugins");
			Directory.CreateDirectory(Folder + "/Content/Routes/" + BaseRoute);
			File.WriteAllText(Folder + "/plugins/GameManager.rsp", "");
			File.WriteAllText(Folder + "/Content/Routes.xml", RecordSet(Record(RouteTag, BaseRoute, "base")));
			if (withSerz)
			{
				File.Copy(AppDomain.CurrentDomain.BaseDirectory + "/serz.exe", Folder + "/serz.exe");
			}
			using (RegistryKey game = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{0824EE6D-137F-4B83-9628-8E7B000BEBA6}"))
			{
				game.SetValue("InstallLocation", Folder + "\\");
				game.Flush();
			}
		}

		public void Dispose()
		{
			Directory.Delete(Folder, true);
		}

		public static string Id(int number)
		{
			return "00000000-0000-0000-0000-" + number.ToString("D12");
		}

		// A record as addToXML and removeXML read it: the start tag, and the id seven lines below it.
		public static string Record(string tag, string id, string name)
		{
			return "\t\t<" + tag + " d:id=\"1\">\n\t\t\t<ID>\n\t\t\t\t<cGUID>\n\t\t\t\t\t<UUID>\n\t\t\t\t\t\t<e>0</e>\n\t\t\t\t\t\t<e>0</e>\n\t\t\t\t\t</UUID>\n"
				+ "\t\t\t\t\t<DevString d:type=\"cDeltaString\">" + id + "</DevString>\n\t\t\t\t</cGUID>\n\t\t\t</ID>\n\t\t\t<Name>" + name + "</Name>\n\t\t</" + tag + ">\n";
		}

		public static string RecordSet(string records)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<cRecordSet xmlns:d=\"http://www.kuju.com/TnT/2003/Delta\" d:version=\"1.0\" d:id=\"1\">\n\t<Record>\n" + records + "\t</Record>\n</cRecordSet>\n";
		}

		// A package's Route.xml or ScenarioInfo.xml entry: the number of ids, the ids, then their records.
		public static byte[] RecordsEntry(string tag, params string[] ids)
		{
			StringBuilder entry = new StringBuilder();
			entry.Append((char)ids.Length).Append('\n');
			foreach (string id in ids)
			{
				entry.Append(id).Append('\n');
			}
			foreach (string id in ids)
			{
				entry.Append(Record(tag, id, "package"));
			}
			return Encoding.ASCII.GetBytes(entry.ToString());
		}

		// An .rpk, a zip whose entry names start with a backslash: a new route with one file, an update of the
		// game's own route and, if any are named, scenarios for the game's own route.
		public string Package(string name, params string[] scenarios)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), name + ".rpk");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>
			{
				{ "\\Content\\Routes\\" + NewRoute + "\\Route.xml", RecordsEntry(RouteTag, BaseRoute, NewRoute) },
				{ "\\Content\\Routes\\" + NewRoute + "\\Scenery\\" + name + ".bin", new byte[] { 1, 2, 3 } },
			};
			if (scenarios.Length > 0)
			{
				entries.Add("\\Content\\Routes\\" + BaseRoute + "\\ScenarioInfo.xml", RecordsEntry(ScenarioTag, scenarios));
			}
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(path)))
			{
				zip.NameTransform = null;
				foreach (KeyValuePair<string, byte[]> entry in entries)
				{
					zip.PutNextEntry(new ZipEntry(entry.Key));
					zip.Write(entry.Value, 0, entry.Value.Length);
				}
			}
			return path;
		}

		public static string[] Ids(string xml)
		{
			List<string> ids = new List<string>();
			foreach (Match id in Regex.Matches(File.ReadAllText(xml), "cDeltaString\">(.{36})</DevString>\\s*</cGUID>\\s*</ID>\\s*<Name>(\\w+)"))
			{
				ids.Add(id.Groups[1].Value + " " + id.Groups[2].Value);
			}
			return ids.ToArray();
		}

		public string ScenariosBin(string route)
		{
			return Folder + "/Content/Routes/" + route + "/Scenarios.bin";
		}

		public void WriteScenarios(string route, string records)
		{
			Directory.CreateDirectory(Folder + "/Content/Routes/" + route);
			File.WriteAllText(Folder + "/Content/Routes/" + route + "/Scenarios.xml", RecordSet(records));
			Serz(Folder + "/Content/Routes/" + route + "/Scenarios.xml");
		}

		// The scenario records of a route's Scenarios.bin, read back through the stand-in for serz.exe.
		public string[] Scenarios(string route)
		{
			Serz(ScenariosBin(route));
			string[] ids = Ids(Folder + "/Content/Routes/" + route + "/Scenarios.xml");
			File.Delete(Folder + "/Content/Routes/" + route + "/Scenarios.xml");
			return ids;
		}

		void Serz(string file)
		{
			Start(Folder + "/serz.exe", file);
		}

		// The built exe, started as its users start it, with this process's MONO_IOMAP and DISPLAY.
		public void Run(params string[] args)
		{
			Start(AppDomain.CurrentDomain.BaseDirectory + "/PackageManager.exe", args);
		}

		static void Start(string exe, params string[] args)
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"");
			start.UseShellExecute = false;
			start.RedirectStandardError = true;
			using (Process run = Process.Start(start))
			{
				string errors = run.StandardError.ReadToEnd();
				Assert.True(run.WaitForExit(60000), exe + " did not finish");
				Assert.True(run.ExitCode == 0, errors);
			}
		}

		// The form made as Main makes it, shown, so that its Load event sets it up.
		public static Form1 Open(params string[] args)
		{
			Form1 form = new Form1(args, false);
			form.Show();
			return form;
		}

		public static T Get<T>(Form1 form, string name)
		{
			return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		public static void Click(Form1 form, string button)
		{
			Get<Button>(form, button).PerformClick();
		}

		public static string Text(Form1 form, string label)
		{
			return Get<Control>(form, label).Text;
		}

		// The wizard up to its folder page: Install, then the package typed in.
		public static Form1 ChooseFolderPage(string package)
		{
			Form1 form = Open();
			Click(form, "nextIntro");
			Get<TextBox>(form, "sourceLabelChooseFile").Text = package;
			Click(form, "nextIChoosePackage");
			return form;
		}

		// Install through the wizard: up to the folder page, the folder from the registry, Install, Next.
		public static Form1 InstallThroughWizard(string package)
		{
			Form1 form = ChooseFolderPage(package);
			Click(form, "nextIChooseDirectory");
			Click(form, "install");
			Click(form, "nextiInstallation");
			return form;
		}

		// Uninstall through the wizard: Uninstall, the folder from the registry, then as UninstallFromList.
		public static Form1 UninstallThroughWizard(params string[] packages)
		{
			Form1 form = Open();
			Get<RadioButton>(form, "rbUninstall").Checked = true;
			Click(form, "nextIntro");
			Click(form, "nextUChooseDirectory");
			UninstallFromList(form, packages);
			return form;
		}

		// Uninstall from the list of installed packages, checking those named.
		public static void UninstallFromList(Form1 form, params string[] packages)
		{
			CheckedListBox list = Get<CheckedListBox>(form, "uninstallPackagesListBox");
			for (int i = 0; i < list.Items.Count; i++)
			{
				if (Array.IndexOf(packages, ((FileInfo)list.Items[i]).Name) >= 0)
				{
					list.SetItemChecked(i, true);
				}
			}
			Click(form, "nextUBrowsePackages");
			Click(form, "uninstall");
			Click(form, "nextuUninstallation");
		}
	}
}
