// Stands in for PowerShell's Set-NetAdapterAdvancedProperty: sets an adapter's advanced property in the registry.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace PowerShell
{
	public static class Program
	{
		const string Cmdlet = "Set-NetAdapterAdvancedProperty";
		const string NICPath = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4d36e972-e325-11ce-bfc1-08002be10318}";

		static int Main(string[] args)
		{
			// Called as: -NoLogo -NonInteractive -Command "Set-NetAdapterAdvancedProperty -Name $env:NIC_NAME ... [-NoRestart]"
			string[] words = string.Join(" ", args.SkipWhile(a => !a.Equals("-Command", StringComparison.OrdinalIgnoreCase)).Skip(1))
				.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || !words[0].Equals(Cmdlet, StringComparison.OrdinalIgnoreCase))
				return Fail(words.FirstOrDefault(), "The term '" + words.FirstOrDefault() + "' is not recognized as the name of a cmdlet.");

			string name = Argument(words, "-Name"), keyword = Argument(words, "-RegistryKeyword"), value = Argument(words, "-RegistryValue");
			if (name == null || keyword == null || value == null)
				return Fail(Cmdlet, "Cannot validate argument: -Name, -RegistryKeyword and -RegistryValue must not be null or empty.");

			// The adapter's name is the one the OS reports; its registry entry is the one whose NetCfgInstanceId is its id.
			NetworkInterface netIf = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
			using RegistryKey classKey = Registry.LocalMachine.OpenSubKey(NICPath);
			string device = netIf == null || classKey == null ? null : classKey.GetSubKeyNames().FirstOrDefault(d =>
			{
				using RegistryKey k = classKey.OpenSubKey(d);
				return netIf.Id.Equals(k.GetValue("NetCfgInstanceId") as string, StringComparison.OrdinalIgnoreCase);
			});
			if (device == null)
				return Fail(Cmdlet, "No MSFT_NetAdapter objects found with property 'Name' equal to '" + name + "'. Verify the value of the property and retry.");

			using RegistryKey adapter = classKey.OpenSubKey(device, true);
			using RegistryKey param = adapter.OpenSubKey("Ndi\\Params\\" + keyword);
			if (param == null)
				return Fail(Cmdlet, "No matching MSFT_NetAdapterAdvancedPropertySettingData objects found with property 'RegistryKeyword' equal to '" + keyword + "'.");

			string reason = CheckValue(param, value);
			if (reason != null)
				return Fail(Cmdlet, reason);

			// Without -NoRestart the cmdlet restarts the adapter; here the driver entry simply holds the new value.
			adapter.SetValue(keyword, value, RegistryValueKind.String);
			return 0;
		}

		static string Argument(string[] words, string parameter)
		{
			int i = Array.FindIndex(words, w => w.Equals(parameter, StringComparison.OrdinalIgnoreCase));
			if (i < 0 || i + 1 >= words.Length)
				return null;
			// Unlike PowerShell, the command is split at every space before quotes are trimmed, so
			// a quoted value containing a space is cut at that space. Only $env: variables are
			// expanded; any other variable is taken as literal text.
			string word = words[i + 1].Trim('"', '\'');
			string value = word.StartsWith("$env:", StringComparison.OrdinalIgnoreCase) ? Environment.GetEnvironmentVariable(word.Substring(5)) : word;
			return string.IsNullOrEmpty(value) ? null : value;
		}

		/// <summary>
		/// Checks the value against the keyword's Ndi\Params entry as the driver describes it; null when valid.
		/// </summary>
		static string CheckValue(RegistryKey param, string value)
		{
			string type = param.GetValue("type") as string;
			if (type == "enum")
			{
				using RegistryKey values = param.OpenSubKey("Enum");
				string[] names = values?.GetValueNames() ?? new string[0];
				return names.Contains(value) ? null
					: "No matching keyword value found. The following are valid keyword values: " + string.Join(", ", names);
			}
			if (type == "int" || type == "long" || type == "word" || type == "dword")
			{
				long min = long.TryParse(param.GetValue("min") as string, out long m) ? m : long.MinValue;
				long max = long.TryParse(param.GetValue("max") as string, out m) ? m : long.MaxValue;
				long step = long.TryParse(param.GetValue("step") as string, out m) && m > 0 ? m : 1;
				if (!long.TryParse(value, out long number) || number < min || number > max || (min != long.MinValue && (number - min) % step != 0))
					return "The value '" + value + "' is not valid for this keyword. The valid range is " + param.GetValue("min") + " to " + param.GetValue("max") + " in steps of " + step + ".";
			}
			return null;
		}

		static int Fail(string command, string reason)
		{
			Console.Error.WriteLine(command + " : " + reason);
			return 1;
		}
	}
}
