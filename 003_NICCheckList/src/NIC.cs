using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace NICCheckList
{
	/// <summary>
	/// The register path we will be working with
	/// </summary>
	public class KeyOpener : System.IDisposable
	{
		/// <summary>
		/// The default value that will be given to our functionnality enabling or not
		/// the recommend changes of our NICs.
		/// </summary>
		public const int DefaultValue = -1; // Chosen to give the program the ability to handle any parameter value possible

		/// <summary>
		/// The key set from the path
		/// </summary>
		readonly Microsoft.Win32.RegistryKey Key;

		/// <summary>
		/// Used to enumerate the subkeys of a key
		/// </summary>
		int Index = 0;

		/// <summary>
		/// The key opener constructor
		/// </summary>
		/// <param name="path"> the register path for the given key</param>
		public KeyOpener(string path)
		{
			// Throws rather than returning a half-built object, so every other member may assume
			// Key is non-null.
			Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
			if (Key == null)
			{
				throw new System.Exception("Register Key not found: " + path);
			}
		}

		/// <summary>
		/// Closes the key
		/// </summary>
		public void Dispose() => Key.Close();

		/// <summary>
		/// Enumerate the current subkey(s) from the given path
		/// </summary>
		/// <returns> the name of the current subkey</returns>
		public string EnumKey() => Index < Key.SubKeyCount ? Key.GetSubKeyNames()[Index++] : null;

		/// <summary>
		/// Enumerate the current value(s) from the given path
		/// </summary>
		/// <returns> the name of the current value </returns>
		private string EnumValue() => Index < Key.ValueCount ? Key.GetValueNames()[Index++] : null;
		
		/// <summary>
		/// Function to get the value from a setting on the register as a string
		/// </summary>
		/// <param name="path"> the register path from the key we want to open</param>
		/// <param name="settingName"> the name of the setting we want</param>
		/// <returns> the value corresponding to the setting name</returns>
		public static string Value(string path, string settingName)
		{
			using KeyOpener opener = new(path);
			return (string)opener.Key.GetValue(settingName);
		}

		/// <summary>
		/// Function to get the max value from a setting on the register.
		/// Depending on the value's type, will open or not a new key in the register
		/// </summary>
		/// <param name="path"> the register path from the key we want to open</param>
		/// <param name="allValuesBelow"> a value for which any value on the register which
		///   is higher than that will not be taken in account </param>
		/// <returns> the max value corresponding to the setting name</returns>
		public static string FindMax(string path, long allValuesBelow = DefaultValue)
		{
			// Stays null when the type is neither "enum", "dword" nor "int", or when an enum has
			// no values; callers treat null as "setting not defined".
			string max = null;
			string type = Value(path, "type");
			long maxValue = 0;

			if (type == "enum")
			{
				string value;
				// Throws if the setting has no Enum subkey even though its type says "enum".
				using KeyOpener subkey = new(path + "\\Enum");

				// Looking for max in the "enum" of the setting
				while ((value = subkey.EnumValue()) != null)
				{
					// Comparing against DefaultValue (-1) means "no upper bound"; otherwise only
					// entries strictly below the bound count, e.g. with 65535 the entries 0, 1 and
					// 65535 give a max of 1.
					if (allValuesBelow == DefaultValue || long.Parse(value) < allValuesBelow)
					{
						// Enum value names must parse as integers, or long.Parse throws and the
						// whole registry read fails.
						long temp = long.Parse(value);
						if (maxValue < temp)
							maxValue = temp;
					}
					// Assigned on every pass, so an enum whose entries all exceed the bound still
					// yields "0", not null.
					max = maxValue.ToString();
				}
			}
			else if (type == "dword" || type == "int")
			{
				string minMax = Value(path, "max");

				// max being the value for these types
				if (minMax != null)
				{
					// Round-tripping through long normalises the text, e.g. "09014" becomes
					// "9014", and throws on non-numeric content.
					max = (long.Parse(minMax)).ToString();
				}
			}
			return max;
		}
		
		/// <summary>
		/// Function to get what is printable instead of a numerical value 
		/// (Who is human anyway !? ;'))
		/// </summary>
		/// <param name="path"> the register path from the key we want to open</param>
		/// <param name="numerical"> the numerical value we want to transform</param>
		/// <returns> a printable value instead of the numerical one that was given
		///    or if no corresponding printable value is found returns the numerical value back </returns>
		public static string GetPrintable(string path, string numerical)
		{
			// Looks up the Enum key value named by the number, e.g. "1" may map to "Enabled";
			// unknown numbers are shown as they are.
			return Value(path, numerical) ?? numerical;
		}
	}

	/// <summary>
	/// Main Class where we treat our Network Interface Card
	/// </summary>
	public class NIC
	{
		// Interface object

		readonly Info InterruptInfo = new("*InterruptModeration", Type.ENABLED);

		/// <summary>
		/// Filled with AdaptativeValue as the bound, so 65535 is never proposed as the maximum of
		/// this setting.
		/// </summary>
		readonly Info InterruptRateInfo = new("ITR", Type.MODE);
		
		readonly Info JumboInfo = new("*JumboPacket", Type.BYTES);
		
		readonly Info ReceiveBuffersInfo = new("*ReceiveBuffers", Type.NUMBER);

		public List<Info> Infos { get; } = new();
		
		// Interface properties

		public string Uuid { get; private set; }
		
		public string Name { get; private set; }

		public string Description { get; private set; }
		
		const string Arrow = "→";

		/// <summary>
		/// Passed as the exclusive upper bound when searching the interrupt rate's maximum.
		/// </summary>
		const int AdaptativeValue = 65535;

		const int DefaultValue = -1;

		public bool IsChecked { get; set; } = false;

		// Interface Functions

		public void CheckedAll(bool isChecked)
		{
			IsChecked = isChecked;
			foreach (Info info in Infos)
			{
				info.IsChecked = isChecked;
			}
		}

		public void CheckedInfo(string infoName, bool isChecked)
		{
			foreach (Info info in Infos)
			{
				if (info.Parameter == infoName)
				{
					info.IsChecked = isChecked;
				}
			}
		}

		/// <summary>
		/// True if at least one setting exists on the adapter with a usable maximum, even when it
		/// is already at that maximum.
		/// </summary>
		bool TestNICChildAvailable() => (InterruptInfo.IsDefined || InterruptRateInfo.IsDefined 
		                                 || JumboInfo.IsDefined || ReceiveBuffersInfo.IsDefined);
		
		/// <summary>
		/// Reads the IsChecked flag of all four settings, including those not listed in Infos.
		/// </summary>
		public bool TestAreChecked() => (InterruptInfo.IsChecked || InterruptRateInfo.IsChecked 
		                                 || JumboInfo.IsChecked || ReceiveBuffersInfo.IsChecked);

		void FillFromRegistry(string path)
		{
			Description = KeyOpener.Value(path, "DriverDesc") ?? "No description";
			FillInfo(InterruptInfo, path);
			// Order matters only for display: settings appear in the panel in the order they are
			// added to Infos.
			FillInfo(InterruptRateInfo, path, AdaptativeValue);
			FillInfo(JumboInfo, path);
			FillInfo(ReceiveBuffersInfo, path);
		}

		void FillInfo(Info info, string path, long allvaluesbelow = KeyOpener.DefaultValue)
		{
			info.SetValues(path, allvaluesbelow);
			// Settings already at their maximum stay out of Infos, so they get no checkbox and are
			// never sent to PowerShell.
			if (info.TestParameters()) // if defined and not already set to optimal
				Infos.Add(info);
		}

		static void GetAllNIC(Dictionary<string, NIC> currentNICs)
		{
			// The network adapter device class key; each adapter instance is a four-digit numbered
			// subkey under it.
			string NICPath = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4d36e972-e325-11ce-bfc1-08002be10318}\\";

			// Getting the NIC devices
			using KeyOpener key = new(NICPath);

			// Browsing the devices
			string device;
			while ((device = key.EnumKey()) != null)
			{
				// Length 4 -> sure to be a device
				if (device.Length == 4 && int.TryParse(device, out _)) // -> check if it is a number
				{
					// Looking for a needed value, if found, consider it is a NIC
					string uuid = KeyOpener.Value(NICPath + device, "NetCfgInstanceId");
					// Instances without NetCfgInstanceId are not treated as adapters.
					if (uuid != null)
					{
						// Dictionary.Add throws on a duplicate id, which the form reports as a
						// registry read error.
						currentNICs.Add(uuid, new());
						currentNICs[uuid].FillFromRegistry(NICPath + device);
					}
				}
			}
		}

		public static void FillEditableNICs()
		{
			Dictionary<string, NIC> NICpossibilites = new();
			GetAllNIC(NICpossibilites);

			// Only registry adapters also reported by the OS are kept; the match uses the instance
			// id as the key.
			foreach (NetworkInterface netIf in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (NICpossibilites.TryGetValue(netIf.Id, out NIC nic))
				{
					nic.Uuid = netIf.Id;
					nic.Name = netIf.Name;
					// Adapters with none of the four settings defined are left out of the form
					// entirely.
					if (nic.TestNICChildAvailable())
						Program.EditableNICs.Add(netIf.Id, nic);
				}
			}
		}

		public static void GetUsedMainCheckBoxes()
		{
			foreach (KeyValuePair<string, NIC> editableNIC in Program.EditableNICs)
			{
				// Adapters with nothing to change are marked checked by the form, but have no
				// Infos, so no command runs for them.
				if (editableNIC.Value.IsChecked)
					Info.ExecuteCommandForUsedChildCheckBoxes(editableNIC.Value);
			}
		}

		public enum Type
		{
			MODE, BYTES, NUMBER, ENABLED
		}
		
		public class Info
		{
			// State
			public string Parameter { get; private set; }
			/// <summary>
			/// Set only when both a current value and a maximum were found.
			/// </summary>
			public bool IsDefined { get; private set; } = false;
			public bool IsChecked { get; set; } = false;
				
			// Description
			private string ParameterDesc { get; set; }
			private string CurrentValue { get; set; }
			private string MaxValue { get; set; }
			private string CurrentMode { get; set; } // "Disabled" or "Enabled" / "Adaptive" or "Something"
			private string MaxMode { get; set; } // "Adaptive" or "Something"
			public string Description => type switch
			{
				Type.MODE 		=> ParameterDesc + " in " + CurrentMode + " mode  →  " + ParameterDesc + " in " + MaxMode + " mode",
				Type.BYTES 		=> ParameterDesc + " current value : " + CurrentValue + " bytes  →  " + ParameterDesc + " maximum value : " + MaxValue + " bytes",
				Type.NUMBER 	=> "Current number of " + ParameterDesc + " : " + CurrentValue + "  →  " + "Maximum number of " + ParameterDesc + " : " + MaxValue,
				Type.ENABLED 	=> ParameterDesc + " " + CurrentMode + "  →  " + ParameterDesc + " " + MaxMode,
				_ => throw new System.ArgumentOutOfRangeException(nameof(type)),
			};

			// Not accessible for other classes
			readonly Type type; // To determine the type of parameter

			// Constructor
			public Info(string param, Type t)
			{
				type = t;
				Parameter = param;
			}
			
			// Member functions
			public bool TestParameters() => IsDefined && CurrentValue != MaxValue;

			public void SetValues(string path, long allValuesBelow = KeyOpener.DefaultValue)
			{
				// A missing keyword leaves the setting undefined and skips all further reads.
				CurrentValue = KeyOpener.Value(path, Parameter);
				if (CurrentValue != null)
				{
					path += "\\Ndi\\Params\\" + Parameter;

					ParameterDesc = KeyOpener.Value(path, "ParamDesc") ?? Parameter;
					MaxValue = KeyOpener.FindMax(path, allValuesBelow);
					if (MaxValue != null)
					{	
						IsDefined = true;
						path += "\\Enum";
						// Modes are only filled for enum-style settings; for plain numbers they
						// stay null and only the value texts are used in descriptions.
						using var enumKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
						if (enumKey != null)
						{
							// The subkey "Enum" necessarily contains the modes of the value ("Enabled","Disabled", etc...).
							// We take their printable form instead of the number they are associated to.
							CurrentMode = KeyOpener.GetPrintable(path, CurrentValue);
							MaxMode 	= KeyOpener.GetPrintable(path, MaxValue);
						}
					}
				}
			}

			public static void ExecuteCommandForUsedChildCheckBoxes(NIC editableNIC)
			{
				// Selects the settings to apply first so the last one can be flagged before
				// running any command.
				List<Info> toApply = new();

				// Counters
				int currIndex = 0;
				foreach (Info info in editableNIC.Infos)
				{
					// Testing whether the parameters given are valid or if they have to be skipped
					if (info.TestParameters() && info.IsChecked)
						toApply.Add(info);
					
				}
				foreach (Info info in toApply)
				{
					++currIndex;
					// Only the final command may restart the adapter, so a NIC restarts once after
					// all its changes.
					Program.ExecutePowerShellCommand(editableNIC.Name, info.Parameter, info.MaxValue, (currIndex == toApply.Count));
				}
			}
		}
	}
}
