/*
 * Holds one computed function of a device: a mode index that selects one of seven formulas over
 * inputs A, B and C, plus a display precision string, each kept as an interactive property owned
 * by the parent device. When the mode property reports an update, UpdateSupervision is raised with
 * this function's index so the screen can refresh. The settings are written as two XML elements
 * and read back from an XmlReader. They can also be printed as rows of a report's "config" table,
 * where the mode decides which input rows appear. Dispose must be called to detach the mode
 * handler that the constructor attaches.
 */
using System;

using DrareNo.SETLINE2;
using System.Xml;


using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Globalization; // cultures information


namespace DrareNo.SETLINE2.Devices
{
    public class ZENRETIX_Function : PropertyStub
    {
        # region attributs

        /// <summary>
        /// Indices into FunctionModeArray: 0 is "FUNCTION_NOT_USED", 5 is "A+B+C" and 6 is
        /// "A+B+C+D".
        /// </summary>
        private const int FCT_NOT_USED = 0;
        private const int ADD3 = 5;
        private const int ADD4 = 6;

        /// <summary>
        /// Built once from the UI culture of the constructing thread, so all labels, descriptions
        /// and the display name stay in that language.
        /// </summary>
        protected TRANSLATIONS.Trad m_traduction;

        public  int functionOrderToDisplay = 0; // order in which function are diplayed on the interface

        /// <summary>
        /// Sent unchanged in UpdateSupervision arguments but shown plus one in DisplayName, so id 0
        /// appears as function 1.
        /// </summary>
        private int functionIndex; // function Index -> corresponds to i+1 in STL2 interface

        /// <summary>
        /// Its value is an index into FunctionModeArray; PrintConfig casts it to int and indexes
        /// the array directly, so it must stay within 0..6.
        /// </summary>
        public InteractiveDecimal  functionMode;

        /// <summary>
        /// Formula labels by mode index; PrintConfig translates only entry 0 and prints the others
        /// verbatim.
        /// </summary>
        public readonly string[] FunctionModeArray = { "FUNCTION_NOT_USED",
                                                           "A+B",
                                                           "A-B",
                                                           "A/B",
                                                           "(A-B)/A",
                                                           "A+B+C",
                                                           "A+B+C+D"
                                                         };

        /// <summary>
        /// Holds a 0-based input number; the report adds one when printing it.
        /// </summary>
        public InteractiveDecimal inputA;

        public InteractiveDecimal inputB;

        public InteractiveDecimal inputC;

        /// <summary>
        /// Kept as text, default "F2", and saved verbatim as the point_position attribute.
        /// </summary>
        public InteractiveString FormattedValueDecimalsProperty;

        /// <summary>
        /// Raised only on functionMode updates; changes to the inputs or precision do not raise it.
        /// </summary>
        public event System.EventHandler<IntEventArgs> UpdateSupervision;


        # endregion
        
        #region Constructors
        /// <summary>
        /// Every property is created with the parent device as owner, and the base name is
        /// "Function {id}" with the raw id, unlike the translated DisplayName.
        /// </summary>
        public ZENRETIX_Function(ZENRETIX_ModbusBasedDevice parent, int id)
            :base(String.Format("Function {0}", id))
        {
            m_traduction = new TRANSLATIONS.Trad( Thread.CurrentThread.CurrentUICulture );
            functionIndex = id;

            functionMode = new InteractiveDecimal(parent, m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTION_MODE), false, 0);
            functionMode.Description = m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTION_MODE_DESCR);

            // new decimal(10,0,0,true,1) is -1.0: the magnitude 10 is scaled by one decimal place
            // and negated, which marks the input as not yet chosen.
            inputA = new InteractiveDecimal(parent, m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTA), false, new decimal(10,0,0,true,1));
            inputA.Description = m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTA_DESCR);

            inputB = new InteractiveDecimal(parent, m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTB), false, new decimal(10, 0, 0, true, 1));
            inputB.Description = m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTB_DESCR);

            inputC = new InteractiveDecimal(parent, m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTC), false, new decimal(10, 0, 0, true, 1));
            inputC.Description = m_traduction.functionResources(TRANSLATIONS.Trad.function.INPUTC_DESCR);

            FormattedValueDecimalsProperty = new InteractiveString(parent,
                    m_traduction.functionResources(TRANSLATIONS.Trad.function.PRECISION), false, "F2");
            FormattedValueDecimalsProperty.Description = m_traduction.functionResources(TRANSLATIONS.Trad.function.PRECISION_DESCR);

            // Paired with UnRegisterEvent in Dispose; without that call the mode property keeps a
            // reference to this object through its event.
            this.RegisterEvent();
        }
        public override void Dispose()
        {
            // A freshly built EventHandler still removes the original subscription because
            // delegate equality compares target and method; unsubscribing first keeps the handler
            // from firing while the base is being disposed.
            this.UnRegisterEvent();
            base.Dispose();
        }
         #endregion

         #region Methods : Public

        /// <summary>
        /// Inputs are set to 0.0 rather than the -1.0 constructor default, so after Reset the
        /// report shows input 1 for each; the precision string is left unchanged.
        /// </summary>
        public void Reset()
        {
            functionMode.Reset();
            inputA.Update(new decimal(0, 0, 0, false, 1));
            inputB.Update(new decimal(0, 0, 0, false, 1));
            inputC.Update(new decimal(0, 0, 0, false, 1));
        }
        
        #endregion methods
        #region events
        private void RegisterEvent()
        {
            functionMode.PropertyUpdated += new EventHandler(TriggUpdateSupervision);
        }
        private void UnRegisterEvent()
        {
            functionMode.PropertyUpdated -= new EventHandler(TriggUpdateSupervision);
        }
        #endregion events

        #region internal behavior
        /// <summary>
        /// This method will inform the UI thread that some function configuration have changed. 
        /// It has to be used to update the screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TriggUpdateSupervision(object sender, EventArgs e)
        {
            // With no subscriber, no event arguments are built.
            if (this.UpdateSupervision != null)
            {
                IntEventArgs fctEventArgs = new IntEventArgs(Convert.ToInt16(functionIndex));
                this.UpdateSupervision(this, fctEventArgs);
            }
        }


        #endregion internal behavior

        #region properties
        /// <summary>
        /// The translated pattern has its {0} replaced by functionIndex + 1; for example, index 2
        /// gives function 3.
        /// </summary>
        public override string DisplayName
        {
            get 
            {
                string replaceable_display_name = m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTION_ID);
                return String.Format(replaceable_display_name, functionIndex + 1);
            }
        }
        #endregion properties

        #region XMLs
        // permet d'écrire la configuration dans un XML ou autre
        public void XMLTags(StreamWriter output)
        {
            // Produces lines such as <configuration function_mode="1" A="0" B="1" C="-1" />
            // followed by <precision point_position="F2" />; F0 rounds the decimals to whole
            // numbers.
            output.WriteLine(String.Format("<configuration {0} />", this.ToXMLTags_function_configuration()));
            output.WriteLine(String.Format("<precision {0} />", this.ToXMLTags_point_position()));
        }

        private string ToXMLTags_function_configuration()
        {
            return String.Format("function_mode=\"{0}\" A=\"{1}\" B=\"{2}\" C=\"{3}\"",
                new object[] {functionMode.Value.ToString("F0"), inputA.Value.ToString("F0"), inputB.Value.ToString("F0"), inputC.Value.ToString("F0")});
        }
        private string ToXMLTags_function_mode()
        {
            return String.Format("=\"{0}\"", functionMode.Value.ToString("F0"));
        }
        private string ToXMLTags_point_position()
        {
            return String.Format("point_position=\"{0}\"", FormattedValueDecimalsProperty.Value);
        }


        /// <summary>
        /// Reads until the reader is exhausted and hands every element to XMLTag, so it consumes
        /// all remaining content of the reader.
        /// </summary>
        internal virtual void XMLParse(System.Xml.XmlReader input)
        {
            while (input.Read())
            {
                if (input.NodeType == System.Xml.XmlNodeType.Element)
                {
                    this.XMLTag(input);
                }
            }
        }
        /// <summary>
        /// Element names other than configuration and precision are ignored.
        /// </summary>
        protected internal void XMLTag(XmlReader input)
        {
            switch (input.Name)
            {
                case "configuration":
                    this.FromXMLTag_configuration(input);
                    break;
                case "precision":
                    this.FromXMLTag_precision(input);
                    break;
            }
        }
        /// <summary>
        /// The attribute names match those written by ToXMLTags_function_configuration, so a saved
        /// file reloads into the same properties.
        /// </summary>
        private void FromXMLTag_configuration(XmlReader input)
        {
            ImportAttribute(input, "function_mode", functionMode);
            ImportAttribute(input, "A",             inputA);
            ImportAttribute(input, "B",             inputB);
            ImportAttribute(input, "C",             inputC);
        }
        private void FromXMLTag_precision(XmlReader input)
        {
            ImportAttribute(input, "point_position",  FormattedValueDecimalsProperty);
        }
        #endregion XMLs

        # region Report General Tab

        /// <summary>
        /// Every row uses DisplayName as its category. For example, mode 5 with A=0, B=1 and C=2
        /// yields the rows "A+B+C", "1", "2" and "3", while mode 6 yields only its mode row.
        /// </summary>
        protected internal void PrintConfig(AbstractReport report)
        {
            ReportTable table = report.GetTable("config");
            string func = DisplayName;

            // The cast truncates toward zero, so a fractional value selects the lower mode.
            int    mode_index = (int)functionMode.Value;
            string mode_value = FunctionModeArray[mode_index];

            if (mode_index == FCT_NOT_USED)
            {
                string mode_string = m_traduction.functionResources(mode_value);
                AddConfigRow_ForcedValue(table, func, functionMode, mode_string);
            }
            else
            {
                AddConfigRow_ForcedValue(table, func, functionMode, mode_value);

            }
            // Modes 1 to 5 list inputs A and B; modes 0 and 6 list no inputs.
            if((mode_index != FCT_NOT_USED) && (mode_index != ADD4))
            {
                // Inputs are shown 1-based; input 0 prints as "1". The int cast truncates, so the
                // constructor default -1 prints as "0".
                AddConfigRow_ForcedValue(table, func, inputA, Convert.ToString((int)inputA.Value+1));                
                AddConfigRow_ForcedValue(table, func, inputB, Convert.ToString((int)inputB.Value+1));
            }
            // Only mode 5 adds input C; mode 6 lists no input rows even though its formula uses
            // several inputs.
            if (mode_index == ADD3)
            {
                AddConfigRow_ForcedValue(table, func, inputC, Convert.ToString((int)inputC.Value + 1));
            }
 
        }
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, unlike the truncating
        /// cast in PrintConfig: a value of 1.5 prints "3" here but "2" there, and -1 prints "0" in
        /// both.
        /// </summary>
        protected internal void AddConfigRow_AutoValueInputNumber(ReportTable table,
                                       string category,
                                       InteractiveDecimal id)
        { // converts from 0-based numbering to 1-based numbering -> not convenient for milestone
            // see AddConfigRow_AutoValue
            int x = Convert.ToInt32(id.Value) + 1;
            string v = x.ToString(); // convert to string
            AddConfigRow_ForcedValue(table, category, id.DisplayName, v, id.Description);
        }

        protected internal void AddConfigRow_ForcedValue(ReportTable table,
                                    string category,
                                    string displayName,
                                    string currentValue,
                                    string description
                  )
        {
            // Each call fills a newly created row with the four columns cat, name, current and
            // details.
            ReportGroup row = table.CreateRow();
            row.SetValue("cat", category);
            row.SetValue("name", displayName);
            row.SetValue("current", currentValue);
            row.SetValue("details", description);
        }

        /// <summary>
        /// Takes the label and description from the property itself, so only the displayed value is
        /// supplied by the caller.
        /// </summary>
        protected void AddConfigRow_ForcedValue(ReportTable table,
                                    string category,
                                    InteractiveProperty ip,
                                    string currentValue)
        {
            AddConfigRow_ForcedValue(table, category, ip.DisplayName, currentValue, ip.Description);
        }

        # endregion
    }

}
