/*
 * Edits the device's comment through one text box. Comment_RESTORE shows the stored comment and
 * makes the box read-only when the property is read-only. Comment_APPLY writes the box's text
 * back.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Edits the free comment stored in the device.
	/// </summary>
	public class ZENRETIX_CommentPanel : ZENRETIX_PropertiesPanel
	{
		public const string TITLE = "ZENRETIX_CommentPanel";

		private readonly ZENRETIX_Identification identity;
		private readonly TextBox commentTextBox;

		public ZENRETIX_CommentPanel(ZENRETIX_Identification id)
		{
			identity = id;
			commentTextBox = AddRow(id.CommentProperty, new TextBox());
			// Typing stops at the property's MaxLength, so an entered comment fits the property.
			commentTextBox.MaxLength = id.CommentProperty.MaxLength;

			IPWFCI set = new IPWFCI(Comment_RESTORE, Comment_APPLY, Comment_CHANGED);
			set.Add(id.CommentProperty);
			set.Add(commentTextBox);
			Add(set);
		}

		public override string InternalTitle
		{
			get { return TITLE; }
		}

		public override string DisplayTitle
		{
			get { return identity.CommentProperty.DisplayName; }
		}

		private void Comment_RESTORE(object source)
		{
			commentTextBox.Text = identity.Comment;
			// A read-only comment stays visible and selectable instead of being hidden.
			commentTextBox.ReadOnly = identity.CommentProperty.IsReadOnly;
		}

		private void Comment_CHANGED(object source)
		{
		}

		private void Comment_APPLY(object source)
		{
			identity.Comment = commentTextBox.Text;
		}
	}
}
