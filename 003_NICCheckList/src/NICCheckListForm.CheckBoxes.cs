using System;
using System.Windows.Forms;

namespace NICCheckList
{
	public partial class NICCheckListForm : Form
	{
		void FillNICsPanel()
		{
			// Filling our Dictionary with data taken from the Registry
			try
			{
				NIC.FillEditableNICs();
			}
			catch (Exception e)
			{ 
				// ReportException exits, so the loop below only runs after a successful read.
				ReportException(e, "reading registry");
			}
			// For each of these NICs, create an object that will open a panel
			// where its functionnality will be based and used for its interface
			foreach (var nic in Program.EditableNICs)
			{
				CreateNICChild(nic.Value.Infos, nic.Value);
			}
		}

		static void MainCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Cast un sender (boxes), en CheckBox
			if (sender is CheckBox box)
			{
				// The NIC taken from the Dictionnary
				NIC editableNIC = Program.EditableNICs[box.Name];

				// Skips the update when the box already agrees with the model, for example after a
				// programmatic change.
				if (box.Checked != editableNIC.IsChecked)
				{
					editableNIC.CheckedAll(box.Checked);
					UpdateChildren(editableNIC, box);
				}
			}
		}

		static void EnableOkButton(Panel childPanel)
		{
			// This method goes up until reaching the main form.
			// This is essential here to enable/disable the OkButton located in the main form.
			if (childPanel.Parent is Panel nicsPanel)
			{
				if (nicsPanel.Parent is Panel generalPanel)
				{
					if (generalPanel.Parent is NICCheckListForm form)
					{
						form.FormOkButton.Enabled = true;
					}
				}
			}
		}

		static void UpdateChildren(NIC editableNIC, CheckBox sender)
		{
			// This method goes up until reaching the "ChildPanel" TableLayoutPanel
			// Essential here to find the other checked boxes
			if (sender.Parent is Panel ChildPanel)
			{
				foreach (var child in ChildPanel.Controls)
				{
					if (child is CheckBox childBox && childBox.Name != editableNIC.Uuid)
					{
						// Detaching the handler keeps each child change from recomputing and
						// rewriting the main checkbox.
						childBox.CheckedChanged -= ChildCheckBox_CheckedChanged;

						childBox.Checked = sender.Checked;

						childBox.CheckedChanged += ChildCheckBox_CheckedChanged;
					}
				}
				EnableOkButton(ChildPanel);
			}
		}

		static void ChildCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Cast un sender (boxes), en CheckBox
			if (sender is CheckBox childBox)
			{
				// The child checkbox name is made of the NIC Uuid and the parameter name
				string[] NameId = childBox.Name.Split(' ');
				string infoName = NameId[1];

				// The NIC that is the key of our dictionnary at the Id NICUuid
				NIC editableNIC = Program.EditableNICs[NameId[0]];
				editableNIC.CheckedInfo(infoName, childBox.Checked);

			    if (childBox.Parent is Panel ChildPanel)
			    {
				    // The main checkbox sits in the same panel, under the adapter id as its
				    // control name.
				    if ((ChildPanel.Controls[NameId[0]]) is CheckBox motherBox)
				    {
					    // The adapter counts as checked while any one of its settings is still
					    // checked.
					    bool newState = editableNIC.TestAreChecked();
					    editableNIC.IsChecked = newState;
					    // Detached so this update does not re-run the main handler and recheck
					    // every child.
					    motherBox.CheckedChanged -= MainCheckBox_CheckedChanged;
					    motherBox.Checked = newState;
					    motherBox.CheckedChanged += MainCheckBox_CheckedChanged;
				    }
					EnableOkButton(ChildPanel);
			    }
			}
		}
	}
}
