/*
 * Tests the NIC check-list tool under Mono on Linux. A fixture seeds a registry with a script and
 * puts on PATH a fake powershell.exe that logs each call. Most tests build the form in this
 * process after emptying the adapter list. Paths that end in Environment.Exit run the program as a
 * child process and click through its windows. OK applies each checked setting with one PowerShell
 * call per keyword, and those calls are compared line by line.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// One Mono registry, one PATH and one working folder serve the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NICCheckList.Tests
{
	/// <summary>
	/// A fresh Mono registry seeded with the network driver's entries for "lo" (which the OS always reports) and for an
	/// adapter the OS does not report, and a powershell.exe on PATH (after a ';') that records each call and answers
	/// with FAKE_ERROR on standard error and the exit code FAKE_EXIT. Needs a display (xvfb-run) and xdotool.
	/// </summary>
	public sealed class Machine : IDisposable
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "NICCheckList.Tests." + Process.GetCurrentProcess().Id);
		public static readonly string Fake = Path.Combine(Dir, "ps"), Calls = Path.Combine(Dir, "calls.txt");

		public Machine()
		{
			Directory.CreateDirectory(Fake);
			string registry = Path.Combine(Dir, "registry");
			// The script seeds a Mono registry with entries for lo and nosuchnic0. The fixture
			// fails if the script exits non-zero.
			Assert.Equal(0, NICCheckListTests.Run("bash", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed-registry.sh")}\" \"{registry}\" lo nosuchnic0"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
			// Each call appends one line: NIC_NAME, NIC_KEYWORD, NIC_VALUE, then the arguments.
			// This is the format the OK tests compare against.
			File.WriteAllText(Path.Combine(Fake, "powershell.exe"),
				$"#!/bin/sh\necho \"$NIC_NAME $NIC_KEYWORD $NIC_VALUE $*\" >> '{Calls}'\nprintf \"$FAKE_ERROR\" >&2\nexit ${{FAKE_EXIT:-0}}\n");
			NICCheckListTests.Run("chmod", $"+x \"{Fake}/powershell.exe\"");
			// FindPowerShell splits PATH on ';', so the ';' makes Fake its own entry, while ':'
			// keeps the Unix entries before it intact.
			Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + ":;" + Fake);
			// Relative files such as nictool.log are written here.
			Environment.CurrentDirectory = Dir;
			// As Main does before building the form
			typeof(Program).GetProperty(nameof(Program.FilePowerShellName)).SetValue(null, Program.FindPowerShell());
		}

		public void Dispose() => Directory.Delete(Dir, true);
	}

	public class NICCheckListTests : IClassFixture<Machine>
	{
		const string NICPath = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4d36e972-e325-11ce-bfc1-08002be10318}\\";
		const string TestKey = "SOFTWARE\\NICCheckList.Tests";
		static readonly string[] Keywords = { "*InterruptModeration", "ITR", "*JumboPacket", "*ReceiveBuffers" };

		public static int Run(string file, string arguments)
		{
			using Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false });
			process.WaitForExit();
			return process.ExitCode;
		}

		/// <summary>
		/// For the paths that end in Environment.Exit: starts NICCheckList in a child process with the environment
		/// changed by <paramref name="env"/>, clicks each window named (a control or message box) once it shows, and
		/// returns the exit code.
		/// </summary>
		static int RunProgram(Action<StringDictionary> env, params string[] windows)
		{
			// The child inherits this process's environment except for what env changes.
			ProcessStartInfo start = new("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NICCheckList.exe")}\"") { UseShellExecute = false };
			env(start.EnvironmentVariables);
			using Process program = Process.Start(start);
			try
			{
				foreach (string window in windows)
					Assert.Equal(0, Run("timeout", $"30 xdotool search --sync --onlyvisible --name \"^{window}$\" mousemove --window %1 5 5 click 1"));
				Assert.True(program.WaitForExit(30000));
				return program.ExitCode;
			}
			finally
			{
				// Kills the child if a click or the wait failed, so it does not outlive the test.
				if (!program.HasExited)
					program.Kill();
			}
		}

		/// <summary>
		/// Builds the form as Main does, from an empty adapter list.
		/// </summary>
		static NICCheckListForm NewForm()
		{
			ClearEditableNICs();
			return new();
		}

		/// <summary>
		/// Replaces the adapter list with an empty one, so the next form fills it from the registry
		/// itself.
		/// </summary>
		static void ClearEditableNICs() => typeof(Program).GetProperty(nameof(Program.EditableNICs)).SetValue(null, new Dictionary<string, NIC>());

		/// <summary>
		/// Returns every descendant control, each listed before its own children.
		/// </summary>
		static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

		/// <summary>
		/// Writes the four values in Keywords order on adapter 0000, which is lo.
		/// </summary>
		static void SetLo(params string[] values)
		{
			using RegistryKey lo = Registry.LocalMachine.OpenSubKey(NICPath + "0000", true);
			for (int i = 0; i < Keywords.Length; i++)
				lo.SetValue(Keywords[i], values[i]);
		}

		[Fact]
		public void WithoutPowerShellShowsTheErrorAndExits1()
		{
			// With PATH reduced to system folders, no powershell.exe is found.
			Assert.Equal(1, RunProgram(env => env["PATH"] = "/usr/bin:/bin", "Error: PowerShell Not Found", "OK"));
		}

		[Fact]
		public void ListsEachReportedAdapterWithItsChanges()
		{
			using (NICCheckListForm form = NewForm())
			{
				// Only lo is kept, because the OS reports no nosuchnic0.
				Assert.Equal(new[] { "lo" }, Program.EditableNICs.Keys);
				Assert.Contains(All(form), c => c.Text == "Description: Gigabit Ethernet Adapter (lo)");
				Assert.Equal(new[] {
					"Name: lo",
					"Interrupt Moderation Disabled  →  Interrupt Moderation Enabled",
					"Interrupt Moderation Rate in Adaptive mode  →  Interrupt Moderation Rate in Extreme mode",
					"Jumbo Packet current value : 1514 bytes  →  Jumbo Packet maximum value : 9014 bytes",
					"Current number of Receive Buffers : 256  →  Maximum number of Receive Buffers : 2048" },
					All(form).OfType<CheckBox>().Select(c => c.Text));
			}
			// With each keyword at its recommended value, only the adapter box remains, checked
			// and disabled. The finally block restores the seeded values.
			SetLo("1", "3600", "9014", "2048");
			try
			{
				using NICCheckListForm form = NewForm();
				CheckBox adapter = All(form).OfType<CheckBox>().Single();
				Assert.True(adapter.Checked && !adapter.Enabled);
				Assert.Contains(All(form), c => c.Text == "Already configured with optimal parameters");
			}
			finally
			{
				SetLo("0", "65535", "1514", "256");
			}
		}

		[Fact]
		public void CheckboxesFollowEachOtherAndEnableOk()
		{
			using NICCheckListForm form = NewForm();
			CheckBox[] boxes = All(form).OfType<CheckBox>().ToArray();
			Control ok = All(form).Single(c => c.Name == "FormOkButton");
			Assert.False(ok.Enabled);

			// Checking a setting checks its adapter box and enables OK. Unchecking the only
			// checked setting unchecks the adapter. Checking the adapter checks all of its
			// settings.
			boxes[2].Checked = true;
			Assert.True(ok.Enabled && boxes[0].Checked);
			boxes[2].Checked = false;
			Assert.False(boxes[0].Checked);
			boxes[0].Checked = true;
			Assert.All(boxes, box => Assert.True(box.Checked));
		}

		[Fact]
		public void OkAppliesEachCheckedSettingAndCancelNothing()
		{
			File.Delete(Machine.Calls);
			File.Delete("nictool.log");
			foreach (string button in new[] { "FormCancelButton", "FormOkButton" })
			{
				NICCheckListForm form = NewForm();
				form.Show();
				All(form).OfType<CheckBox>().First().Checked = true;
				((Button)All(form).Single(c => c.Name == button)).PerformClick();
				Assert.True(form.IsDisposed);
				Assert.Equal(button == "FormOkButton", File.Exists(Machine.Calls));
			}
			string command = "-NoLogo -NonInteractive -Command Set-NetAdapterAdvancedProperty -Name $env:NIC_NAME -RegistryKeyword $env:NIC_KEYWORD -Registryvalue $env:NIC_VALUE";
			// Checking the adapter box checked all four settings, which are applied in Keywords
			// order. Values reach PowerShell through environment variables, and every call but the
			// last gets -NoRestart.
			Assert.Equal(new[] {
				$"lo *InterruptModeration 1 {command} -NoRestart",
				$"lo ITR 3600 {command} -NoRestart",
				$"lo *JumboPacket 9014 {command} -NoRestart",
				$"lo *ReceiveBuffers 2048 {command}" },
				File.ReadAllLines(Machine.Calls));
			Assert.Equal(4, File.ReadAllLines("nictool.log").Count(line => line == "Exit Code: 0"));
		}

		[Fact]
		public void FailedSettingShowsTheErrorAndExits1()
		{
			File.Delete(Machine.Calls);
			// The clicks go to the adapter box, then OK, then the error box's OK. The first failed
			// call stops the rest, so only one call is logged.
			Assert.Equal(1, RunProgram(env => { env["FAKE_ERROR"] = "Set-NetAdapterAdvancedProperty : refused"; env["FAKE_EXIT"] = "1"; },
				"Name: lo", "OK", "Error updating .InterruptModeration in the registry", "OK"));
			Assert.Single(File.ReadAllLines(Machine.Calls));
		}

		[Fact]
		public void WithoutTheAdapterClassKeyShowsTheErrorAndExits1()
		{
			// An empty registry folder has no adapter class key, so reading fails at start-up.
			Assert.Equal(1, RunProgram(env => env["MONO_REGISTRY_PATH"] = Path.Combine(Machine.Dir, "empty"), "Error reading registry", "OK"));
		}

		[Fact]
		public void FindPowerShell_TakesTheFirstFolderBetweenSemicolons()
		{
			File.WriteAllText(Path.Combine(Machine.Dir, "pwsh.exe"), "");
			string path = Environment.GetEnvironmentVariable("PATH");
			// "{Fake}:/bin" is one entry that names no folder. Dir comes next and holds pwsh.exe,
			// so it is found before the last Fake entry.
			Environment.SetEnvironmentVariable("PATH", $"{Machine.Fake}:/bin;{Machine.Dir};{Machine.Fake}");
			try
			{
				Assert.Equal(Path.Combine(Machine.Dir, "pwsh.exe"), Program.FindPowerShell());
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void FindMax_EnumBelowTheBoundAndNumericMax()
		{
			string itr = NICPath + "0000\\Ndi\\Params\\ITR";
			// Without a bound, the enum's largest choice, 65535, is returned. With a bound of
			// 65535, the largest choice below it, 3600, is returned.
			Assert.Equal("65535", KeyOpener.FindMax(itr));
			Assert.Equal("3600", KeyOpener.FindMax(itr, 65535));
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TestKey))
			{
				key.SetValue("type", "dword");
				key.SetValue("max", "09014");
			}
			// A dword max comes back as a number, so 09014 loses its leading zero.
			Assert.Equal("9014", KeyOpener.FindMax(TestKey));
			Assert.Equal("2048", KeyOpener.FindMax(NICPath + "0000\\Ndi\\Params\\*ReceiveBuffers"));
		}

		[Theory]
		[InlineData("1514", "int", true)]
		[InlineData("9014", "int", false)]
		[InlineData("1514", "edit", false)]
		[InlineData(null, "int", false)]
		public void TestParameters_OnlyADefinedSettingBelowItsMaximum(string current, string type, bool recommended)
		{
			string adapter = TestKey + "\\Adapter";
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(adapter))
			using (RegistryKey param = key.CreateSubKey("Ndi\\Params\\*JumboPacket"))
			{
				if (current == null)
					key.DeleteValue("*JumboPacket", false);
				else
					key.SetValue("*JumboPacket", current);
				param.SetValue("type", type);
				param.SetValue("max", "9014");
			}
			NIC.Info info = new("*JumboPacket", NIC.Type.BYTES);
			info.SetValues(adapter);
			// A setting is recommended only when a value is set, its type is int and the value is
			// below the max. So 1514 passes, while 9014, type edit and a missing value do not.
			Assert.Equal(recommended, info.TestParameters());
		}

		[Fact]
		public void NoRestart_OnAllButTheLastCheckedSetting()
		{
			File.Delete(Machine.Calls);
			using NICCheckListForm form = NewForm();
			NIC lo = Program.EditableNICs["lo"];
			lo.CheckedAll(true);
			lo.CheckedInfo("*ReceiveBuffers", false);
			NIC.GetUsedMainCheckBoxes();
			// Three settings are applied, and only the last checked one runs without -NoRestart.
			Assert.Equal(new[] { true, true, false }, File.ReadAllLines(Machine.Calls).Select(line => line.EndsWith(" -NoRestart")));
		}

		[Fact]
		public void RegistryReads_KeepTheirKeysOpenThroughGarbageCollections()
		{
			bool reading = true;
			// Collections and finalizers run nonstop while the hundred fills read the registry.
			Thread collector = new(() => { while (Volatile.Read(ref reading)) { GC.Collect(); GC.WaitForPendingFinalizers(); } });
			collector.Start();
			try
			{
				for (int i = 0; i < 100; i++)
				{
					ClearEditableNICs();
					NIC.FillEditableNICs();
				}
			}
			finally
			{
				// The volatile write and read make the stop flag visible to the collector, and
				// Join waits for it to end.
				Volatile.Write(ref reading, false);
				collector.Join();
			}
		}

		[Theory]
		[InlineData("Set-NetAdapterAdvancedProperty : No adapter\\r\\nAt line:1 char:1", "1", "No adapter")]
		[InlineData("Access is denied.\\nAt line:1 char:1", "1", "Access is denied.")]
		[InlineData("", "2", "set adapter property failed with code 2")]
		public void FailedCall_ReportsTheFirstErrorLineWithoutTheCmdletName(string error, string exitCode, string message)
		{
			ProcessStartInfo start = new(Program.FilePowerShellName) { UseShellExecute = false, RedirectStandardError = true };
			// The literal backslash-n becomes a line break in the fake's printf.
			start.EnvironmentVariables["FAKE_ERROR"] = error;
			start.EnvironmentVariables["FAKE_EXIT"] = exitCode;
			MethodInfo execute = typeof(Program).GetMethod("ExecuteProcessAndLog", BindingFlags.NonPublic | BindingFlags.Static);
			// Invoke wraps the thrown exception. The inner message is the first error line without
			// the cmdlet name and " : ", or a message naming the code when standard error is
			// empty.
			Exception e = Assert.Throws<TargetInvocationException>(() => execute.Invoke(null, new object[] { start }));
			Assert.Equal(message, e.InnerException.Message);
			Assert.EndsWith("Exit Code: " + exitCode, File.ReadAllText("nictool.log").TrimEnd());
		}
	}
}
