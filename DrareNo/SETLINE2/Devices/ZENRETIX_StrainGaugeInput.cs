using System;
using System.Threading;
using System.Xml;
using System.IO;
using TRANSLATIONS;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// This class links the strain gauge inputs.
    /// </summary>
    public abstract class ZENRETIX_StrainGaugeInput : ZENRETIX_UniversalInput
    {
        protected Trad trad;
        /// <summary>
        /// Type of assembly : full bridge (true) or half bridge (false).
        /// </summary>
        public readonly InteractiveBoolean TypeMontageProperty;

        /// <summary>
        /// Power supply of strain gauge.
        /// </summary>
        public readonly InteractiveDecimal AlimPontJaugeProperty;

        /// <summary>
        /// Unit category.
        /// </summary>
        public readonly InteractiveDecimal CategorieUniteProperty;

        /// <summary>
        /// Creates a strain gauge input.
        /// </summary>
        /// <param name="parent">Device which owns the strain gauge input.</param>
        /// <param name="id">Identifier of the input (1, 2, ...)</param>
        public ZENRETIX_StrainGaugeInput(ZENRETIX_ModbusBasedDevice parent, int id)
            : base(parent, id)
        {
            ((InteractiveProperty)this.MeasuredValueTypeProperty).IsSupported = false;
            // Setting DecimalsSensitive on these value properties makes them follow the input's
            // decimal setting, because a strain gauge input is scaled in a user unit.
            this.SimulatedValueProperty.DecimalsSensitive = true;
            this.FormattedValueLowerLimitProperty.DecimalsSensitive = true;
            this.FormattedValueHigherLimitProperty.DecimalsSensitive = true;
            this.CutOffValueProperty.DecimalsSensitive = true;
            this.FormattedValueOffsetProperty.DecimalsSensitive = true;

            trad = new Trad(Thread.CurrentThread.CurrentCulture);

            // The mounting type defaults to false, which means half bridge, until a configuration
            // file or the device supplies a value.
            this.TypeMontageProperty = new InteractiveBoolean(this.parentDevice,trad.inputs(Trad.input.MOUNTINGTYPE),false,false);
            this.TypeMontageProperty.Description = trad.inputs(Trad.input.MOUNTINGTYPE_DESC);
            // The supply voltage starts at 2 and is bounded by 2 and 10, so a value read from a
            // file or typed in stays in that range.
            this.AlimPontJaugeProperty = new InteractiveDecimal(this.parentDevice, trad.inputs(Trad.input.STRAINGAUGE_SUPPLY), false, new decimal(2), new decimal(2), new decimal(10));
            this.AlimPontJaugeProperty.Description = trad.inputs(Trad.input.STRAINGAUGE_SUPPLY_DESC);
            // The unit category starts at 0. It is neither written to nor read from the gauge XML
            // tag.
            this.CategorieUniteProperty = new InteractiveDecimal(this.parentDevice, trad.inputs(Trad.input.CATEGORYDISPLAYUNIT), false, 0);

        }

        /// <summary>
        /// Functional properties of input (current inputs, resistance inputs, RTDs, ...)
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableCurrentCalibers { get { return null; } }
        /// <summary>
        /// See : AvailableCurrentCalibers
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableResistanceCalibers { get { return null; } }
        /// <summary>
        /// See : AvailableCurrentCalibers
        /// </summary>
        public override ZENRETIX_Caliber[] AvailablePotentiometerCalibers { get { return null; } }
        /// <summary>
        /// See : AvailableCurrentCalibers
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableRtdSensors { get { return null; } }
        /// <summary>
        /// See : AvailableCurrentCalibers
        /// </summary>
        public override ZENRETIX_Caliber[] AvailableThermocouples { get { return null; } }
        /// <summary>
        /// See : AvailableCurrentCalibers
        /// </summary>
        public override ZENRETIX_Input.Units[] AvailableTemperatureUnits { get { return null; } }

        /// <summary>
        /// Type of assembly : full bridge (true) or half bridge (false).
        /// </summary>
        public bool TypeMontage
        {
            // The getter reads the property's cached value, while the setter goes through
            // WriteOrUpdate so the change reaches the parent device.
            get { return TypeMontageProperty.Value; }
            set { WriteOrUpdate(TypeMontageProperty, value); }
        }

        /// <summary>
        /// Power supply of strain gauge.
        /// </summary>
        public decimal AlimentationPontJauge
        {
            get { return AlimPontJaugeProperty.Value; }
            set { WriteOrUpdate(AlimPontJaugeProperty, value); }
        }

        /// <summary>
        /// Find Unit Categorie to display
        /// </summary>
        /// <returns>Index of the unit group holding the display unit, or -1.</returns>
        public int FindUnitCategorieIndex()
        {
            // The result stays -1 when no group lists the current display unit, so callers must
            // treat -1 as "no category".
            int uCatIndex = -1;
            bool categorieFound = false;
            int[] authorisedUnit;

            // The loops stop at the first match, so if a unit appears in several groups, the
            // lowest group index is returned.
            for (int i = 0; i < this.AvailableUnitGroups.Length && categorieFound == false; i++)
            {
                authorisedUnit = AvailableUnitGroups[i].UnitList;

                for (int j = 0; j < authorisedUnit.Length && categorieFound == false; j++)
                {
                    // UnitList holds indexes into AvailableDisplayUnits, so every entry must be a
                    // valid index there or this line throws.
                    if (this.DisplayUnit == this.AvailableDisplayUnits[authorisedUnit[j]])
                    {
                        uCatIndex = i;
                        categorieFound = true;
                    }
                }
            }

            return uCatIndex;
        }

        /// <summary>
        /// Format the XML tags.
        /// </summary>
        /// <returns>String containing the stringed tags.</returns>
        private string ToXMLTags_gauge()
        {
            //Only type and power are linked with gauge
            return string.Format("type=\"{0}\" power=\"{1}\" ", TypeMontageProperty.Value, AlimPontJaugeProperty.Value);
        }

        /// <summary>
        /// Writes the XML tags.
        /// </summary>
        /// <param name="output">The output stream.</param>
        protected internal override void XMLTags(System.IO.StreamWriter output)
        {
            // The gauge element is written before the base tags. The reader dispatches on the tag
            // name, so the order only matters for keeping files stable.
            output.WriteLine(string.Format("<gauge {0} />", ToXMLTags_gauge()));
            base.XMLTags(output);
        }

        //---------------------------------------------------------------
        #region XML  methods

        /// <summary>
        /// Reads the gauge XML tag.
        /// </summary>
        /// <param name="input">Input XML</param>
        private void FromXMLTag_gauge(XmlReader input)
        {
            //Only type and power are linked with gauge

            //Attribute for each
            base.ImportAttribute(input, "type", TypeMontageProperty);
            // Any attribute missing from the tag leaves its property at the current value, so
            // older files keep the defaults set in the constructor.
            base.ImportAttribute(input, "power", AlimPontJaugeProperty);
        }

        /// <summary>
        /// Read input XML tags
        /// </summary>
        /// <param name="input">Input XML</param>
        protected internal override void XMLTag(XmlReader input)
        {
            // Only the "gauge" tag is handled here. Every other tag goes to the base class, so
            // shared input settings are still read.
            switch (input.Name)
            {
                case "gauge": FromXMLTag_gauge(input); break;
                default: base.XMLTag(input); break;
            }
        }

        #endregion
        //---------------------------------------------------------------

        #region PrintConfig

        /// <summary>
        /// Prints the input configuration.
        /// </summary>
        /// <param name="report"></param>
        protected internal override void PrintConfig(AbstractReport report)
        {
            ReportTable tableConfig = report.GetTable(PRINT_CONFIG_TABLE_NAME);
            string inputName = DisplayName;

            // The report shows 4 for a half bridge (false) and 6 for a full bridge (true) instead
            // of the boolean value.
            if (this.TypeMontage == false)
            {
                AddConfigRow_ForcedValue(tableConfig, inputName, this.TypeMontageProperty, "4");
            }
            else
            {
                AddConfigRow_ForcedValue(tableConfig, inputName, this.TypeMontageProperty, "6");
            }
            // The supply voltage is printed as its own value, with no forced text.
            AddConfigRow_AutoValue(tableConfig, inputName, this.AlimPontJaugeProperty);
            // The gauge rows are added before the base rows, so they appear first for this input
            // in the configuration table.
            base.PrintConfig(report);
        }

        #endregion
    }
}
