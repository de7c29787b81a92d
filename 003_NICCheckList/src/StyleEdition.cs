using System;
using System.Drawing;
using System.Windows.Forms;

namespace NICCheckList
{
	public class StyleEdition
	{
		// Set the maximum size our program will assume on the users' screen.
		// Ratio for maximum screen proportion our form can take.
		public const int RatioMaxFormSize = 6;

		// Variables used here :
		/// <summary>
		///  The size in pixel of the Screen we are working with
		/// </summary>
		public static readonly int ScreenWidth = Screen.PrimaryScreen.Bounds.Width;
		/// <summary>
		/// Read once at startup from the primary screen; other monitors and resolution changes are
		/// not tracked.
		/// </summary>
		public static readonly int ScreenHeight = Screen.PrimaryScreen.Bounds.Height;

		/// <summary>
		/// Determining the maximum size of the Form.
		/// </summary>
		public static readonly int SizeMaxFormX = ScreenWidth - ScreenWidth / RatioMaxFormSize;
		/// <summary>
		/// The form may take at most five sixths of each dimension, e.g. 1920 × 1080 gives 1600 ×
		/// 900.
		/// </summary>
		public static readonly int SizeMaxFormY = ScreenHeight - ScreenHeight / RatioMaxFormSize;

		// The default size for the system font
		static readonly float DefaultFontSize = SystemFonts.DialogFont.Size;
		static readonly GraphicsUnit SystemUnit = SystemFonts.DialogFont.Unit;
		static readonly string SystemFont = SystemFonts.DialogFont.Name;

		// Default size that will represent the size of all elements on the form
		public static readonly int ChildElemFontSize = (int)DefaultFontSize + 2;

		public static readonly int TitleFontSize = ChildElemFontSize + 4;
		public static readonly int SubTitleFontSize = ChildElemFontSize + 2;
		public static readonly int ButtonsFontSize = ChildElemFontSize + 1;

		// Relative maximal sizes according the form size.
		// Used to determine the main size
		public const int CheckBoxSquareSizeX = 16;
		// Generates a size adapted to the smallest component, but set to max at ~20px.
		public const int MaxStandardMargin = 20;
		/// <summary>
		/// With a 10 pt base font the margin is 10 and the half margin 5; it never exceeds 20.
		/// </summary>
		public static readonly int StandardMargin = Math.Min(ChildElemFontSize, MaxStandardMargin);
		public static readonly int StandardSubXMargin = StandardMargin / 2;

		
		public static readonly int Margins = 2 * StandardMargin;

		// Margins
		
		public static readonly Padding MarginGeneralPanel = new(0, 0, StandardSubXMargin, 0);
		public static readonly Padding MarginTitleLabel = new(StandardSubXMargin, StandardSubXMargin, 0, 0);
		public static readonly Padding MarginSubTitleLabel = new(StandardSubXMargin, 0, 0, 0);
		public static readonly Padding MarginNICsPanel = new(StandardSubXMargin, StandardMargin, 0, StandardMargin);
		public static readonly Padding MarginMainCheckBox = new(StandardMargin, 0, 0, 0);
		/// <summary>
		/// Labels are indented past the main checkbox square so they line up with its text.
		/// </summary>
		public static readonly Padding MarginChildLabels = new(StandardMargin + CheckBoxSquareSizeX, 0, 0, 0);
		/// <summary>
		/// Setting checkboxes are indented one more standard margin than the labels.
		/// </summary>
		public static readonly Padding MarginChildCheckBoxes = new(2 * StandardMargin + CheckBoxSquareSizeX, 0, 0, 0);
		public static readonly Padding MarginButtons = new(0, 0, StandardSubXMargin, StandardSubXMargin);
		public static readonly Size DefaultSize = new();
		public static readonly Size MaximumFormSize = new Size(SizeMaxFormX, SizeMaxFormY);
		/// <summary>
		/// The panel leaves room for two margins each way plus one extra margin vertically, e.g.
		/// 1600 × 900 with margin 10 gives 1580 × 870.
		/// </summary>
		public static readonly Size MaximumGeneralPanelSize = new Size(SizeMaxFormX - Margins, SizeMaxFormY - Margins - StandardMargin);

		public static readonly Font TitleFont = new Font(SystemFont, TitleFontSize, FontStyle.Bold | FontStyle.Underline, SystemUnit);
		public static readonly Font SubTitleFont = new Font(SystemFont, SubTitleFontSize, FontStyle.Regular, SystemUnit);
		public static readonly Font MainCheckBoxFont = new Font(SystemFont, ChildElemFontSize, FontStyle.Underline, SystemUnit);
		public static readonly Font ChildElemFont = new Font(SystemFont, ChildElemFontSize, FontStyle.Regular, SystemUnit);
		public static readonly Font ButtonsFont = new Font(SystemFont, ButtonsFontSize, FontStyle.Regular, SystemUnit);
	}
}
