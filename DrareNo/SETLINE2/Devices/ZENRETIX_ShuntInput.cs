/*
 * Models a current input read through a shunt, where the caliber is chosen from a list the derived
 * class supplies and is stored as an index in CurrentCaliberProperty. CaliberIndex turns that
 * stored value into an int, CurrentCaliber and Caliber use it to pick from
 * AvailableCurrentCalibers, and the CurrentCaliber setter writes it back. The same index is
 * printed in the config report and saved and loaded as the XML "caliber" attribute.
 */
using DrareNo.SETLINE2;
using System;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
    public abstract class ZENRETIX_ShuntInput : ZENRETIX_Input
    {
        /// <summary>
        /// One static array shared by every instance and returned as is by AvailableTypes; its only
        /// element keeps the enum's default value.
        /// </summary>
        private static readonly ZENRETIX_Input.Types[] SupportedInputTypes = new ZENRETIX_Input.Types[1];

        public readonly InteractiveDecimal CurrentCaliberProperty;

        public abstract ZENRETIX_Caliber[] AvailableCurrentCalibers { get; }

        public abstract int DefaultCurrentCaliber { get; }

        public ZENRETIX_ShuntInput(ZENRETIX_ModbusBasedDevice parent, int id) : base(parent, id)
        {
            // DefaultCurrentCaliber is an index into AvailableCurrentCalibers. The derived
            // override runs here, before the derived constructor body, so it must not rely on that
            // class's own fields.
            this.CurrentCaliberProperty = new InteractiveDecimal(parent, TRANSLATIONS.Trad.GetString("ELEC_SHUNT_SECONDARY_CALIBER"), false, (decimal)this.DefaultCurrentCaliber);
            this.CurrentCaliberProperty.Description = TRANSLATIONS.Trad.GetString("ELEC_SHUNT_SECONDARY_CALIBER_DESCRIPTION");
            // Only the higher caliber and higher limit pair applies to a shunt, so the lower
            // bounds and the offset are marked unsupported.
            this.MeasuredValueLowerCaliberProperty.IsSupported = false;
            this.FormattedValueLowerLimitProperty.IsSupported = false;
            this.FormattedValueOffsetProperty.IsSupported = false;
        }

        public override ZENRETIX_Input.Units[] AvailableDisplayUnits
        {
            get
            {
                // Returns null, not an empty array, because the unit is fixed to amperes by
                // DisplayUnitString.
                return null;
            }
        }

        public override ZENRETIX_Input.UnitGroup[] AvailableUnitGroups
        {
            get
            {
                return null;
            }
        }

        public override string DisplayUnitString
        {
            get
            {
                return "A";
            }
        }

        public override int CaliberIndex
        {
            get
            {
                // The decimal value is cast to int, which drops any fraction, so a value of 2
                // selects AvailableCurrentCalibers[2].
                return (int)this.CurrentCaliberProperty.Value;
            }
        }

        public override ZENRETIX_Caliber Caliber
        {
            get
            {
                return this.CurrentCaliber;
            }
        }

        public ZENRETIX_Caliber CurrentCaliber
        {
            get
            {
                return this.AvailableCurrentCalibers[this.CaliberIndex];
            }

            set
            {
                // Finds the caliber's position in the list, and that position is what gets written
                // to the property, not the caliber itself.
                int num = ZENRETIX_Input.IndexOf(value, this.AvailableCurrentCalibers);
                // A caliber that is not in AvailableCurrentCalibers is rejected, and the property
                // keeps its old value.
                if (num == -1)
                    throw new IndexOutOfRangeException();
                else
                    this.WriteOrUpdate(this.CurrentCaliberProperty, (decimal)num);
            }
        }

        public override ZENRETIX_Input.Types[] AvailableTypes
        {
            get
            {
                return SupportedInputTypes;
            }
        }

        public override bool IsRuptureSupported
        {
            get
            {
                return true;
            }
        }

        public override ZENRETIX_Input.Types Type
        {
            get
            {
                return ZENRETIX_Input.Types.CURRENT;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        protected internal override void PrintConfig(AbstractReport report)
        {
            ReportTable reportTable = report.GetTable(ZENRETIX_Input.PRINT_CONFIG_TABLE_NAME);
            string header = this.DisplayName;
            this.Parent.AddConfigRow_AutoValue(reportTable, header, this.FormattedValueHigherLimitProperty);
            // The caliber row is given the caliber list, so the report can show a caliber instead
            // of a bare index.
            this.Parent.AddConfigRow(reportTable, header, this.CurrentCaliberProperty, this.AvailableCurrentCalibers);
            // The measured higher caliber is printed only for a special caliber, since only then
            // can it differ from the one the list defines.
            if (this.Caliber.IsSpecial)
            {
                this.Parent.AddConfigRow_AutoValue(reportTable, header, this.MeasuredValueHigherCaliberProperty);
            }
            // Cut-off rows appear only when cut-off can be edited, and the cut-off value only when
            // cut-off is enabled.
            if (!this.CutOffEnabledProperty.IsReadOnly)
            {
                this.Parent.AddConfigRow_AutoValue(reportTable, header, this.CutOffEnabledProperty);
                if (this.CutOffEnabled)
                {
                    this.Parent.AddConfigRow_AutoValue(reportTable, header, this.CutOffValueProperty);
                }
            }
            this.Parent.AddConfigRow_AutoValue(reportTable, header, this.FormattedValueFilterProperty);
            this.Parent.AddConfigRow_AutoValue(reportTable, header, this.SimulationEnabledProperty);
        }

        protected override string ToXMLTags_measure()
        {
            // Adds the caliber index after the base attributes, and FromXMLTag_measure reads it
            // back.
            return string.Format("{0} caliber=\"{1}\"", (object)base.ToXMLTags_measure(), (object)this.CurrentCaliberProperty.Value);
        }

        protected override void FromXMLTag_measure(XmlReader input)
        {
            // The caliber is imported before the base class reads its attributes.
            base.ImportAttribute(input, "caliber", this.CurrentCaliberProperty);
            base.FromXMLTag_measure(input);
        }

        protected override string INPUT_HIGHER_CALIBER
        {
            get
            {
                // The higher caliber label refers to the shunt's secondary side, while
                // INPUT_HIGHER_DISPLAY refers to its primary side.
                return TRANSLATIONS.Trad.GetString("ELEC_SHUNT_SECONDARY_VALUE");
            }
        }

        protected override string INPUT_HIGHER_CALIBER_DESC
        {
            get
            {
                return TRANSLATIONS.Trad.GetString("ELEC_SHUNT_SECONDARY_VALUE_DESCRIPTION");
            }
        }

        protected override string INPUT_HIGHER_DISPLAY
        {
            get
            {
                return TRANSLATIONS.Trad.GetString("ELEC_SHUNT_PRIMARY_VALUE");
            }
        }

        protected override string INPUT_HIGHER_DISPLAY_DESC
        {
            get
            {
                return TRANSLATIONS.Trad.GetString("ELEC_SHUNT_PRIMARY_VALUE_DESCRIPTION");
            }
        }
    }
}
