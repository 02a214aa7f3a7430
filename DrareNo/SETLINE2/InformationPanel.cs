/*
 * Configuration page for an InteractiveObject. It shows manufacturer, product, state and last
 * error read-only, and lets the user edit the display name and alias.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	public partial class InformationPanel : ConfigurationPanel
	{
		public InformationPanel()
		{
			InitializeComponent();
		}

		public override string InternalTitle 
		{
			get
			{
				return "Object";
			}
		}

		public override void Validate(PropertyStub ps)
		{
			// Only the two editable boxes are written back. The cast throws if ps is not an
			// InteractiveObject.
			InteractiveObject io = (InteractiveObject)ps;
			io.DisplayName = displayNameTextBox.Text;
			io.Alias = aliasTextBox.Text;
		}

		public override void Populate(PropertyStub ps)
		{
			InteractiveObject io = (InteractiveObject)ps;
			manufacturerTextBox.Text = io.Manufacturer;
			productTextBox.Text = io.ProductDesignation;
			displayNameTextBox.Text = io.DisplayName;
			aliasTextBox.Text = io.Alias;
			// State is shown through ToString; the last-error box takes StateProperty's
			// StateString.
			stateTextBox.Text = io.State.ToString();
			lastErrorTextBox.Text = io.StateProperty.StateString;
		}
	}
}
