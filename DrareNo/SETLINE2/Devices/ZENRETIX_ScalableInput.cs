using System;
using System.Text;
using System.Xml;
using System.IO;
using System.ComponentModel;
using DrareNo.SETLINE2.Chart;
using static DrareNo.SETLINE2.Chart.ChartData;

using DrareNo.SETLINE2;
using System.Globalization;
using TRANSLATIONS;

using DrareNo.SETLINE2.Devices;

namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Describes any input behaving like a variable input (analog/digital) which can be converted to a physical value.
	/// </summary>
	/// <remarks>
	/// Some scalable inputs are digital (no zero) while some are analog (with zero); thus, it is not responsibility of
	/// this class to define the zero. However, any scalable input on any kind of device shares roughly the same
	/// functionalities and properties, that is, the same sensor types on different devices is conceptually the same.
	/// </remarks>
	public abstract class ZENRETIX_ScalableInput:ZENRETIX_Input
	{
		public readonly InteractiveDecimal MeasuredValueTypeProperty;
        public readonly ProcessInputSegments ProcessInputSegmentsProperty;

		/// <summary>
		/// Unit specified by user (not supported on all devices).
		/// </summary>
		public readonly InteractiveDecimal DisplayUnitProperty;

		/// <summary>
		/// Custom unit string specified by user (not supported on all devices).
		/// </summary>
		public readonly InteractiveString FormattedValueCustomUnitProperty;
        /// <summary>
        /// Sensor function: Linear/square root/-.
        /// </summary>
        public readonly InteractiveDecimal FormattedValueFunctionProperty;
		/// <summary>
		/// Number of displayed (maximum) decimals.
		/// </summary>
		public readonly InteractiveDecimal FormattedValueDecimalsProperty;
		/// <summary>
		/// Coarse/fine resolution.
		/// </summary>
		public readonly InteractiveBoolean FormattedValueResolutionProperty;
        /// <summary>
        /// Segments description.
        /// </summary>
        public readonly VirtualTable SegmentsProperty;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">Device owning this scalable input.</param>
		/// <param name="id">ID.</param>
		public ZENRETIX_ScalableInput(ZENRETIX_ModbusBasedDevice parent, int id):
			base(parent,id)
		{
			MeasuredValueTypeProperty = new InteractiveDecimal(parentDevice,m_traduction.inputs(Trad.input.INPUT),
				false,DefaultMeasuredValueType);
			MeasuredValueTypeProperty.Description = m_traduction.inputs(Trad.input.INPUT_DESCRIPTION);
			MeasuredValueTypeProperty.PropertyUpdated += this.MeasuredValueTypeProperty_PropertyUpdated;

			// PMI
			FormattedValueDecimalsProperty = new InteractiveDecimal(parentDevice,m_traduction.displays(Trad.display.DECIMALS),
				false,DefaultDecimals);
			FormattedValueDecimalsProperty.Description = m_traduction.displays(Trad.display.DECIMALS_DESC);
			DisplayUnitProperty = new InteractiveDecimal(parentDevice,Trad.GetString("APP_UNIT"),false,
				0);
			DisplayUnitProperty.Description = m_traduction.displays(Trad.display.UNIT_DESC);
			// Changing the standard unit or the custom unit both raise the same
			// display-unit-string notification, because either one can change DisplayUnitString.
			DisplayUnitProperty.PropertyUpdated += DisplayUnitProperty_PropertyUpdated;

			FormattedValueCustomUnitProperty = new InteractiveString(parentDevice,m_traduction.displays(Trad.display.UNIT_CUSTOM),
				false,"");
			FormattedValueCustomUnitProperty.Description = m_traduction.displays(Trad.display.UNIT_CUSTOM_DESC);
			FormattedValueCustomUnitProperty.PropertyUpdated += FormattedValueCustomUnitProperty_PropertyUpdated;

			FormattedValueFunctionProperty = new InteractiveDecimal(parentDevice,m_traduction.inputs(Trad.input.FORMATTEDVALUE_FUNCTION),
				false,0);
			FormattedValueFunctionProperty.Description = m_traduction.inputs(Trad.input.FORMATTEDVALUE_FUNCTION_DESC);
			FormattedValueFunctionProperty.PropertyUpdated += FormattedValueFunctionProperty_PropertyUpdated;

			FormattedValueResolutionProperty = new InteractiveBoolean(parentDevice,m_traduction.inputs(Trad.input.RESOLUTION),
				false,false);
			FormattedValueResolutionProperty.Description = m_traduction.inputs(Trad.input.RESOLUTION_DESC);

			// The curve defaults to two points, mapping 0 and 100 on X to the default lower and
			// higher limits. This is the same 0 to 100 X range used when the segments are exported
			// and imported.
			ProcessInputSegmentsProperty = new ProcessInputSegments(this,m_traduction.inputs(Trad.input.PROCESSINPUTSEGMENTS),
				new decimal[2] { 0m,100m },new decimal[2] { DefaultLowerLimit,DefaultHigherLimit });
			ProcessInputSegmentsProperty.Description = m_traduction.inputs(Trad.input.PROCESSINPUTSEGMENTS_DESC);
			ProcessInputSegmentsProperty.PropertyUpdated += this.ProcessInputSegmentsProperty_PropertyUpdated;

            SegmentsProperty = new VirtualTable(parentDevice, m_traduction.inputs(Trad.input.PROCESSSEGMENTS), false);
            SegmentsProperty.PropertyUpdated += SegmentsProperty_PropertyUpdated;
        }

		/// <summary>
		/// Constructor used for extension modules.
		/// </summary>
		/// <param name="parent">Extension module owning this input.</param>
		/// <param name="id">ID.</param>
		/// <param name="padding">Padding.</param>
		public ZENRETIX_ScalableInput(ZENRETIX_ModbusBasedDevice parent,int id,int padding):
			base(parent,id,padding)
		{
		}

		/// <summary>
		/// Gets the input type.
		/// </summary>
		public override Types Type
		{
			get
			{
				int i = (int)MeasuredValueTypeProperty.Value;
				// The stored decimal is used as an index into AvailableTypes. A value outside that
				// array throws IndexOutOfRangeException.
				return AvailableTypes[i];
			}
			set
			{
				int i = IndexOf(value); WriteOrUpdate(MeasuredValueTypeProperty,i);
			}
		}

		/// <summary>
		/// Gets the (default) measured value type for this device.
		/// </summary>
		protected virtual decimal DefaultMeasuredValueType { get { return 0; } }
		/// <summary>
		/// Exposes the raw stored index rather than the mapped type.
		/// </summary>
		internal protected override int TypeIndex { get { return (int)MeasuredValueTypeProperty.Value; } }

		/// <summary>
		/// Stores the measured value type; overridden in HSC503 (J120), overridable to change behavor.
		/// </summary>
		protected virtual void MeasuredValueTypeProperty_PropertyUpdated(object sender, EventArgs e)
		{
			OnCaliberChanged();
		}

		void ProcessInputSegmentsProperty_PropertyUpdated(Object sender,EventArgs e)
		{
			// The curve only drives the limits when the device supports a function selection and
			// the segments function is active. In any other mode, editing the curve leaves the
			// limits untouched.
			if (FormattedValueFunctionProperty.IsSupported && (Function==Functions.SEGMENTS))
			{
				int size=ProcessInputSegmentsProperty.Size;
				decimal min=ProcessInputSegmentsProperty.GetY(0);
				// The first and last Y points of the curve become the lower and higher limits.
				// This assumes the curve holds at least one point; with a single point, both
				// limits get the same value.
				decimal max=ProcessInputSegmentsProperty.GetY(size-1);
				LowerLimit=min; HigherLimit=max;
			}
		}
        protected void SegmentsProperty_PropertyUpdated(Object sender, EventArgs e)
        {
            // Keeps the simulated value inside the effective limits whenever the segments table
            // changes.
            SimulatedValueProperty.Minimum = EffectiveLowerLimit;
            SimulatedValueProperty.Maximum = EffectiveHigherLimit;
        }

		/// <summary>
		/// Gets or sets the unit chosen by the user.
		/// </summary>
		/// <remarks>
		/// In order to support both ESR-005, ESR-015 and ESR-006, calling this setter in an unsupported device
		/// instance will not raise any exception.
		/// </remarks>
		public virtual Units DisplayUnit
		{
			// The stored decimal is an index into AvailableDisplayUnits, so it is only meaningful
			// together with that array.
			get { int i = (int)DisplayUnitProperty.Value; return AvailableDisplayUnits[i]; }
			set { int i = IndexOf(value, AvailableDisplayUnits); WriteOrUpdate(DisplayUnitProperty, i); }
		}

		void DisplayUnitProperty_PropertyUpdated(Object sender,EventArgs e)
		{
			// notify that value display unit has changed
			OnDisplayUnitStringChanged();
		}

		void FormattedValueCustomUnitProperty_PropertyUpdated(Object sender,EventArgs e)
		{
			// notify that value display unit has changed
			OnDisplayUnitStringChanged();
		}
        
		/// <summary>
		/// Gets the string which must be displayed every time an analog value is displayed as a physical magnitud.
		/// </summary>
		/// <remarks>
		/// If the device does not support custom units, the value will be precisely the <c>DisplayUnit.ToString()</c>
		/// expression; otherwise, the string will contain the exact string specified by the user. Obviously, any
		/// device supporting custom units also supports standard ones.
		/// </remarks>
		public override string DisplayUnitString
		{
			get
			{
				// Any non-null custom unit text takes precedence over the standard unit. This
				// applies only when the device supports custom units.
				if (FormattedValueCustomUnitProperty.IsSupported)
				{
					if (FormattedValueCustomUnit!=null)
						return FormattedValueCustomUnit;
				}
				if (DisplayUnitProperty.IsSupported)
				{
					TypeConverter c=TypeDescriptor.GetConverter(typeof(Units));
					return c.ConvertToString(DisplayUnit);
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Gets or sets the string shown when the value is displayed and the user manually specified a custom unit.
		/// </summary>
		public String FormattedValueCustomUnit
		{
			get { return FormattedValueCustomUnitProperty.Value; }
			set { WriteOrUpdate(FormattedValueCustomUnitProperty, value); }
		}

		public virtual Boolean Resolution
		{
			get { return FormattedValueResolutionProperty.Value; }
			set { WriteOrUpdate(FormattedValueResolutionProperty, value); }
		}

		/// <summary>
		/// Gets the resolution of an input in picometer units including decimals implied.
		/// </summary>
		public virtual Decimal FineResolution { get { return 1; } }
		/// <summary>
		/// Gets the gross resolution of an input in picometer units including decimals implied.
		/// </summary>
		public virtual Decimal GrossResolution { get { return FineResolution*10; } }

		/// <summary>
		/// Gets the current resolution.
		/// </summary>
		public virtual Decimal ResolutionValue
		{
			get
			{
				// A true value selects coarse resolution.
				if (Resolution)
					return GrossResolution;
				else
					return FineResolution;
			}
		}

        protected void CheckCutOffEnabled()
        {
            // Cut-off settings are editable only when cut-off is supported. This check runs again
            // on every function change, because support can depend on the function.
            if(!CutOffSupported)
            {
                CutOffEnabledProperty.IsReadOnly = true;
                CutOffValueProperty.IsReadOnly = true;
            }
            else
            {
                CutOffEnabledProperty.IsReadOnly = false;
                CutOffValueProperty.IsReadOnly = false;
            }
        }

        protected virtual void FormattedValueFunctionProperty_PropertyUpdated(Object sender,EventArgs e){CheckCutOffEnabled();}

        /// <summary>
        /// Gets or sets the function applied on the physical value to display.
        /// </summary>
        public override Functions Function
        {
            get
            {
                int decFunction = (int)FormattedValueFunctionProperty.Value;
                // The stored decimal is an index into AvailableFunctions.
                return AvailableFunctions[decFunction];
            }
            set
            {
                int decIndex = IndexOf(value);
                WriteOrUpdate(FormattedValueFunctionProperty,decIndex);
            }
        }

		/// <summary>
		/// Gets the default value for FormattedValueDecimalsProperty.
		/// </summary>
		public virtual Decimal DefaultDecimals { get { return 0; } }

		/// <summary>
		/// Gets the lowest limit permitted after formatting (as has been enforced up to the client).
		/// </summary>
		public override Decimal LowestLimit
		{
			get
			{
				double exp=(double)FormattedValueDivider;
				// Converts the raw limit into display units by dividing by 10 to the power of
				// FormattedValueDivider. For example, a raw limit of -19999 with a divider of 2
				// gives -199.99. The power is computed as a double and then cast to decimal.
				return (RawLowestLimit/(Decimal)Math.Pow(10.0,exp));
			}
		}

		/// <summary>
		/// Gets the highest limit permitted after formatting (as has been enforced up to the client).
		/// </summary>
		public override Decimal HighestLimit
		{
			get
			{
				double exp=(double)FormattedValueDivider;
				// Uses the same scaling as LowestLimit. For example, a raw limit of 99999 with a
				// divider of 3 gives 99.999.
				return (RawHighestLimit/(Decimal)Math.Pow(10.0,exp));
			}
		}

		// PMI
		/// <summary>
		/// Gets the XML tags.
		/// </summary>
		protected override String ToXMLTags_format()
		{
			StringBuilder bld=new StringBuilder();
			bld.AppendFormat("{0} ",base.ToXMLTags_format());
			// Invariant culture keeps the decimal separator the same whatever the user's locale,
			// so files read back identically.
			bld.AppendFormat("function=\"{0}\" ",FormattedValueFunctionProperty.Value.ToString(CultureInfo.InvariantCulture));
			if (FormattedValueDecimalsProperty.IsSupported)
				bld.AppendFormat("decimals=\"{0}\" ",FormattedValueDecimalsProperty.Value.ToString(CultureInfo.InvariantCulture));
			bld.AppendFormat("resolution=\"{0}\" ",FormattedValueResolutionProperty.Value.ToString(CultureInfo.InvariantCulture));
			if (DisplayUnitProperty.IsSupported)
				bld.AppendFormat("unit=\"{0}\" ",DisplayUnitProperty.Value);
			if (FormattedValueCustomUnitProperty.IsSupported)
				if(FormattedValueCustomUnitProperty.Value!=null)
					bld.AppendFormat("customunit=\"{0}\" ",System.Security.SecurityElement.Escape(FormattedValueCustomUnitProperty.Value));
			return bld.ToString();
		}

		/// <summary>
		/// Gets the configuration from the XML.
		/// </summary>
		protected override void FromXMLTag_format(XmlReader input)
		{
			ImportAttribute(input, "function", FormattedValueFunctionProperty);
			ImportAttribute(input, "decimals", FormattedValueDecimalsProperty);
			ImportAttribute(input, "resolution", FormattedValueResolutionProperty);
			ImportAttribute(input, "unit", DisplayUnitProperty);
			ImportAttribute(input, "customunit", FormattedValueCustomUnitProperty,false);
			// This class's attributes are imported before those of the base class.
			base.FromXMLTag_format(input);
		}

		/// <summary>
		/// Gets the XML tags.
		/// </summary>
		protected override String ToXMLTags_measure()
		{
			StringBuilder bld=new StringBuilder(base.ToXMLTags_measure());
			if (MeasuredValueTypeProperty.IsSupported)
				bld.AppendFormat(" type=\"{0}\"",MeasuredValueTypeProperty.Value);
			return bld.ToString();
		}

		/// <summary>
		/// Gets the configuration from the XML.
		/// </summary>
		protected override void FromXMLTag_measure(XmlReader input)
		{
			ImportAttribute(input,"type",MeasuredValueTypeProperty);
			base.FromXMLTag_measure(input);
		}

		/// <summary>
		/// Emits the XML tags.
		/// </summary>
		protected internal override void XMLTags(StreamWriter output)
		{
			base.XMLTags(output);
            // The X range 0 to 100 given here must match the one passed to ImportSegments, so a
            // saved file reads back with the same scale.
            ExportSegments(output, ProcessInputSegmentsProperty, "segments", 0m, 100m);
		}

		/// <summary>
		/// Import XML tags.
		/// </summary>
		protected internal override void XMLTag(XmlReader input)
		{
			switch(input.Name)
			{
				case "segments": XmlReader sub=input.ReadSubtree();
					ImportSegments(sub, ProcessInputSegmentsProperty,0m,100m);
					// Skip moves the outer reader past the whole segments element, because reading
					// the subtree alone does not advance it.
					input.Skip();
					break;
			}
			base.XMLTag(input);
		}
        
        protected internal virtual void AddConfigRow(ReportTable table,string category,InteractiveDecimal val,Units[] units)
        {
            // The stored decimal indexes the given units array, which must be the one the property
            // was built against.
            Units v = units[(int)val.Value];
            Parent.AddConfigRow_ForcedValue(table, category, val, v.ToString());
        }

		protected internal virtual void AddConfigRow(ReportTable table,string category,InteractiveDecimal val,Functions[] funcs)
		{
			// The converter yields the display text for the function, rather than the enum name.
			Functions v=funcs[(int)val.Value];
			string s=TypeDescriptor.GetConverter(v).ConvertToString(v);
			Parent.AddConfigRow_ForcedValue(table,category,val,s);
		}

		protected internal void PrintTrendConfig(AbstractReport report,string nickname,string title)
		{
			// Trend builds a new object on every get, so it is disposed here once the table has
			// been filled.
			using (ZENRETIX_InputTrend trend=Trend)
			{
				if (trend.Editable)
				{
					string disp=DisplayUnitString;
					// When no unit string is available, the Y column header falls back to a
					// generic display label.
					if (String.IsNullOrEmpty(disp)) disp=Trad.GetString("ZENRETIX_DISPLAY");
					ReportTable t=report.CreateTable(nickname,title);
					// Column order follows the trend's preferred sort column.
					if (trend.PreferredSortColumn==SortingColumn.X)
					{
						t.AddColumn("X",MeasuredUnit);
						t.AddColumn("Y",disp);
					}
					else
					{
						t.AddColumn("Y",disp);
						t.AddColumn("X",MeasuredUnit);
					}
                    // Rows come from SegmentsProperty, not from ProcessInputSegmentsProperty.
                    for (int i = 0; i < SegmentsProperty.Size; i++)
                    {
                        ReportGroup g=t.CreateRow();
                        g.SetValue("X", SegmentsProperty.GetX(i).ToString(CultureInfo.InvariantCulture));
                        g.SetValue("Y", SegmentsProperty.GetY(i).ToString(CultureInfo.InvariantCulture));
                    }
                }
			}
		}


		protected internal virtual void AddConfigRow(ReportTable table,string category,InteractiveDecimal val,Types[] types)
		{
			Types v=types[(int)val.Value];
			string s=TypeDescriptor.GetConverter(v).ConvertToString(v);
			Parent.AddConfigRow_ForcedValue(table,category,val,s);
		}

		/// <summary>
		/// [PMI - PRINT]
		/// </summary>
		protected internal override void PrintConfig(AbstractReport report)
		{
			ReportTable t=report.GetTable(PRINT_CONFIG_TABLE_NAME);
			string name=DisplayName;
			AddConfigRow(t,name,MeasuredValueTypeProperty,AvailableTypes);
			// The unit row is omitted when the device supports no unit at all.
			if (DisplayUnitString!=null)
			{
				string unitType=Trad.GetString("APP_UNIT");
				string desc=m_traduction.displays(Trad.display.UNIT_DESC);
				Parent.AddConfigRow_ForcedValue(t,name,unitType,DisplayUnitString,desc);
			}
			Parent.AddConfigRow_AutoValue(t,name,FormattedValueOffsetProperty);
			if (FormattedValueFunctionProperty.IsSupported)
			{
				AddConfigRow(t,name,FormattedValueFunctionProperty,AvailableFunctions);
			}
			Parent.AddConfigRow_AutoValue(t,name,FormattedValueLowerLimitProperty);
			Parent.AddConfigRow_AutoValue(t,name,FormattedValueHigherLimitProperty);
			// Cut-off rows are printed only when cut-off is editable. The cut-off value is printed
			// only when cut-off is enabled.
			if (!CutOffEnabledProperty.IsReadOnly)
			{
				Parent.AddConfigRow_AutoValue(t,name,CutOffEnabledProperty);
				if (CutOffEnabled)
				{
					Parent.AddConfigRow_AutoValue(t,name,CutOffValueProperty);
				}
			}
			if (!FormattedValueDecimalsProperty.IsReadOnly)
				Parent.AddConfigRow_ForcedValue(t,name,FormattedValueDecimalsProperty,FormattedValueDivider.ToString());
			Parent.AddConfigRow_AutoValue(t,name,FormattedValueFilterProperty);
			if (!FormattedValueResolutionProperty.IsReadOnly)
				Parent.AddConfigRow_ForcedValue(t,name,FormattedValueResolutionProperty,ResolutionValue.ToString());
            // The table nickname is built from the input id. For example, id 3 gives
            // "ai3Segments".
            PrintTrendConfig(report,"ai"+analogInputId+"Segments",string.Format(m_traduction.inputs(Trad.input.INPUT_ID_SEGMENTS),DisplayName));

		}
		/// <summary>
		/// Gets the analog input observer for this device.
		/// </summary>
		public override ZENRETIX_InputTrend Trend
		{
			get
			{
				switch(Function)
				{
					case Functions.LINEAR: return new LineInputTrend(this);
					case Functions.SQUARE_ROOT: return new SqrtInputTrend(this);
                    case Functions.SEGMENTS: return new SegmInputTrend(this);
                    case Functions.ABS: return new AbsInputTrend(this);
					// Any function without a trend class throws, so PrintConfig fails for such a
					// function as well.
					default: throw new Exception("Trend: unsupported function "+Function.ToString());
				}
			}
		}

		public override void Reset()
		{
            this.ProcessInputSegmentsProperty.Reset();
			this.DisplayUnitProperty.Reset();
			this.FormattedValueCustomUnitProperty.Reset();
			this.FormattedValueFunctionProperty.Reset();
			this.FormattedValueDecimalsProperty.Reset();
			this.FormattedValueResolutionProperty.Reset();
            this.SegmentsProperty.Reset();
			this.MeasuredValueTypeProperty.Reset();

			// This class's own properties are reset first, then the base class's.
			base.Reset();
		}

		public override void CheckCompatibility()
		{
			base.CheckCompatibility();
			// Any failure inside these checks, including lookups that throw, is reported as a
			// single generic UnsupportedFeatureException.
			try
			{
				// check supported inputs and functions (samples of each one)
				if (ZENRETIX_Input.IndexOf(Type,AvailableTypes)==-1)
					throw new UnsupportedFeatureException("Selected type not supported on this device.");
				if (ZENRETIX_Input.IndexOf(Function,AvailableFunctions)==-1)
					throw new UnsupportedFeatureException("Selected function not supported on this device.");
			}
			catch
			{
				throw new UnsupportedFeatureException("Feature incompatibility detected");
			}
		}

	}
}
