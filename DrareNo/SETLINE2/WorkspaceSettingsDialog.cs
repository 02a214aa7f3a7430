/*
 * A dialog that edits the scan folders stored under the registry names given by
 * RegistryToolkit.KeyForScanDir(1), (2) and so on. The constructor reads them from 1 upward until
 * the first missing value. Add refuses a folder already listed, Remove drops the selected one, and
 * only OK writes anything, so Cancel leaves the registry untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Edits the folders the workspace scans for files, besides its own Resources folder. They are
	/// kept in the registry as scan_dir_1, scan_dir_2... and the scanner reads them when it starts.
	/// </summary>
	public class WorkspaceSettingsDialog : Form
	{
		private readonly ListBox foldersListBox = new ListBox();

		public WorkspaceSettingsDialog(Workspace workspace)
		{
			Text = "Workspace settings";
			ClientSize = new Size(480, 260);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;

			Label label = new Label();
			label.Text = "Folders scanned for files (used from the next start on):";
			label.SetBounds(12, 12, 456, 20);
			foldersListBox.SetBounds(12, 36, 375, 180);
			Button addButton = new Button();
			addButton.Text = "Add...";
			addButton.SetBounds(393, 36, 75, 23);
			addButton.Click += addButton_Click;
			Button removeButton = new Button();
			removeButton.Text = "Remove";
			removeButton.SetBounds(393, 65, 75, 23);
			removeButton.Click += removeButton_Click;
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(312, 228, 75, 23);
			okButton.Click += okButton_Click;
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(393, 228, 75, 23);
			Controls.AddRange(new Control[] { label, foldersListBox, addButton, removeButton, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;

			// Stops at the first gap: if value 2 is missing, value 3 and later values are never
			// shown. Each name is read twice, once for the test and once to add it.
			for (int i = 1; RegistryToolkit.ReadValue(RegistryToolkit.KeyForScanDir(i)) != null; i++)
			{
				foldersListBox.Items.Add(RegistryToolkit.ReadValue(RegistryToolkit.KeyForScanDir(i)));
			}
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				// Contains compares strings exactly, so the same folder with a different case or a
				// trailing separator can still be added.
				if (fbd.ShowDialog(this) == DialogResult.OK && !foldersListBox.Items.Contains(fbd.SelectedPath))
				{
					foldersListBox.Items.Add(fbd.SelectedPath);
				}
			}
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			if (foldersListBox.SelectedItem != null)
			{
				// Removes by value. With no duplicates in the list, this is the selected entry.
				foldersListBox.Items.Remove(foldersListBox.SelectedItem);
			}
		}

		/// <summary>
		/// The folders are written without gaps, and the values past the last one are removed.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			int i = 1;
			foreach (object folder in foldersListBox.Items)
			{
				// Renumbers from 1. With A, B and C stored and B removed, A goes to 1 and C to 2.
				RegistryToolkit.WriteValue(RegistryToolkit.KeyForScanDir(i++), (string)folder);
			}
			// Continues from the next number and removes the values left over. In the example,
			// value 3, which still held C, is removed, and the loop stops at the first missing
			// value.
			for (; RegistryToolkit.ReadValue(RegistryToolkit.KeyForScanDir(i)) != null; i++)
			{
				RegistryToolkit.RemoveValue(RegistryToolkit.KeyForScanDir(i));
			}
		}
	}
}
