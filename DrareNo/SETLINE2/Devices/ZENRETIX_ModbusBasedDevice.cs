using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using DrareNo.SETLINE2;
using TRANSLATIONS;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A ZENRETIX device spoken to over Modbus. It owns the identity, the inputs, alarm relays,
	/// outputs and HMI (each array sized to the model's maxima), goes online through its
	/// Connection, then reads (UPLOAD) or writes (DOWNLOAD) the whole configuration through its
	/// mapping, polls the live values, saves and loads the configuration as XML and prints it.
	/// Subclasses create the parts, in this order: identity, inputs, alarms, outputs, HMI.
	/// </summary>
	public abstract class ZENRETIX_ModbusBasedDevice : InteractiveObject, IConnection
	{
		public enum ConfigDir
		{
			UPLOAD,
			DOWNLOAD
		}

		public static readonly string PRINT_CONFIG_TABLE_NAME = "config";

		protected readonly Trad m_traduction;

		#region Structure

		public readonly ZENRETIX_Identification Identity;
		public readonly ZENRETIX_AnalogInputArray AnalogInputs = new ZENRETIX_AnalogInputArray();
		public readonly ZENRETIX_DiscreteInputArray DiscreteInputs = new ZENRETIX_DiscreteInputArray();
		public readonly ZENRETIX_AlarmRelayArray Alarms;
		public readonly ZENRETIX_AnalogOutputArray AnalogOutputs;
		public readonly ZENRETIX_DiscreteOutputArray DiscreteOutputs;
		public readonly ZENRETIX_Hmi Hmi;

		private readonly List<PropertyStub> parts = new List<PropertyStub>();
		protected ZENRETIX_Function[] functions = new ZENRETIX_Function[0];

		#endregion

		#region Session properties

		public readonly InteractiveDecimal ModbusAddressProperty;
		public readonly InteractiveDecimal ModbusBaudrateProperty;
		public readonly InteractiveList ConfigurationAccessLevelProperty;
		public readonly InteractiveBoolean AutoAbortSimulationProperty;
		public readonly InteractiveBoolean MemorizeSimulationValueProperty;

		#endregion

		private InteractiveStream connection;
		private Guid connectionTether = Guid.Empty;
		private ZENRETIX_Mapping mapping;
		private ConfigDir configurationDirection = ConfigDir.UPLOAD;
		private bool variablesPolling;
		private bool configurationPolling;
		private int configurationStep;
		private List<Activity> activities;

		public event EventHandler AlarmsChanged;
		public event EventHandler SwitchesChanged;

		protected ZENRETIX_ModbusBasedDevice()
		{
			m_traduction = new Trad(Thread.CurrentThread.CurrentUICulture);

			// Disabled by default; devices whose link settings can be changed enable them.
			ModbusAddressProperty = new InteractiveDecimal(this, m_traduction.modbusResources(Trad.modbus.ADDRESS), false, 255, 1, 255);
			ModbusAddressProperty.Description = m_traduction.modbusResources(Trad.modbus.ADDRESS_DESC);
			ModbusAddressProperty.IsSupported = false;
			ModbusBaudrateProperty = new InteractiveDecimal(this, Trad.GetString("ZENRETIX_BAUDRATE"), false, 9600, 1200, 115200);
			ModbusBaudrateProperty.Description = Trad.GetString("ZENRETIX_BAUDRATE_DESC");
			ModbusBaudrateProperty.IsSupported = false;
			ConfigurationAccessLevelProperty = new InteractiveList(this, m_traduction.access(Trad.configuration.LEVEL), false);
			ConfigurationAccessLevelProperty.Items = new string[] {
				Trad.GetString("ZENRETIX_FULL_ACCESS_LEVEL"),
				Trad.GetString("ZENRETIX_LIMITED_ACCESS_LEVEL"),
				Trad.GetString("ZENRETIX_NO_ACCESS_LEVEL") };
			ConfigurationAccessLevelProperty.Description = m_traduction.access(Trad.configuration.LEVEL_DESC);
			AutoAbortSimulationProperty = new InteractiveBoolean(this, m_traduction.inputs(Trad.input.SIMULATION_AUTOABORT), false, false);
			AutoAbortSimulationProperty.Description = m_traduction.inputs(Trad.input.SIMULATION_AUTOABORT_DESC);
			MemorizeSimulationValueProperty = new InteractiveBoolean(this, m_traduction.inputs(Trad.input.SIMULATION_MEMORIZE), false, false);
			MemorizeSimulationValueProperty.Description = m_traduction.inputs(Trad.input.SIMULATION_MEMORIZE_DESC);
			MemorizeSimulationValueProperty.IsSupported = false;

			// The arrays are sized to the maxima, so every model of a family can index all its
			// channels (e.g. the second output of a one-output model) without failing.
			ZENRETIX_AlarmRelay[] alarms = new ZENRETIX_AlarmRelay[MaxAlarms];
			ZENRETIX_AnalogOutput[] analogOutputs = new ZENRETIX_AnalogOutput[MaxAnalogOutputs];
			ZENRETIX_DiscreteOutput[] discreteOutputs = new ZENRETIX_DiscreteOutput[MaxDiscreteOutputs];
			Alarms = new ZENRETIX_AlarmRelayArray(alarms);
			AnalogOutputs = new ZENRETIX_AnalogOutputArray(analogOutputs);
			DiscreteOutputs = new ZENRETIX_DiscreteOutputArray(discreteOutputs);

			// Identity first: the inputs read it, and it reads the maxima only.
			Identity = CreateIdentity();
			parts.Add(Identity);
			for (int i = 1; i <= MaxAnalogInputs; i++)
			{
				ZENRETIX_Input ai = CreateAnalogInput(i);
				AnalogInputs.Add(ai);
				parts.Add(ai);
			}
			for (int i = 1; i <= MaxDiscreteInputs; i++)
			{
				ZENRETIX_DiscreteInput di = CreateDiscreteInput(i);
				DiscreteInputs.Add(di);
				parts.Add(di);
			}
			// Alarms and outputs read their assigned input while they are built.
			for (int i = 1; i <= MaxAlarms; i++)
			{
				alarms[i - 1] = CreateAlarm(i);
				parts.Add(alarms[i - 1]);
			}
			for (int i = 1; i <= MaxAnalogOutputs; i++)
			{
				analogOutputs[i - 1] = CreateAnalogOutput(i);
				parts.Add(analogOutputs[i - 1]);
			}
			for (int i = 1; i <= MaxDiscreteOutputs; i++)
			{
				discreteOutputs[i - 1] = CreateDiscreteOutput(i);
				parts.Add(discreteOutputs[i - 1]);
			}
			Hmi = CreateHmi();
			parts.Add(Hmi);
			foreach (PropertyStub p in parts)
				Link(p);
		}

		#region Parts created by the model

		protected abstract ZENRETIX_Identification CreateIdentity();
		protected abstract ZENRETIX_Input CreateAnalogInput(int id);
		protected abstract ZENRETIX_AlarmRelay CreateAlarm(int id);
		protected abstract ZENRETIX_AnalogOutput CreateAnalogOutput(int id);

		/// <summary>
		/// Built when going online: it subscribes to the properties it sends.
		/// </summary>
		protected abstract ZENRETIX_Mapping CreateMapping();

		protected virtual ZENRETIX_DiscreteInput CreateDiscreteInput(int id)
		{
			throw new UnsupportedFeatureException("CreateDiscreteInput");
		}

		protected virtual ZENRETIX_DiscreteOutput CreateDiscreteOutput(int id)
		{
			throw new UnsupportedFeatureException("CreateDiscreteOutput");
		}

		protected virtual ZENRETIX_Hmi CreateHmi()
		{
			return new ZENRETIX_NoHmi(this);
		}

		/// <summary>
		/// The model's supervision panel, or null for a model that has none.
		/// </summary>
		public virtual ZENRETIX_SupervisionPanel CreateSupervisionPanel()
		{
			return null;
		}

		#endregion

		#region Counts and capabilities

		public abstract int MaxAlarms { get; }
		public abstract int MaxAnalogInputs { get; }
		public abstract int MaxAnalogOutputs { get; }

		public virtual int MaxDiscreteInputs
		{
			get { return 0; }
		}

		public virtual int MaxDiscreteOutputs
		{
			get { return 0; }
		}

		public int AlarmsCount
		{
			get { return Identity.AlarmsCount; }
		}

		public int AnalogInputsCount
		{
			get { return Identity.AnalogInputsCount; }
		}

		public int AnalogOutputsCount
		{
			get { return Identity.AnalogOutputsCount; }
		}

		public bool HasHmi
		{
			get { return !(Hmi is ZENRETIX_NoHmi); }
		}

		public virtual bool HasSwitches
		{
			get { return false; }
		}

		/// <summary>
		/// The DIP switches to set on the device for the current configuration, one array per
		/// block, or null.
		/// </summary>
		public virtual bool[][] Switches
		{
			get { return null; }
		}

		public virtual bool FunctionSupported
		{
			get { return false; }
		}

		/// <summary>
		/// True when the simulation drives the outputs (pilotage) rather than the input.
		/// </summary>
		public virtual bool SimulationIsPilotage
		{
			get { return false; }
		}

		public string SerialNumber
		{
			get { return Identity.SerialNumber; }
		}

		public virtual string ShortProductDesignation
		{
			get { return ProductDesignation; }
		}

		#endregion

		#region Session settings

		public ConfigDir ConfigurationDirection
		{
			get { return configurationDirection; }
			set { configurationDirection = value; }
		}

		public bool VariablesPolling
		{
			get { return variablesPolling; }
			set { variablesPolling = value; }
		}

		public bool ConfigurationPolling
		{
			get { return configurationPolling; }
			set { configurationPolling = value; }
		}

		public byte ModbusAddress
		{
			get { return (byte)ModbusAddressProperty.Value; }
			set { WriteOrUpdate(ModbusAddressProperty, value); }
		}

		public uint ModbusBaudrate
		{
			get { return (uint)ModbusBaudrateProperty.Value; }
			set { WriteOrUpdate(ModbusBaudrateProperty, value); }
		}

		public bool AutoAbortSimulation
		{
			get { return AutoAbortSimulationProperty.Value; }
			set { WriteOrUpdate(AutoAbortSimulationProperty, value); }
		}

		public bool MemorizeSimulationValue
		{
			get { return MemorizeSimulationValueProperty.Value; }
			set { WriteOrUpdate(MemorizeSimulationValueProperty, value); }
		}

		private void WriteOrUpdate(InteractiveDecimal p, decimal value)
		{
			if (Online)
				p.Write(value);
			else
				p.Update(value);
		}

		private void WriteOrUpdate(InteractiveBoolean p, bool value)
		{
			if (Online)
				p.Write(value);
			else
				p.Update(value);
		}

		#endregion

		#region Events

		public void OnAlarmsChanged()
		{
			if (AlarmsChanged != null)
				AlarmsChanged(this, EventArgs.Empty);
		}

		public void OnSwitchesChanged()
		{
			if (SwitchesChanged != null)
				SwitchesChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Connection and polling

		/// <summary>
		/// The stream the device is reached through; it is shared and never disposed here.
		/// </summary>
		public InteractiveStream Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		/// <summary>
		/// Exists only while the device is online.
		/// </summary>
		public ZENRETIX_Mapping Mapping
		{
			get { return mapping; }
		}

		/// <summary>
		/// Takes the stream online, builds the mapping, then reads (UPLOAD) or writes (DOWNLOAD)
		/// the entire configuration. The device polls while online; VariablesPolling and
		/// ConfigurationPolling choose what each poll reads.
		/// </summary>
		protected override void Connect()
		{
			EnablePollingProperty.Update(true);
			connectionTether = Connection.GoOnline();
			mapping = CreateMapping();
			configurationStep = 0;
			if (configurationDirection == ConfigDir.UPLOAD)
				mapping.ReadEntireConfiguration();
			else
				mapping.WriteEntireConfiguration();
		}

		/// <summary>
		/// Also called after a failed Connect, so it undoes only what was done.
		/// </summary>
		protected override void Disconnect()
		{
			if (mapping != null)
			{
				mapping.Dispose();
				mapping = null;
			}
			if (connectionTether != Guid.Empty)
			{
				Connection.GoOffline(connectionTether);
				connectionTether = Guid.Empty;
			}
		}

		/// <summary>
		/// Reads the live values and/or one step of the configuration per poll.
		/// </summary>
		protected override void DoPoll(bool tasking)
		{
			if (variablesPolling)
				mapping.ReadAllVariables();
			if (configurationPolling)
				configurationStep = Math.Max(0, mapping.ReadEntireConfiguration(configurationStep));
			// The pause keeps the polling thread from spinning.
			if (tasking)
				base.DoPoll(tasking);
		}

		#endregion

		#region Activities and panels

		/// <summary>
		/// Built once, so GetActivity returns the same activity on every call.
		/// </summary>
		public override List<Activity> GetActivities()
		{
			if (activities == null)
			{
				activities = base.GetActivities();
				for (int i = 1; i <= MaxAnalogInputs; i++)
					activities.Add(new ZENRETIX_AnalogInputEditor(AnalogInputs[i]));
				for (int i = 1; i <= MaxDiscreteInputs; i++)
					activities.Add(new ZENRETIX_DiscreteInputEditor(DiscreteInputs[i]));
				for (int i = 1; i <= MaxAlarms; i++)
					activities.Add(new ZENRETIX_AlarmRelayEditor(Alarms[i]));
				for (int i = 1; i <= MaxAnalogOutputs; i++)
					activities.Add(new ZENRETIX_AnalogOutputEditor(AnalogOutputs[i]));
				if (FunctionSupported)
					activities.Add(new ZENRETIX_FunctionEditor(this, functions));
				activities.Add(new ZENRETIX_Supervision(this));
			}
			return new List<Activity>(activities);
		}

		/// <summary>
		/// Refreshes the supervision after a configuration was sent.
		/// </summary>
		public void UpdateSupervisionActivity()
		{
			ZENRETIX_Supervision s = GetActivity(ZENRETIX_Supervision.BASE_TITLE) as ZENRETIX_Supervision;
			if (s.ActivityUI != null)
				s.UpdateSupervisionUI();
		}

		/// <summary>
		/// The device's own panels followed by those of the identity and the HMI, so that panels
		/// can be fetched by title from the device.
		/// </summary>
		public override List<ConfigurationPanel> GetConfigurationPanels()
		{
			List<ConfigurationPanel> list = base.GetConfigurationPanels();
			list.Add(new ZENRETIX_MiscPanel(this));
			list.AddRange(Identity.GetConfigurationPanels());
			list.AddRange(Hmi.GetConfigurationPanels());
			return list;
		}

		public override ToolStripItem[] MenuItems
		{
			get { return new ToolStripItem[0]; }
		}

		#endregion

		#region Reset and dispose

		/// <summary>
		/// Back to the default configuration.
		/// </summary>
		public virtual void Reset()
		{
			Identity.Reset();
			for (int i = 1; i <= MaxAnalogInputs; i++)
				AnalogInputs[i].Reset();
			for (int i = 1; i <= MaxDiscreteInputs; i++)
				DiscreteInputs[i].Reset();
			for (int i = 1; i <= MaxAlarms; i++)
				Alarms[i].Reset();
			for (int i = 1; i <= MaxAnalogOutputs; i++)
				AnalogOutputs[i].Reset();
			for (int i = 1; i <= MaxDiscreteOutputs; i++)
				DiscreteOutputs[i].Reset();
			foreach (ZENRETIX_Function f in functions)
				f.Reset();
			Hmi.Reset();
			ConfigurationAccessLevelProperty.Reset();
			AutoAbortSimulationProperty.Reset();
			MemorizeSimulationValueProperty.Reset();
		}

		/// <summary>
		/// Disposes the parts and the mapping; the Connection is shared and left alone.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (mapping != null)
				{
					mapping.Dispose();
					mapping = null;
				}
				foreach (PropertyStub p in parts)
					p.Dispose();
			}
			finally
			{
				base.Dispose();
			}
		}

		#endregion

		#region XML

		/// <summary>
		/// Each part is written inside its own wrapper element, so XMLTag can hand it the subtree.
		/// </summary>
		protected override void XMLTags(string dstFile, StreamWriter output)
		{
			base.XMLTags(dstFile, output);
			output.WriteLine("<identification>");
			Identity.XMLTags(output);
			output.WriteLine("</identification>");
			for (int i = 1; i <= MaxAnalogInputs; i++)
			{
				output.WriteLine(String.Format("<analog_input id=\"{0}\">", i));
				AnalogInputs[i].XMLTags(output);
				output.WriteLine("</analog_input>");
			}
			for (int i = 1; i <= MaxDiscreteInputs; i++)
			{
				output.WriteLine(String.Format("<discrete_input id=\"{0}\">", i));
				DiscreteInputs[i].XMLTags(output);
				output.WriteLine("</discrete_input>");
			}
			for (int i = 1; i <= MaxAlarms; i++)
			{
				output.WriteLine(String.Format("<alarm_relay id=\"{0}\">", i));
				Alarms[i].XMLTags(output);
				output.WriteLine("</alarm_relay>");
			}
			for (int i = 1; i <= MaxAnalogOutputs; i++)
			{
				output.WriteLine(String.Format("<analog_output id=\"{0}\">", i));
				AnalogOutputs[i].XMLTags(output);
				output.WriteLine("</analog_output>");
			}
			for (int i = 1; i <= MaxDiscreteOutputs; i++)
			{
				output.WriteLine(String.Format("<discrete_output id=\"{0}\">", i));
				DiscreteOutputs[i].XMLTags(output);
				output.WriteLine("</discrete_output>");
			}
			for (int i = 0; i < functions.Length; i++)
			{
				output.WriteLine(String.Format("<function id=\"{0}\">", i));
				functions[i].XMLTags(output);
				output.WriteLine("</function>");
			}
			output.WriteLine("<hmi>");
			Hmi.XMLTags(output);
			output.WriteLine("</hmi>");
			// No level chosen (index -1, as after Reset) is written empty: the import resets it.
			int level = ConfigurationAccessLevelProperty.Index;
			output.WriteLine(String.Format("<settings access_level=\"{0}\" auto_abort=\"{1}\" memorize=\"{2}\" />",
				level < 0 ? "" : level.ToString(), AutoAbortSimulationProperty.Value, MemorizeSimulationValueProperty.Value));
		}

		protected override void XMLTag(string srcFile, XmlReader input)
		{
			switch (input.Name)
			{
				case "identification":
					using (XmlReader sub = input.ReadSubtree())
						Identity.XMLParse(sub);
					break;
				case "analog_input":
					using (XmlReader sub = input.ReadSubtree())
						AnalogInputs[XmlId(input)].XMLParse(sub);
					break;
				case "discrete_input":
					using (XmlReader sub = input.ReadSubtree())
						DiscreteInputs[XmlId(input)].XMLParse(sub);
					break;
				case "alarm_relay":
					using (XmlReader sub = input.ReadSubtree())
						Alarms[XmlId(input)].XMLParse(sub);
					break;
				case "analog_output":
					using (XmlReader sub = input.ReadSubtree())
						AnalogOutputs[XmlId(input)].XMLParse(sub);
					break;
				case "discrete_output":
					using (XmlReader sub = input.ReadSubtree())
						DiscreteOutputs[XmlId(input)].XMLParse(sub);
					break;
				case "function":
					using (XmlReader sub = input.ReadSubtree())
						functions[XmlId(input)].XMLParse(sub);
					break;
				case "hmi":
					using (XmlReader sub = input.ReadSubtree())
						Hmi.XMLParse(sub);
					break;
				case "settings":
					ImportAttribute(input, "access_level", ConfigurationAccessLevelProperty);
					ImportAttribute(input, "auto_abort", AutoAbortSimulationProperty);
					ImportAttribute(input, "memorize", MemorizeSimulationValueProperty);
					break;
				default:
					base.XMLTag(srcFile, input);
					break;
			}
		}

		private static int XmlId(XmlReader input)
		{
			return Int32.Parse(input.GetAttribute("id"), CultureInfo.InvariantCulture);
		}

		#endregion

		#region Report

		/// <summary>
		/// Fills the "config" table (category, parameter, value, details) with every part in use.
		/// </summary>
		public virtual void PrintConfiguration(AbstractReport report)
		{
			ReportTable t = report.CreateTable(PRINT_CONFIG_TABLE_NAME, m_traduction.access(Trad.configuration.CONFIG));
			t.AddColumn("category", m_traduction.tables(Trad.table.CATEGORY));
			t.AddColumn("parameter", m_traduction.tables(Trad.table.PARAMETER));
			t.AddColumn("value", m_traduction.tables(Trad.table.CURRENTVALUE));
			t.AddColumn("details", m_traduction.tables(Trad.table.DETAILS));

			Identity.PrintConfig(report);
			for (int i = 1; i <= AnalogInputsCount; i++)
				AnalogInputs[i].PrintConfig(report);
			for (int i = 1; i <= Identity.DiscreteInputsCount; i++)
				DiscreteInputs[i].PrintConfig(report);
			for (int i = 1; i <= AlarmsCount; i++)
				Alarms[i].PrintConfig(report);
			for (int i = 1; i <= AnalogOutputsCount; i++)
				AnalogOutputs[i].PrintConfig(report);
			for (int i = 1; i <= Identity.DiscreteOutputsCount; i++)
				DiscreteOutputs[i].PrintConfig(report);
			if (FunctionSupported)
				foreach (ZENRETIX_Function f in functions)
					f.PrintConfig(report);
			Hmi.PrintConfig(report);

			string category = m_traduction.diverse(Trad.miscellaneous.MISCELLANEOUS_SETTINGS);
			foreach (InteractiveProperty p in new InteractiveProperty[] { ConfigurationAccessLevelProperty, AutoAbortSimulationProperty, MemorizeSimulationValueProperty })
			{
				if (p.IsSupported)
					AddConfigRow_AutoValue(t, category, p);
			}
		}

		public void AddConfigRow_AutoValue(ReportTable table, string category, InteractiveProperty ip)
		{
			AddConfigRow_ForcedValue(table, category, ip, FormatValue(ip));
		}

		public void AddConfigRow_ForcedValue(ReportTable table, string category, InteractiveProperty ip, string currentValue)
		{
			AddConfigRow_ForcedValue(table, category, ip.DisplayName, currentValue, ip.Description);
		}

		public void AddConfigRow_ForcedValue(ReportTable table, string category, string name, string currentValue, string description)
		{
			ReportGroup row = table.CreateRow();
			row.SetValue("category", category);
			row.SetValue("parameter", name);
			row.SetValue("value", currentValue);
			row.SetValue("details", description);
		}

		/// <summary>
		/// The value is an index into the calibers; the caliber's name is printed.
		/// </summary>
		public void AddConfigRow(ReportTable table, string category, InteractiveDecimal val, ZENRETIX_Caliber[] calibers)
		{
			AddConfigRow_ForcedValue(table, category, val, calibers[(int)val.Value].Name);
		}

		private string FormatValue(InteractiveProperty ip)
		{
			if (!ip.IsSupported)
				return m_traduction.tables(Trad.table.CURRENTVALUE_NS);
			if (ip is InteractiveBoolean)
				return Trad.GetString(((InteractiveBoolean)ip).Value ? "APP_YES" : "APP_NO");
			if (ip is InteractiveDecimal)
				return ((InteractiveDecimal)ip).Value.ToString("G29");
			if (ip is InteractiveString && ((InteractiveString)ip).Value != null)
				return ((InteractiveString)ip).Value;
			return m_traduction.tables(Trad.table.CURRENTVALUE_NA);
		}

		/// <summary>
		/// Puts two printed configurations side by side in dst: one table per table of either
		/// report, rows paired by category and parameter (by position in tables without them),
		/// each other column twice (#1, #2) and differing values marked in yellow.
		/// </summary>
		public static void MergeConfigurations(AbstractFileReport dst, AbstractFileReport report1, AbstractFileReport report2)
		{
			List<ReportTable> tables1 = new List<ReportTable>(report1.ReportTables);
			List<ReportTable> tables2 = new List<ReportTable>(report2.ReportTables);
			List<string> nicknames = new List<string>();
			foreach (ReportTable t in tables1)
				nicknames.Add(t.Nickname);
			foreach (ReportTable t in tables2)
				if (!nicknames.Contains(t.Nickname))
					nicknames.Add(t.Nickname);

			foreach (string nickname in nicknames)
			{
				ReportTable t1 = tables1.Find(t => t.Nickname == nickname);
				ReportTable t2 = tables2.Find(t => t.Nickname == nickname);
				ReportTable model = t1 ?? t2;
				ReportTable merged = dst.CreateTable(nickname, model.Title);

				List<ReportValue> columns = new List<ReportValue>();
				ReportValue[][] headers = model.GetColumnHeaders();
				foreach (ReportValue column in headers[headers.Length - 1])
					if (column != null)
						columns.Add(column);
				bool keyed = model.HasColumn("category") && model.HasColumn("parameter");
				foreach (ReportValue column in columns)
				{
					if (keyed && IsKeyColumn(column.Nickname))
					{
						merged.AddColumn(column.Nickname, column.Title);
					}
					else
					{
						merged.AddColumn(column.Nickname + "#1", column.Title + " #1");
						merged.AddColumn(column.Nickname + "#2", column.Title + " #2");
					}
				}

				List<ReportGroup> rows1 = (t1 == null) ? new List<ReportGroup>() : t1.Rows;
				List<ReportGroup> rows2 = (t2 == null) ? new List<ReportGroup>() : t2.Rows;
				List<string> keys = new List<string>();
				for (int i = 0; i < rows1.Count; i++)
					keys.Add(RowKey(rows1[i], i, keyed));
				for (int i = 0; i < rows2.Count; i++)
					if (!keys.Contains(RowKey(rows2[i], i, keyed)))
						keys.Add(RowKey(rows2[i], i, keyed));

				foreach (string key in keys)
				{
					ReportGroup r1 = FindRow(rows1, key, keyed);
					ReportGroup r2 = FindRow(rows2, key, keyed);
					ReportGroup row = merged.CreateRow();
					foreach (ReportValue column in columns)
					{
						string v1 = CellValue(r1, column.Nickname);
						string v2 = CellValue(r2, column.Nickname);
						if (keyed && IsKeyColumn(column.Nickname))
						{
							row.SetValue(column.Nickname, v1 ?? v2);
						}
						else
						{
							Color mark = (v1 == v2) ? Color.Empty : Color.Yellow;
							row.SetValue(column.Nickname + "#1", v1, mark);
							row.SetValue(column.Nickname + "#2", v2, mark);
						}
					}
				}
			}
		}

		private static bool IsKeyColumn(string nickname)
		{
			return nickname == "category" || nickname == "parameter";
		}

		private static string RowKey(ReportGroup row, int index, bool keyed)
		{
			if (!keyed)
				return index.ToString(CultureInfo.InvariantCulture);
			return CellValue(row, "category") + "\n" + CellValue(row, "parameter");
		}

		private static ReportGroup FindRow(List<ReportGroup> rows, string key, bool keyed)
		{
			for (int i = 0; i < rows.Count; i++)
				if (RowKey(rows[i], i, keyed) == key)
					return rows[i];
			return null;
		}

		private static string CellValue(ReportGroup row, string nickname)
		{
			if (row == null)
				return null;
			ReportValue v = row.FindValueByNickname(nickname);
			return (v == null) ? null : v.Title;
		}

		#endregion

		#region Legacy import
		// Legacy files hold "id=value" lines.

		private static string LegacyImportValue(string[] srcLines, int id)
		{
			string prefix = id.ToString(CultureInfo.InvariantCulture) + "=";
			foreach (string line in srcLines)
			{
				if (line.StartsWith(prefix))
					return line.Substring(prefix.Length).Trim();
			}
			return null;
		}

		public bool LegacyImportBoolean(string[] srcLines, int boolID, bool defaultValue)
		{
			string s = LegacyImportValue(srcLines, boolID);
			return (s == null) ? defaultValue : (s != "0");
		}

		public decimal LegacyImportFloat(string[] srcLines, int floatID, decimal defaultValue)
		{
			string s = LegacyImportValue(srcLines, floatID);
			return (s == null) ? defaultValue : Decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		public decimal LegacyImportInteger(string[] srcLines, int intID, decimal defaultValue)
		{
			string s = LegacyImportValue(srcLines, intID);
			return (s == null) ? defaultValue : Int64.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The first line matching the pattern gives its group 1.
		/// </summary>
		public string LegacyImportString(string[] srcLines, string pattern, string defaultValue)
		{
			Regex r = new Regex(pattern);
			foreach (string line in srcLines)
			{
				Match m = r.Match(line);
				if (m.Success)
					return m.Groups[1].Value;
			}
			return defaultValue;
		}

		#endregion
	}
}
