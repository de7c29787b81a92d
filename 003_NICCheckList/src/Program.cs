using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System;
using System.Windows.Forms;

namespace NICCheckList
{
	public static class Program
	{
		/// <summary>
		/// Win32 code for a user-cancelled operation.
		/// </summary>
		const uint ERROR_CANCELLED = 1223; // User Cancelled the operation
		static NICCheckListForm MainForm;

		/// <summary>
		///  Instanciation of our Dictionnary which will only contain the NIC editable by the program
		///  This list is empty upon creation.
		/// </summary>
		public static Dictionary<string, NIC> EditableNICs { get; private set; }
		public static string FilePowerShellName { get; private set; }

		[STAThread]
		static void Main()
		{
			// PowerShell must be found before any UI is built; without it the program stops.
			FilePowerShellName = FindPowerShell();
			if (FilePowerShellName == null)
			{
				NICCheckListForm.NoPowerShellFound();
			}
			else
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				EditableNICs = new();

				MainForm = new();

				Application.Run(MainForm);
			}
		}

		public static string FindPowerShell()
		{
			string[] shellNames = { "powershell.exe", "pwsh.exe" };
			// The first PATH folder holding either executable wins, and powershell.exe is
			// preferred within a folder; throws if PATH is unset.
			string[] paths = Environment.GetEnvironmentVariable("PATH").Split(';');
			foreach (string path in paths)
			{
				foreach (string shellName in shellNames)
				{
					string pwshPath = Path.Combine(path, shellName);
					if (File.Exists(pwshPath))
					{
						return pwshPath;
					}
				}
			}
			return null;
		}

		public static void ExecutePowerShellCommand(string nameNIC, string registryKeyword, string registryValue, bool isLast)
		{
			// The restart command should only be added when there is only one child possibility for one NIC
			string isLast_cmd = isLast ? "":" -NoRestart";
			// The values are handed over through environment variables so that they are never parsed as code
            string powerShellcmd = "-Command \""
				+ "Set-NetAdapterAdvancedProperty"
				+ " -Name $env:NIC_NAME"
				+ " -RegistryKeyword $env:NIC_KEYWORD"
				+ " -Registryvalue $env:NIC_VALUE"
				+ isLast_cmd
				+ "\"";

			// Standard error is redirected so its first line can be shown to the operator.
			ProcessStartInfo startInfo = new()
			{
				CreateNoWindow = true,
				UseShellExecute = false,
				RedirectStandardError = true,
				FileName = FilePowerShellName,
				Arguments = "-NoLogo -NonInteractive " + powerShellcmd
			};
			// These variables reach only the child process, which reads them through $env: in the
			// command.
			startInfo.EnvironmentVariables["NIC_NAME"] = nameNIC;
			startInfo.EnvironmentVariables["NIC_KEYWORD"] = registryKeyword;
			startInfo.EnvironmentVariables["NIC_VALUE"] = registryValue;
			try
			{
				ExecuteProcessAndLog(startInfo);
			}
			catch (Exception e)
			{
				NICCheckListForm.ReportException(e, "updating " + registryKeyword + " in the registry");
			}
		}

		static void ExecuteProcessAndLog(ProcessStartInfo startInfo)
		{
			// Relative path, so the log is written in the current working directory and appended
			// to on every run.
			const string logFile = "nictool.log";
			File.AppendAllText(logFile, $"[{DateTime.Now}]\n");

			using (Process process = Process.Start(startInfo))
			{
				// Read any error output
				string error = process.StandardError.ReadToEnd();
				string errorInfo = null;
				if (!string.IsNullOrEmpty(error))
				{
					File.AppendAllText(logFile, $"Error: {error}\n");
					// Keeps only the first line, with the cmdlet-name prefix then " : " removed
					// below, e.g. "Set-NetAdapterAdvancedProperty : X" becomes "X".
					errorInfo = error.Split('\r', '\n')[0];
				}
				process.WaitForExit();
				File.AppendAllText(logFile, $"Exit Code: {process.ExitCode}\n\n");

				// We take the first line of the error message, which contains usefull information
				// to unterstand the problem.
				if (process.ExitCode != 0)
				{
					if (errorInfo != null)
					{
						if (errorInfo.StartsWith("Set-NetAdapterAdvancedProperty"))
							errorInfo = errorInfo.Substring("Set-NetAdapterAdvancedProperty".Length);
						if (errorInfo.StartsWith(" : "))
							errorInfo = errorInfo.Substring(" : ".Length);
						throw new Exception(errorInfo);
					}
					else
					{
						// If we cannot explain the error in any way, report the exit code
						throw new Exception($"set adapter property failed with code {process.ExitCode}");
					}
				}					
			}
		}
	}
}
