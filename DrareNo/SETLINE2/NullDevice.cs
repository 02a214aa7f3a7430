using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Stands in the workspace for a device whose type no provider knows. It keeps the device's XML
	/// (type, attributes and inner elements) and writes it back unchanged, with the current name and
	/// alias; it cannot go online.
	/// </summary>
	public class NullDevice : InteractiveObject
	{
		private enum NullDeviceStates
		{
			UNKNOWN_TYPE
		}

		private string type = "Unknown|Unknown device";
		private string attributes = "";
		private string innerXml = "";

		protected override void XMLAttributes(XmlReader input)
		{
			type = input.GetAttribute("type") ?? type;
			StringBuilder other = new StringBuilder();
			while (input.MoveToNextAttribute())
			{
				if (input.Name != "type" && input.Name != "name" && input.Name != "alias")
				{
					other.AppendFormat("{0}=\"{1}\" ", input.Name, System.Security.SecurityElement.Escape(input.Value));
				}
			}
			input.MoveToElement();
			attributes = other.ToString();
			base.XMLAttributes(input);
			StateProperty.Set(IOStateLevels.ERROR, NullDeviceStates.UNKNOWN_TYPE, "Unknown device type: " + type);
		}

		public override void FromXML(string srcFile, XmlReader input)
		{
			XMLAttributes(input);
			innerXml = input.ReadInnerXml();
		}

		protected override string XMLAttributes()
		{
			return base.XMLAttributes() + attributes;
		}

		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			output.WriteLine(innerXml);
		}

		public override string Manufacturer
		{
			get { return type.Split('|')[0]; }
		}

		public override string ProductDesignation
		{
			get { return type.Substring(type.IndexOf('|') + 1); }
		}

		public override ToolStripItem[] MenuItems
		{
			get { return null; }
		}

		protected override void Connect()
		{
			throw new UnsupportedDeviceException("Unknown device type: " + type, this);
		}

		protected override void Disconnect()
		{
		}
	}
}
