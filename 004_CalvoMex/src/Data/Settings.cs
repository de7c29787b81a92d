/*
 * Keeps a program's named settings as strings in one file under the shared documents folder, and
 * resolves a set of product folders there. The constructor chooses the file from the per-assembly
 * AppFullPath folder, the sub-folders and the file type, then loads the file into _savedSettings.
 * The typed getters return a default and add it when a name is missing. Every change or addition
 * is followed by SaveSettings, which rewrites the whole file from that list. Getters read the
 * list, not the file, so edits made to the file after construction are not seen. Every folder
 * property except the desktop one creates its folder on each read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using CalvoMex.Debugging;
using CalvoMex.Utils;

namespace CalvoMex.Data
{
	public class Settings
	{
		#region Setter File I/O constants
		/// <summary>
		/// The '/' in these .NET custom formats is replaced by the current culture's date
		/// separator, and M, d, H, m and s are not zero-padded.
		/// </summary>
		public const string DateTimeFormat = "yyyy/M/d";
		public const string DateTimeFormatLong = "yyyy/M/d H:m:s";

		public const double WarningPeriod = 30;
		public const double WarningUses = 10;
		#endregion
		/// <summary>
		/// In-memory copy of the file's entries in file order; duplicate names read from the file
		/// are kept as they are.
		/// </summary>
		private readonly List<Setting> _savedSettings = new List<Setting>();

		private string _settingsFilePath;

		public System.Collections.ObjectModel.ReadOnlyCollection<Setting> AllSettings => new System.Collections.ObjectModel.ReadOnlyCollection<Setting>(this._savedSettings);
		/// <summary>
		/// Each of these builds a new TimeSpan on every read: 15 seconds, twice that (30 seconds),
		/// and 1 second.
		/// </summary>
		public static TimeSpan DefaultTimeSpan => new TimeSpan(0, 0, 0, 15);
		public static TimeSpan RefreshRate => new TimeSpan(0, 0, 0, 15);
		public static TimeSpan DoubleRefreshRate => RefreshRate + RefreshRate;
		public static TimeSpan ShorterRefreshRate => new TimeSpan(0, 0, 0, 1);

		public static string AppFullPath
		{
			get
			{
				// Each assembly gets its own folder under the shared CalvoMex folder. It is created
				// on every read.
				var appfullpath = Path.Combine(CalvoMexFullPath, AssemblyNameParser.GetAssemblyName());
				Directory.CreateDirectory(appfullpath);
				return appfullpath;
			}
		}

		/// <summary>
		/// Appends the platform directory separator, so "Logs" becomes "Logs\" on Windows.
		/// </summary>
		public static string MatlabPathFormat(string windowsPath)
			=> $"{windowsPath}{Path.DirectorySeparatorChar}";

		private static readonly string baseFolder = "CalvoMex";
		private static readonly string licensingFolder = "Licensing";
		private static readonly string downloadCenterFolder = "DownloadCenter";
		private static readonly string downloadsFolder = "Downloads";
		private static readonly string loggingFolder = "Logging";
		private static readonly string speedPodFolder = "SpeedPod";
		private static readonly string forcePodFolder = "ForcePod";
		private static readonly string pressurePodFolder = "PressurePod";
		private static readonly string sensorPodFolder = "SensorPod";
		private static readonly string sealScanFolder = "SealScan";
		private static readonly string energyPodFolder = "EnergyPod";
		private static readonly string speedBayFolder = "SpeedBay";
		private static readonly string windowSetterFolder = "WindowSetter";
		private static readonly string controlPackFolder = "ControlPack";
		private static readonly string inertiaPackFolder = "InertiaPack";
		private static readonly string tireTempPackFolder = "TireTempPack";
		private static readonly string gpsPackFolder = "GPSPack";
		private static readonly string brakeTempPackFolder = "BrakeTempPack";
		private static readonly string slipAnglePackFolder = "SlipAnglePack";
		private static readonly string canPackFolder = "CANPack";
		private static readonly string trackTempPackFolder = "TrackTempPack";
		private static readonly string strikerPodFolder = "StrikerPod";
		private static readonly string aeroPackFolder = "AeroPack";
		private static readonly string canPodFolder = "CANPod";
		private static readonly string trackerPackFolder = "TrackerPack";
		private static readonly string driverPackFolder = "DriverPack";
		private static readonly string driverIOPackFolder = "DriverIOPack";
		private static readonly string slam3Folder = "Slam3";

		public static string CalvoMexFullPath
		{
			get
			{
				// CommonDocuments\CalvoMex, the base that the licensing and download paths below
				// also start from.
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string CalvoMexKeyIdPath
        {
			get
			{
				// Returns the common application data root itself, with no CalvoMex subfolder.
				var filepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
        }

        public static string CalvoMexLicensePath
        {
            get
            {
				// Returns the common pictures root itself, with no CalvoMex subfolder.
				var filepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures);
                Directory.CreateDirectory(filepath);
                return filepath;
            }
        }

        public static string CalvoMexC2VPath
		{
			get
			{
				// CommonDocuments\CalvoMex\Licensing, created on every read.
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, licensingFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string SpeedPodFirmwareUpdatePath
		{
			get
			{
				// Builds the same path shape as GetDownloadsPath, written out inline; the
				// properties further down use that helper instead.
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, speedPodFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}
		public static string SensorPodFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, sensorPodFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}
		public static string ForcePodFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, forcePodFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string PressurePodFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, pressurePodFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string SealScanFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, sealScanFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string EnergyPodFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, energyPodFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string SpeedBayFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, speedBayFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		public static string WindowSetterFirmwareUpdatePath
		{
			get
			{
				var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, windowSetterFolder, downloadsFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		/// <summary>
		/// Builds CommonDocuments\CalvoMex\DownloadCenter\&lt;productFolder&gt;\Downloads and
		/// creates it on every call.
		/// </summary>
		public static string GetDownloadsPath(string productFolder)
        {
			var filepath = Path.Combine(
					Environment.GetFolderPath(
						Environment.SpecialFolder.CommonDocuments), baseFolder, downloadCenterFolder, productFolder, downloadsFolder);
			Directory.CreateDirectory(filepath);
			return filepath;
        }

		public static string ControlPackFirmwareUpdatePath => GetDownloadsPath(controlPackFolder);

		public static string InertiaPackFirmwareUpdatePath => GetDownloadsPath(inertiaPackFolder);

		public static string TireTempPackFirmwareUpdatePath => GetDownloadsPath(tireTempPackFolder);

		public static string BrakeTempPackFirmwareUpdatePath => GetDownloadsPath(brakeTempPackFolder);

		public static string GPSPackFirmwareUpdatePath => GetDownloadsPath(gpsPackFolder);

		public static string SlipAnglePackFirmwareUpdatePath => GetDownloadsPath(slipAnglePackFolder);

		public static string CANPackFirmwareUpdatePath => GetDownloadsPath(canPackFolder);

		public static string TrackTempPackFirmwareUpdatePath => GetDownloadsPath(trackTempPackFolder);

		public static string StrikerPodFirmwareUpdatePath => GetDownloadsPath(strikerPodFolder);

		public static string AeroPackFirmwareUpdatePath => GetDownloadsPath(aeroPackFolder);

		public static string CANPodFirmwareUpdatePath => GetDownloadsPath(canPodFolder);

		public static string TrackerPackFirmwareUpdatePath => GetDownloadsPath(trackerPackFolder);

		public static string DriverPackFirmwareUpdatePath => GetDownloadsPath(driverPackFolder);

		public static string DriverIOPackFirmwareUpdatePath => GetDownloadsPath(driverIOPackFolder);

		public static string Slam3FirmwareUpdatePath => GetDownloadsPath(slam3Folder);

		public static string DesktopFolderPath
		{
			get
			{
				// Unlike the other path properties, this one does not create the folder.
				return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			}
		}

		public static string CalvoMexLoggingPath
		{
			get
			{
				// Logs live under the per-assembly AppFullPath, not directly under
				// CalvoMexFullPath, so each assembly logs to its own folder.
				var filepath = Path.Combine(Settings.AppFullPath, loggingFolder);
				Directory.CreateDirectory(filepath);
				return filepath;
			}
		}

		/// <summary>
		///     Create settings for a ViewModel. -- Original Constructor
		/// </summary>
		public Settings(List<string> subFolders, string fileName = "Settings")
			:this(subFolders, fileName, "none", "data")
		{
        }

		/// <summary>
		/// Opens or creates the settings file saved in Documents folder
		/// </summary>
		/// <param name="subFolders">Sub folders</param>
		/// <param name="fileName">File name</param>
        public Settings(List<string> subFolders, string fileName, string parentSettingFileName, string fileType = "data")
        {
			string fileNameWithExtension;
            // Only the exact string "xml" gives an .xml file; any other fileType, including the
            // default "data", gives .data.
            if (fileType == "xml")
				fileNameWithExtension = fileName + ".xml";
			else
				fileNameWithExtension = fileName + ".data";

			// Sub-folders nest under AppFullPath, so ["A","B"] with "Settings" gives
			// AppFullPath\A\B\Settings.data. An empty list puts the file directly in AppFullPath.
			_settingsFilePath = Path.Combine(AppFullPath, Path.Combine(subFolders.ToArray()), fileNameWithExtension);
			// The settings file's own folder may be new, so it is created before the existence
			// check and before any write.
			Directory.CreateDirectory(Path.GetDirectoryName(_settingsFilePath));

			Logger.Log("Opening Settings File: " + _settingsFilePath, LogType.Info);
			if (!File.Exists(_settingsFilePath))
			{
				// What happens when you load a new or updated Architecture with a custom Settings file?  The Settings don't Exist.  Let's fix that.
				Logger.Log("File " + _settingsFilePath + " does not exist.", LogType.Error);
				// The new file holds only the ParentWindow line (an element in xml mode). It is not
				// loaded into the in-memory list, so the next save drops it.
				File.AppendAllText(_settingsFilePath, fileType == "xml" ? new XElement("Settings", new XElement("ParentWindow", parentSettingFileName)).ToString() : "ParentWindow=" + parentSettingFileName);
			}
			else if (fileType == "data")
			{
				// Runs only when fileType is "data". An existing file opened with any other
				// non-xml fileType is not read, so the list starts empty.
				var settingsFileLines = File.ReadAllLines(_settingsFilePath).ToList();
				settingsFileLines.ForEach((line) =>
				{
					try
					{
						// Each line splits at its first '=': "A=b=c" gives name "A" and value
						// "b=c". A line with no '=', including an empty line, makes IndexOf return
						// -1, so Substring throws and the line is logged and skipped.
						var setting = line.Substring(0, line.IndexOf("=", System.StringComparison.Ordinal));
						var value = line.Substring(line.IndexOf("=", System.StringComparison.Ordinal) + 1);
						_savedSettings.Add(new Setting(setting, value));
					}
					catch (Exception ex)
					{
						Logger.Log("Line '" + line + "' is not valid", LogType.Error, ex);
					}
				});
			}
			else if (fileType == "xml")
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs or entities referenced by the file are not
				// fetched.
				doc.XmlResolver = null;
				doc.Load(_settingsFilePath);
				XmlNode root = doc.SelectSingleNode("/Settings");

				// Each child of the Settings root becomes a setting named after the child, with
				// its InnerText as the value, so nested markup is flattened to text.
				foreach (XmlNode setting in root.ChildNodes)
				{
					try
					{
						_savedSettings.Add(new Setting(setting.Name, setting.InnerText));
					}
					catch (Exception ex)
					{
						Logger.Log("Line '" + setting.Name + "' is not valid", LogType.Error, ex);
					}
				}
			}
		}

		public void UpdateSettingsPath(string newFileName)
        {
			// The new path sits directly in AppFullPath with no sub-folders and always ends in
			// .data, so SaveSettings will write name=value lines there. Nothing is reloaded, and
			// the current list is what the next save writes.
			_settingsFilePath = Path.Combine(AppFullPath, newFileName + ".data");
		}

		/// <summary>
		/// Writes an .xml file as one element per setting under Settings, any other as name=value
		/// lines. Errors are logged, not thrown.
		/// </summary>
		public void SaveSettings()
		{
			try
			{
				// Delete the outdated save file if it exists
				if (File.Exists(_settingsFilePath))
				{
					try
					{
						File.Delete(_settingsFilePath);
					}
					catch (Exception ex)
					{
						// After a failed delete, the write below still runs.
						Logger.Log("Failed to save " + _settingsFilePath, LogType.Error, ex);
					}
				}

				// Save the saved settings to file.
				if (_settingsFilePath.EndsWith(".xml"))
					new XElement("Settings", _savedSettings.Select(s => new XElement(s.Name, s.Value))).Save(_settingsFilePath);
				else
					File.AppendAllLines(_settingsFilePath, _savedSettings.Select(s => s.Name + "=" + s.Value));
			}
			catch (Exception ex)
			{
				// Any failure, such as a setting name that is not a valid XML element name, is
				// logged here and leaves the in-memory list unchanged.
				Logger.Log("Failed to save " + _settingsFilePath, LogType.Error, ex);
			}
		}

		/// <summary>
		/// Gets the setting from saved settings or default
		/// </summary>
		/// <typeparam name="T">type</typeparam>
		/// <param name="settingName">setting name</param>
		/// <param name="defaultVal">default</param>
		/// <returns>user defined value specific to machine</returns>
		public T GetSetting<T>(string settingName, T defaultVal)
		{
			Setting savedSetting = null;
			try
			{
				// SingleOrDefault throws InvalidOperationException when the name appears more than
				// once; that case returns the default without adding or saving anything.
				savedSetting = _savedSettings.SingleOrDefault(k => k.Name == settingName);
			}
			catch (InvalidOperationException ex)
			{
				Logger.Log("Some Settings.data file has more than one line for same Control", LogType.Error, ex);
				return defaultVal;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
				throw new NotImplementedException();
			}

			var converter = TypeDescriptor.GetConverter(typeof(T));
			// A missing name is added as defaultVal.ToString() and saved at once, so the file
			// gains the entry on first read.
			if (savedSetting?.Name != settingName)
			{
				_savedSettings.Add(new Setting(settingName, defaultVal.ToString()));
				SaveSettings();
				return defaultVal;
			}

			// Strings are returned unparsed. For int, double and bool, the stored text is first
			// checked with TryParse, and only text that parses is converted. For example, "abc"
			// read as int returns defaultVal and leaves the stored "abc" in place.
			if (typeof(T) == typeof(string))
			{
				return (T)converter.ConvertFrom(savedSetting.Value);
			}
			if (typeof(T) == typeof(int))
			{
				int setting;
				if (int.TryParse(savedSetting.Value, out setting))
				{
					return (T)converter.ConvertFrom(savedSetting.Value);
				}
			}
			else if (typeof(T) == typeof(double))
			{
				double setting;
				if (double.TryParse(savedSetting.Value, out setting))
				{
					return (T)converter.ConvertFrom(savedSetting.Value);
				}
			}
			else if (typeof(T) == typeof(bool))
			{
				bool setting;
				// bool.ToString writes "True" or "False", which bool.TryParse reads back
				// regardless of case.
				if (bool.TryParse(savedSetting.Value, out setting))
				{
					return (T)converter.ConvertFrom(savedSetting.Value);
				}
			}
			else
			{
				// Other types are logged and fall back to defaultVal.
				Logger.Log($"Unsupported ezKeyType:{typeof(T)}", LogType.Error, new ArgumentException());
			}
			return defaultVal;
		}

		public List<T> GetSettingList<T>(string settingName, List<T> defaultVal)
		{
			if (string.IsNullOrEmpty(settingName))
			{
				throw new ArgumentException("settingName can't be " + settingName);
			}
			if (defaultVal == null)
			{
				throw new ArgumentNullException(nameof(defaultVal) + " can't be null");
			}

			var savedSetting = _savedSettings.FirstOrDefault(k => k.Name == settingName);
			// A missing name stores the default joined with commas and saves it. An empty stored
			// value also returns the default but writes nothing.
			if (savedSetting == null || savedSetting.Name != settingName)
			{
				_savedSettings.Add(new Setting(settingName, string.Join(",", defaultVal)));
				SaveSettings();
				return defaultVal;
			}
			if (savedSetting.Value == "")
			{
				return defaultVal;
			}

			// The element type comes from defaultVal's runtime List type. Items are split on ','
			// with no escaping, so "1,2,3" read as int gives [1, 2, 3], while a string item that
			// held a comma comes back as two items. Unparseable bool, double or int text throws
			// from Parse and is not caught here.
			var settingType = defaultVal.GetType().GetGenericArguments()[0];
			if (settingType == typeof(string))
			{
				return savedSetting.Value.Split(',').Cast<T>().ToList();
			}
			if (settingType == typeof(bool))
			{
				return savedSetting.Value.Split(',').Select(bool.Parse).Cast<T>().ToList();
			}
			if (settingType == typeof(double))
			{
				return savedSetting.Value.Split(',').Select(double.Parse).Cast<T>().ToList();
			}
			if (settingType == typeof(int))
			{
				return savedSetting.Value.Split(',').Select(int.Parse).Cast<T>().ToList();
			}

			// Element types other than string, bool, double and int return defaultVal without
			// reading the stored text.
			return defaultVal;
		}

		public void SetSetting<T>(string settingName, T value)
		{
			if (string.IsNullOrEmpty(settingName))
			{
				throw new ArgumentException("settingName can't be " + settingName);
			}
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value) + " can't be null");
			}

			// Any finds the entry and Single updates it; a name present twice makes Single throw
			// InvalidOperationException. The file is rewritten on every call.
			if (_savedSettings.Any(k => k.Name == settingName))
			{
				_savedSettings.Single(k => k.Name == settingName).Value = value.ToString();
			}
			else
			{
				_savedSettings.Add(new Setting(settingName, value.ToString()));
			}
			SaveSettings();
		}

		public void SetSettingList<T>(string settingName, List<T> value)
		{
			// valueType is read through ?. before the null check, so a null list reaches the
			// ArgumentNullException below instead of failing here.
			Type valueType = value?.GetType().GetGenericArguments()[0];
			if (string.IsNullOrEmpty(settingName))
			{
				throw new ArgumentException("settingName can't be " + settingName);
			}
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value) + " can't be null");
			}

			if (_savedSettings.Any(k => k.Name == settingName))
			{
				if (valueType.GetCustomAttributes(false).Contains(typeof(SavedSettingAttribute)))
				{
					var val = settingName + "=";
					foreach (var item in value)
					{
						foreach (var prop in valueType.GetProperties())
						{
							if (prop.GetCustomAttributes(false).Contains(typeof(SavedSettingAttribute)))
							{
								val += $"{prop.Name}>{prop.GetValue(item)},";
							}
						}
					}
				}
				else
					_savedSettings.Single(k => k.Name == settingName).Value = string.Join(",", value);
			}
			else
			{
				// A new name is stored as the items' ToString results joined with commas, the form
				// that GetSettingList splits back apart.
				_savedSettings.Add(new Setting(settingName, string.Join(",", value)));
			}
			// Like SetSetting, every call rewrites the whole file.
			SaveSettings();
		}

		public static string DeviceIdFilename = "Intelx86_231233.sys";
		public static string SoftwareLicenseFilename = "Driver.sys";
		public static string TracingInfoFilename = "Instances.tmp";
		public static string[] StringSeparator = new string[] { ":" };
		public static string DefaultOrgName = "Enter company name here";
		public static string DefaultUserName = "Enter user name here";
		public static string DefaultEmail = "Enter contact email here";
	}
}
