/*
 * Builds the main window in code as a one-column table: a title, a subtitle, a scrolling panel
 * with one block per network card, and a Cancel/OK button row. The constructor creates the NIC
 * panel and then fills it through FillNICsPanel, which reads the registry into
 * Program.EditableNICs and calls CreateNICChild for each card. Each card block holds a main
 * checkbox, two labels and one child checkbox per recommended change. The checkbox handlers in the
 * other partial file enable OK, and clicking OK applies the checked changes and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NICCheckList.Properties;

namespace NICCheckList
{
	public partial class NICCheckListForm : Form
	{
		/// <summary>
		/// The indentation mirrors how the controls are nested. EnableOkButton climbs ChildPanel to
		/// NICsPanel to GeneralPanel to the form, so changing this nesting stops the OK button from
		/// ever being enabled.
		/// </summary>
		readonly TableLayoutPanel GeneralPanel;
			readonly Label TitleLabel;
			readonly Label SubTitleLabel;
			readonly TableLayoutPanel NICsPanel;
			readonly FlowLayoutPanel ButtonsPanel;
				readonly Button FormCancelButton;
				readonly Button FormOkButton;

		public NICCheckListForm()
		{
			SuspendLayout();
			GeneralPanel = CreateGeneralPanel();
				TitleLabel = CreateTitleLabel();
				GeneralPanel.Controls.Add(TitleLabel, 0, 0);
				SubTitleLabel = CreateSubTitleLabel();
				GeneralPanel.Controls.Add(SubTitleLabel, 0, 1);
				NICsPanel = CreateNICsPanel();
				// This must follow CreateNICsPanel, because CreateNICChild adds every card block
				// to NICsPanel.
				FillNICsPanel();
				GeneralPanel.Controls.Add(NICsPanel, 0, 2);
				ButtonsPanel = CreateButtonsPanel();
					FormCancelButton = CreateFormCancelButton();
					FormCancelButton.Click += (object sender, EventArgs e) => Close();
					FormOkButton = CreateFormOkButton();
					FormOkButton.Click += FormOkButton_Click;
					ButtonsPanel.Controls.Add(FormCancelButton);
					ButtonsPanel.Controls.Add(FormOkButton);
				GeneralPanel.Controls.Add(ButtonsPanel, 0, 3);
			Controls.Add(GeneralPanel);
			Icon = Resources.EuresysLogo;
			MaximizeBox = false;
			// DefaultSize is an empty Size. With AutoSize the form grows to fit its content, up to
			// MaximumFormSize, which is the screen less a sixth on each axis.
			Size = StyleEdition.DefaultSize;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Name = "NICCheckListForm";
			Text = "Network Interface Cards auto-configuration for GigE Vision";
			AutoScaleDimensions = new(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			MaximumSize = StyleEdition.MaximumFormSize;
			Load += NICCheckListForm_Load;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Program.Main calls this when neither powershell.exe nor pwsh.exe is found in a PATH
		/// folder. Environment.Exit means the method never returns to its caller.
		/// </summary>
		public static void NoPowerShellFound()
		{
			MessageBox.Show("There is no version of PowerShell installed" +
				" on this machine.\nPlease install one before launching this" +
				" program again.", "Error: PowerShell Not Found",
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			Environment.Exit(1);
		}

		/// <summary>
		/// Any registry read or PowerShell failure passed here ends the process with exit code 1
		/// after the message is dismissed. Changes not yet applied are dropped.
		/// </summary>
		public static void ReportException(Exception e, string context)
		{
			MessageBox.Show(e.Message, "Error " + context,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			Environment.Exit(1);
		}

		FlowLayoutPanel CreateButtonsPanel()
		{
			return new()
			{
				Dock = DockStyle.Bottom,
				FlowDirection = FlowDirection.RightToLeft,
				AutoSize = true
			};
		}

		/// <summary>
		/// Rows 0, 1 and 3 size to their content. The 100% row 2 gives all the remaining height to
		/// the NIC panel.
		/// </summary>
		TableLayoutPanel CreateGeneralPanel()
		{
			return new()
			{
				Margin = StyleEdition.MarginGeneralPanel,
				MaximumSize = StyleEdition.MaximumGeneralPanelSize,
				AutoSize = true,
				ColumnCount = 1,
				ColumnStyles = { new ColumnStyle(SizeType.Percent, 100F) },
				RowCount = 4,
				RowStyles =
				{
					new RowStyle(SizeType.AutoSize),
					new RowStyle(SizeType.AutoSize),
					new RowStyle(SizeType.Percent, 100F),
					new RowStyle(SizeType.AutoSize)
				},
				Name = "ChildsPanel",
			};
		}

		Label CreateTitleLabel() 
		{ 
			return new()
			{
				Margin = StyleEdition.MarginTitleLabel,
				AutoSize = true,
				Font = StyleEdition.TitleFont,
				Name = "TitleLabel",
				Text = "Select interfaces you want to use for GigE Vision"
			};
		}

		Label CreateSubTitleLabel() 
		{
			return new()
			{
				Margin = StyleEdition.MarginSubTitleLabel,
				AutoSize = true,
				Font = StyleEdition.SubTitleFont,
				Name = "SubTitleLabel",
				Text = "They will be reconfigured with the following settings:"
			};
		}

		TableLayoutPanel CreateNICsPanel()
		{
			return new()
			{
				Margin = StyleEdition.MarginNICsPanel,
				AutoScroll = true,
				AutoSize = true,
				Dock = DockStyle.Fill,
				ColumnCount = 1,
				RowCount = 0,
				Name = "ChildsPanel"
			};
		}

		/// <summary>
		/// The property initializers read the primary-constructor parameter. MainCheckbox is named
		/// with the card's Uuid, which the handlers use as the key into Program.EditableNICs and to
		/// find this box again through ChildPanel.Controls.
		/// </summary>
		readonly struct ClickableNIC(NIC editableNIC)
		{
			public TableLayoutPanel ChildPanel { get; } = new()
			{
				AutoSize = true,
				ColumnCount = 1,
				RowCount = 0,
				Name = "ChildPanel"
			};

			public CheckBox MainCheckbox { get; } = new()
			{
				Margin = StyleEdition.MarginMainCheckBox,
				AutoSize = true,
				Name = editableNIC.Uuid,
				Font = StyleEdition.MainCheckBoxFont,
				Text = "Name: " + editableNIC.Name,
				UseVisualStyleBackColor = true,
				Cursor = Cursors.Hand
			};

			public Label DescriptionLabel { get; } = new()
			{
				Margin = StyleEdition.MarginChildLabels,
				AutoSize = true,
				Name = "DescriptionLabel",
				Font = StyleEdition.ChildElemFont,
				Text = "Description: " + editableNIC.Description
			};

			public Label ChangesLabel { get; } = new()
			{
				Margin = StyleEdition.MarginChildLabels,
				AutoSize = true,
				Name = "ChangesLabel",
				Font = StyleEdition.ChildElemFont,
				Text = "Recommended changes:"
			};
		}

		public void CreateNICChild(System.Collections.Generic.List<NIC.Info> descriptionList, NIC editableNIC)
		{
			ClickableNIC enic = new(editableNIC);

			// The functionnality of a NIC is only accessible if there are recommendations
			enic.ChildPanel.Controls.Add(enic.MainCheckbox);
			enic.ChildPanel.Controls.Add(enic.DescriptionLabel);
			enic.ChildPanel.Controls.Add(enic.ChangesLabel);

			// if no recommendations were found
			if (descriptionList.Count == 0)
			{
				// Checking the main checkbox
				editableNIC.IsChecked = true; // Will enable this NIC in the list to be reconfigured

				// No CheckedChanged handler is attached in this branch. The box stays fixed, and
				// because Infos is empty, the card's IsChecked being true leads to no PowerShell
				// command.
				enic.MainCheckbox.Enabled = false;
				enic.MainCheckbox.Checked = true;
				
				enic.DescriptionLabel.ForeColor = SystemColors.GrayText;
				enic.ChangesLabel.Text = "Already configured with optimal parameters";
				enic.ChangesLabel.ForeColor = SystemColors.GrayText;
			}
			// otherwise, we create the main checkbox with associating it a functionnality
			else
			{
				enic.MainCheckbox.CheckedChanged += MainCheckBox_CheckedChanged;
				// We create then as many child checkboxes as recommendations
				foreach (NIC.Info info in descriptionList)
				{
					// The name is the Uuid and the parameter joined by one space, for example a
					// card Uuid plus " *JumboPacket". ChildCheckBox_CheckedChanged splits it on
					// spaces into [0] and [1], so neither part may contain a space. Child boxes
					// start unchecked.
					CheckBox checkbox = CreateChildCheckBox(editableNIC.Uuid + " " + info.Parameter, info.Description);
					checkbox.CheckedChanged += ChildCheckBox_CheckedChanged;
					enic.ChildPanel.Controls.Add(checkbox);
				}
			}
			NICsPanel.Controls.Add(enic.ChildPanel);
		}

		CheckBox CreateChildCheckBox(string name, string text)
		{
			return new()
			{
				Margin = StyleEdition.MarginChildCheckBoxes,
				AutoSize = true,
				Name = name,
				Font = StyleEdition.ChildElemFont,
				Text = text,
				UseVisualStyleBackColor = true,
				Cursor = Cursors.Hand
			};
		}

		Button CreateFormCancelButton()
		{
			return new()
			{
				Margin = StyleEdition.MarginButtons,
				AutoSize = true,
				Name = "FormCancelButton",
				Font = StyleEdition.ButtonsFont,
				Text = "Cancel",
				UseVisualStyleBackColor = true,
				Cursor = Cursors.Hand,
			};
		}

		Button CreateFormOkButton()
		{
			return new()
			{
				Margin = StyleEdition.MarginButtons,
				AutoSize = true,
				Name = "FormOkButton",
				Font = StyleEdition.ButtonsFont,
				Text = "OK",
				Enabled = false, // false by default
				UseVisualStyleBackColor = true,
				Cursor = Cursors.Hand
			};
		}

		// Form Callback functions

		void NICCheckListForm_Load(object sender, EventArgs e)
		{
			// setting the form position
			// (placed in the Callback function due to the dependance to the size of the form itself)
			SetBounds(StyleEdition.ScreenWidth / 2 - Width / 2, StyleEdition.ScreenHeight / 2 - Height / 2,
				Width, Height, BoundsSpecified.Location);
		}

		/// <summary>
		/// The window is hidden while NIC.GetUsedMainCheckBoxes runs its PowerShell commands
		/// synchronously on this thread. Close then ends Application.Run in Program.Main.
		/// </summary>
		void FormOkButton_Click(object sender, EventArgs e)
		{
			Hide();
			NIC.GetUsedMainCheckBoxes();
			Close();
		}
	}
}
