/*
 * Models an analog output of a Modbus-based device as a set of editable properties: output value
 * range, caliber and its bounds, input bounds, output limitation and a fallback for rupture. The
 * constructor builds them with localized labels and with defaults worked out from the subclass's
 * caliber list. The selected caliber index is kept in OutputCaliberProperty, and changing it
 * recomputes the bounds of the caliber, limit and fallback properties. The output follows the
 * input chosen through InputAssignmentProperty, and listens to that input's caliber, limit and
 * offset events so that the allowed range of the lower and higher input bounds tracks the input's
 * effective limits. The same properties are written to and read from XML attributes, printed in a
 * configuration report, and reset together.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Subclasses supply AvailableCalibers and may override the Default* and *Scales members. Those
    /// overrides are called from this constructor, before the subclass constructor body runs, so
    /// they must not depend on fields that the subclass sets there.
    /// </summary>
    public abstract class ZENRETIX_AnalogOutput : ZENRETIX_Output
    {
		#region prise en conjtoure d'une dependance possible vis `a vis d'un cot_e matos
		
        /// <summary>
        /// Holds the input whose events this output is currently subscribed to, so that the
        /// handlers can be detached again when the assignment changes. It stays null until an input
        /// is assigned.
        /// </summary>
        private ZENRETIX_Input assignedAnalogInput;
        #endregion prise en conjtoure d'une dependance possible vis `a vis d'un cot_e matos

        #region Properties reliees aux elements de l'interface mathematique
      
        /// <summary>
        /// Each readonly property below is created once in the constructor. XML import and export,
        /// the report and Reset all reach the output's settings only through these properties.
        /// </summary>
        public readonly ScalableOutputValue OutputValueProperty;
        public readonly ScalableOutputValue OutputValueMinimumProperty;
        public readonly ScalableOutputValue OutputValueMaximumProperty;

        /// <summary>
        /// Holds the index of the selected caliber in AvailableCalibers as a decimal. Readers cast
        /// it to int, so a value of 1 selects AvailableCalibers[1].
        /// </summary>
        public readonly InteractiveDecimal OutputCaliberProperty;

        public readonly ScalableOutputValue OutputLowerCaliberProperty;
        public readonly ScalableOutputValue OutputHigherCaliberProperty;

        public readonly ScalableOutputValue LowerInputProperty;
        public readonly ScalableOutputValue HigherInputProperty;

        /// <summary>
        /// Turns the output limits on or off. The report shows LowerOutputLimitProperty and
        /// HigherOutputLimitProperty only while this is true.
        /// </summary>
        public readonly InteractiveBoolean OutputLimitationProperty;

        public readonly ScalableOutputValue LowerOutputLimitProperty;
        public readonly ScalableOutputValue HigherOutputLimitProperty;

        /// <summary>
        /// When this is false, FallbackValueProperty is the value that matters on rupture, which is
        /// why the report lists the fallback only in that case.
        /// </summary>
        public readonly InteractiveBoolean MemorizeLastValueProperty;
        public readonly ScalableOutputValue FallbackValueProperty;

        #endregion Properties reliees aux elements de l'interface mathematique

        #region Gestion de la traduction
        /// <summary>
        /// Classe contenant les traductions
        /// </summary>
        protected TRANSLATIONS.Trad m_traduction;
        #endregion Gestion de la traduction

        /// <summary>
        /// Liste des calibres disponibles pour la sortie
        /// </summary>
        public abstract ZENRETIX_Caliber[] AvailableCalibers
        {
            // Every Default* getter and the Caliber property index this array, so it must contain
            // the index returned by DefaultOutputCaliber and every index that
            // OutputCaliberProperty can hold.
            get;
        }

        #region Constructor
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="id"></param>
        public ZENRETIX_AnalogOutput(ZENRETIX_ModbusBasedDevice parent, int id)
            : base(parent, id)
        {
            // Instance de la classe contenant les traductions. Il est primordial de la placer ici, au début du constructeur de la classe dans laquelle elle est
            // déclarée car elle est utilisée plus bas pour faire les déclarations suivantes.
            this.m_traduction = new TRANSLATIONS.Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);
            #region interface mathematique

            #region OutputValue*
            // The three output value properties use fixed literal bounds rather than caliber-based
            // ones, and no caliber handler changes them afterwards.
            OutputValueProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_VALUE),
                true,

                0, 0, 110);

            OutputValueMinimumProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_MIN_VALUE),
                true,

                0, 0, 110);

            OutputValueMaximumProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_MAX_VALUE),
                true,

                0, 0, 110);
            #endregion OutputValue*

            #region calibres
            // Unlike the ScalableOutputValue properties, which receive this output, the caliber
            // property is attached to parentDevice.
            OutputCaliberProperty = new InteractiveDecimal(parentDevice,
                m_traduction.calibers(TRANSLATIONS.Trad.caliber.OUTPUT_CALIBER),
                false, DefaultOutputCaliber);

            OutputCaliberProperty.Description = m_traduction.calibers(TRANSLATIONS.Trad.caliber.OUTPUT_CALIBER_DESC);
            // The handler writes to properties that are only created further down, so the caliber
            // property must not fire an update before the constructor has finished.
            OutputCaliberProperty.PropertyUpdated += OutputCaliberProperty_PropertyUpdated;

            // The caliber bound properties start from the default caliber's suggested range,
            // multiplied by OutputCaliberScales when that array is not null. For example, a
            // suggested minimum of 4 with a scale of 1000 at the default index gives 4000.
            OutputLowerCaliberProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.CALIBER_LOWER),
                false,

                DefaultLowerCaliber, DefaultLowerCaliber, DefaultHigherCaliber);

            // The scale array is attached so the property can convert between scaled and raw
            // values. A null array, which is the base default, means no per-caliber factor is
            // applied.
            OutputLowerCaliberProperty.OutputScales = OutputCaliberScales;
            OutputLowerCaliberProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.CALIBER_LOWER_DESC);

            OutputHigherCaliberProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.CALIBER_HIGHER),
                false,

                DefaultHigherCaliber, DefaultLowerCaliber, DefaultHigherCaliber);

            OutputHigherCaliberProperty.OutputScales = OutputCaliberScales;
            OutputHigherCaliberProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.CALIBER_HIGHER_DESC);
            #endregion calibres

            #region entrees
            // DefaultLowerInput and DefaultHigherInput read AnalogInput directly, so an input must
            // already be assigned when this constructor runs.
            LowerInputProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.BOUND_LOWER),
                false,

                DefaultLowerInput, DefaultLowerInput, DefaultHigherInput);

            LowerInputProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.BOUND_LOWER_DESC);

            HigherInputProperty = new ScalableOutputValue(this,
                m_traduction.outputs(TRANSLATIONS.Trad.output.BOUND_HIGHER),
                false,

                DefaultHigherInput, DefaultLowerInput, DefaultHigherInput);

            HigherInputProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.BOUND_HIGHER_DESC);
            #endregion entrees

            #region limitations
			// The limitation starts disabled. Its two limits default to the default caliber's
			// absolute range, scaled by OutputLimitScales when that array is set.
			OutputLimitationProperty = new InteractiveBoolean(parentDevice,
			    m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION),
			    false, false);

			OutputLimitationProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION_DESC);

			LowerOutputLimitProperty = new ScalableOutputValue(this,
			  m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION_LOWER),
			  false,

			  DefaultLowerLimit, DefaultLowerLimit, DefaultHigherLimit);

			LowerOutputLimitProperty.OutputScales = OutputLimitScales;
			LowerOutputLimitProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION_LOWER_DESC);

			HigherOutputLimitProperty = new ScalableOutputValue(this,
			  m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION_HIGHER),
			  false,

			  DefaultHigherLimit, DefaultLowerLimit, DefaultHigherLimit);

			HigherOutputLimitProperty.OutputScales = OutputLimitScales;
			HigherOutputLimitProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.LIMITATION_HIGHER_DESC);
			#endregion limitations

            #region rupture
			// By default the last value is not kept, so the fallback value applies. Its range is
			// the default caliber's absolute range, scaled by FallbackValueScales when that array
			// is set.
			MemorizeLastValueProperty = new InteractiveBoolean(parentDevice,
				m_traduction.outputs(TRANSLATIONS.Trad.output.RETAINVALUEONRUPTURE),
				false, false);

			MemorizeLastValueProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.RETAINVALUEONRUPTURE_DESC);
			FallbackValueProperty = new ScalableOutputValue(this,
				m_traduction.outputs(TRANSLATIONS.Trad.output.FALLBACKVALUE),
				false,

				DefaultFallbackValue, DefaultFallbackMinimum, DefaultFallbackMaximum);

			FallbackValueProperty.OutputScales = FallbackValueScales;
			FallbackValueProperty.Description = m_traduction.outputs(TRANSLATIONS.Trad.output.FALLBACKVALUE_DESC);
            #endregion rupture

            #region interface physique
            // The handler is raised once right away, so that assignedAnalogInput gets set and the
            // input bound ranges are fitted to the current input. This has to come after
            // LowerInputProperty and HigherInputProperty exist, because the handler writes their
            // Minimum and Maximum.
            InputAssignmentProperty.PropertyUpdated += new EventHandler(AnalogInputAssignmentProperty_PropertyUpdated);
            InputAssignmentProperty.OnPropertyUpdated();
            #endregion
            #endregion interface mathematique
        }
        #endregion Constructor

        #region nom
        /// <summary>
        /// Nom de la sortie
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // When the parent has several analog outputs, the ID is inserted into the
                // localized format so each name is unique. For example, ID 2 fills the {0}
                // placeholder with 2. With a single output, the plain localized name is returned.
                if (Parent.AnalogOutputsCount > 1)
                {
                    var format = m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT_ID);
                    return string.Format(format, ID);
                }
                else
                    return m_traduction.outputs(TRANSLATIONS.Trad.output.OUTPUT);
            }
        } //DisplayName
        #endregion nom

        #region configurabilite
        /// <summary>
        /// Configurable ou pas ?
        /// </summary>
        public virtual bool IsConfigurable
        {
            get { return true; }
        }//IsConfigurable
        #endregion configurabilite

        #region les digits
        /// <summary>
        /// Récupère le nombre de chiffres apres la virgule
        /// </summary>
        public virtual int DefaultDecimalPlaces
        {
            get
            {
                return 3;
            }
        }// DefaultDecimalPlaces
        #endregion les digits

        #region XML
        /// <summary>
        /// Traitement spécial pour production d'une trame XML
        /// </summary>
        /// <returns>Valeur de retour : la trame</returns>
        protected override string ToXMLTags_output()
        {
            // Extends the parent's output attributes. The caliber is written as its stored index,
            // and the three numeric values are written as RawValue in the invariant culture so the
            // decimal separator does not follow the UI culture. The attribute names must match
            // those read back in FromXMLTag_output.
            return string.Format("{0} caliber=\"{1}\" low=\"{2}\" high=\"{3}\" fallback=\"{4}\" ",
                base.ToXMLTags_output(), //la m_thode de la classe m_re.
                OutputCaliberProperty.Value,
                OutputLowerCaliberProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                OutputHigherCaliberProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                FallbackValueProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture)
            );
        }
        /// <summary>
        /// Traitement spécial pour production d'une trame XML
        /// </summary>
        /// <returns>Valeur de retour : la trame</returns>
        protected override string ToXMLTags_input()
        {
			// Here "low" and "high" are the input bounds, not the caliber bounds written under the
			// same names in the output element. The rupture flag is formatted from a bool, so it
			// is written as True or False.
			return string.Format("{0} low=\"{1}\" high=\"{2}\" rupture=\"{3}\" ",
			    base.ToXMLTags_input(), //la m_thode de la classe m_re.
			    LowerInputProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
			    HigherInputProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
				MemorizeLastValueProperty.Value
			);
        }
        /// <summary>
        /// Traitement spécial pour production d'une trame XML
        /// </summary>
        /// <returns>Valeur de retour : la trame</returns>
        protected virtual string ToXMLTags_limitation()
        {
            // Produces the attributes of a separate limitation element. They are read back by
            // FromXMLTag_limitation, which XMLTag calls when an element of that name is found.
            return string.Format("enabled=\"{0}\" low=\"{1}\" high=\"{2}\" ",
                OutputLimitationProperty.Value,
				LowerOutputLimitProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
				HigherOutputLimitProperty.RawValue.ToString(System.Globalization.CultureInfo.InvariantCulture)
			);
        }
        /// <summary>
        /// Ta fonction d'affichage de trames XML d_di_e
        /// </summary>
        /// <param name="output"></param>
        internal protected override void XMLTags(StreamWriter output)
        {
            base.XMLTags(output);
            // The limitation element is written after everything the base class writes, as one
            // self-closing line.
            output.WriteLine(string.Format("<limitation {0} />", ToXMLTags_limitation()));
        }
        /// <summary>
        /// Traitement de balise XML
        /// </summary>
        /// <param name="input"></param>
        protected override void FromXMLTag_output(XmlReader input)
        {
            base.FromXMLTag_output(input);
            // Reads the same four attribute names that ToXMLTags_output writes. Renaming an
            // attribute on one side without the other would lose that setting on reload.
            ImportAttribute(input, "caliber", OutputCaliberProperty);
            ImportAttribute(input, "low", OutputLowerCaliberProperty);
            ImportAttribute(input, "high", OutputHigherCaliberProperty);
            ImportAttribute(input, "fallback", FallbackValueProperty);
        }
        /// <summary>
        /// Traitement de balise XML
        /// </summary>
        /// <param name="input"></param>
        protected override void FromXMLTag_input(XmlReader input)
        {
			base.FromXMLTag_input(input);
			// These "low" and "high" attributes come from the input element, so they set the input
			// bounds and not the caliber bounds of the output element.
			ImportAttribute(input, "low", LowerInputProperty);
			ImportAttribute(input, "high", HigherInputProperty);
            ImportAttribute(input, "rupture", MemorizeLastValueProperty);
        }
        /// <summary>
        /// Traitement de balise XML
        /// </summary>
        /// <param name="input"></param>
        protected virtual void FromXMLTag_limitation(XmlReader input)
        {
            // Reads the attributes of the limitation element that XMLTags writes. The caller
            // chooses this method by element name, so there is no check of the name here.
            ImportAttribute(input, "enabled", OutputLimitationProperty);
            ImportAttribute(input, "low", LowerOutputLimitProperty);
            ImportAttribute(input, "high", HigherOutputLimitProperty);
        }
        /// <summary>
        /// Traite les balises XML
        /// </summary>
        /// <param name="input">Flux d'entrée en lecture</param>
        internal protected override void XMLTag(XmlReader input)
        {
            // Only the limitation element is handled at this level. Any other name falls through
            // to the base class.
            switch (input.Name)
            {
                case "limitation":
                    FromXMLTag_limitation(input);
                    break;
                default:
                    break;
            }

            // The base class is called for every element, including limitation, so the output and
            // input elements it dispatches still reach the overrides above.
            base.XMLTag(input);
        }
        #endregion XML

        #region Mémorisation de valeur en cas de rupture
        /// <summary>
        /// Mémorisation de la dernière valeur connue en cas de rupture
        /// </summary>
        public virtual bool MemorizeLastValue
        {
            get { return MemorizeLastValueProperty.Value; }
            set { WriteOrUpdate(MemorizeLastValueProperty, value); }
        }
        /// <summary>
        /// Liste des coefficients d'entrées-sorties du paramètre
        /// </summary>
        protected virtual decimal[] FallbackValueScales
        {
            get { return null; }
        }
        /// <summary>
        /// Valeur de sécurité par défaut
        /// </summary>
        protected virtual decimal DefaultFallbackValue
        {
            get { return 0; }
        }
        /// <summary>
        /// Valeur minimum de sécurité par défaut
        /// </summary>
        protected virtual decimal DefaultFallbackMinimum
        {
            get
            {
                // DefaultOutputCaliber is a decimal cast to int, so a fractional value would be
                // truncated. The same index selects both the caliber and its scale factor, so
                // FallbackValueScales, when set, needs an entry at that index.
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal minimum = caliber.AbsoluteMinimum;
                if (FallbackValueScales != null)
                    minimum *= FallbackValueScales[(int)DefaultOutputCaliber];
                return minimum;
            }
        }
        /// <summary>
        /// Valeur maximum de sécurité par défaut
        /// </summary>
        protected virtual decimal DefaultFallbackMaximum
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal maximum = caliber.AbsoluteMaximum;
                if (FallbackValueScales != null)
                    maximum *= FallbackValueScales[(int)DefaultOutputCaliber];
                return maximum;
            }
        }
        /// <summary>
        /// Valeur de sécurité actuellement utilisée pour configurer l'appareil
        /// </summary>
        public decimal FallbackValue
        {
            get { return FallbackValueProperty.Value; }
            set { WriteOrUpdate(FallbackValueProperty, value); }
        }
        #endregion Mémorisation de valeur en cas de rupture

        #region paramètres des limitations

        /// <summary>
        /// Activation de la limitation de sortie
        /// </summary>
        public bool OutputLimitation
        {
            get { return OutputLimitationProperty.Value; }
            set { WriteOrUpdate(OutputLimitationProperty, value); }
        }
        /// <summary>
        /// Valeur de sécurité basse actuellement utilisée pour configurer l'appareil
        /// </summary>
        public decimal LowerLimit
        {
            get { return LowerOutputLimitProperty.Value; }
            set { WriteOrUpdate(LowerOutputLimitProperty, value); }
        }
        /// <summary>
        /// Valeur de sécurité haute actuellement utilisée pour configurer l'appareil
        /// </summary>
        public decimal HigherLimit
        {
            get { return HigherOutputLimitProperty.Value; }
            set { WriteOrUpdate(HigherOutputLimitProperty, value); }
        }
        /// <summary>
        /// Gives the starting value and lower bound of LowerOutputLimitProperty: the default
        /// caliber's absolute minimum, multiplied by OutputLimitScales at the same index when that
        /// array is set.
        /// </summary>
        public virtual decimal DefaultLowerLimit
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal minimum = caliber.AbsoluteMinimum;
                if (OutputLimitScales != null)
                    minimum *= OutputLimitScales[(int)DefaultOutputCaliber];
                return minimum;
            }
        }
        public virtual decimal DefaultHigherLimit
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal maximum = caliber.AbsoluteMaximum;
                if (OutputLimitScales != null)
                    maximum *= OutputLimitScales[(int)DefaultOutputCaliber];
                return maximum;
            }
        }
        /// <summary>
        /// Liste des coefficients d'entrées-sorties du paramètre
        /// </summary>
        protected virtual decimal[] OutputLimitScales
        {
            get { return null; }
        }
        #endregion paramètres des limitations

        #region Spécificités
        /// <summary>
        /// Gestion du changement d'entrée
        /// </summary>
        void AnalogInputAssignmentProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // The handlers are detached from the previous input first. Without this, limit or
            // caliber changes on an input that is no longer assigned would still reshape this
            // output's input bounds.
            if (assignedAnalogInput != null)
                UnregisterEvents(assignedAnalogInput);
            // Takes the input now referenced by the assignment. When it is null, the output stays
            // unsubscribed and the input bounds keep their last range.
            assignedAnalogInput = AnalogInput;
            if (assignedAnalogInput != null)
            {
                // Subscribes first and then recomputes right away, so the bounds match the new
                // input even if that input raises no event afterwards.
                RegisterEvents(assignedAnalogInput);
                CaliberChanged();
            }
        }
        /// <summary>
        /// Must remove exactly the handlers that RegisterEvents adds. An override of either method
        /// has to change both in the same way.
        /// </summary>
        protected virtual void UnregisterEvents(ZENRETIX_Input ai)
        {
            ai.CaliberChanged -= AnalogInput_CaliberChanged;
            ai.FormattedValueLowerLimitProperty.PropertyUpdated -= AnalogInput_FormattedValueLowerLimitProperty_PropertyUpdated;
            ai.FormattedValueHigherLimitProperty.PropertyUpdated -= AnalogInput_FormattedValueHigherLimitProperty_PropertyUpdated;
			ai.FormattedValueOffsetProperty.PropertyUpdated -= FormattedValueOffsetProperty_PropertyUpdated;
        }
        protected virtual void RegisterEvents(ZENRETIX_Input ai)
        {
            ai.CaliberChanged += AnalogInput_CaliberChanged;
            ai.FormattedValueLowerLimitProperty.PropertyUpdated += AnalogInput_FormattedValueLowerLimitProperty_PropertyUpdated;
            ai.FormattedValueHigherLimitProperty.PropertyUpdated += AnalogInput_FormattedValueHigherLimitProperty_PropertyUpdated;
            ai.FormattedValueOffsetProperty.PropertyUpdated += FormattedValueOffsetProperty_PropertyUpdated;
        }
        /// <summary>
        /// A change of the offset moves both effective limits of the input, so the ranges of both
        /// bound properties are recomputed.
        /// </summary>
        void FormattedValueOffsetProperty_PropertyUpdated(object sender, EventArgs e)
        {
            AnalogInput_FormattedValueHigherLimitProperty_PropertyUpdated(sender, e);
            AnalogInput_FormattedValueLowerLimitProperty_PropertyUpdated(sender, e);
        }
        void AnalogInput_CaliberChanged(object sender, ZENRETIX_Input.CaliberEventArgs args)
        {
            CaliberChanged();
        }
        /// <summary>
        /// Relies on assignedAnalogInput being non-null, because FixFormattedValueLimits reads its
        /// effective limits. In the code here it is only reached after an input has been assigned
        /// or from that input's own events.
        /// </summary>
        protected virtual void CaliberChanged()
        {
            FixFormattedValueLimits();
        }
        protected virtual void FixFormattedValueLimits()
        {
            AnalogInput_FormattedValueHigherLimitProperty_PropertyUpdated(this, EventArgs.Empty);
            AnalogInput_FormattedValueLowerLimitProperty_PropertyUpdated(this, EventArgs.Empty);
        }
        void AnalogInput_FormattedValueHigherLimitProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // Either of the input's limits can move the whole effective range, so each handler
            // resets both Minimum and Maximum of its property to the input's effective lowest and
            // highest limits.
            HigherInputProperty.Minimum = assignedAnalogInput.EffectiveLowestLimit;
            HigherInputProperty.Maximum = assignedAnalogInput.EffectiveHighestLimit;
        }
        void AnalogInput_FormattedValueLowerLimitProperty_PropertyUpdated(object sender, EventArgs e)
        {
            LowerInputProperty.Minimum = assignedAnalogInput.EffectiveLowestLimit;
            LowerInputProperty.Maximum = assignedAnalogInput.EffectiveHighestLimit;
        }
        protected virtual decimal DefaultLowerInput
        {
            // Read from AnalogInput rather than from assignedAnalogInput, because the constructor
            // calls these before the assignment handler has first run.
            get { return AnalogInput.DefaultLowerLimit; }
        }
        protected virtual decimal DefaultHigherInput
        {
            get { return AnalogInput.DefaultHigherLimit; }
        }
        #endregion Spécificités

        #region calibres
        /// <summary>
        /// Which caliber (the index) ?
        /// </summary>
        public override int CaliberIndex
        {
            get
            {
                // The decimal stored in the caliber property is truncated to int.
                return (int)OutputCaliberProperty.Value;
            }
        }
        protected int IndexOf(ZENRETIX_Caliber caliber, ZENRETIX_Caliber[] list)
        {
            // Uses == and returns the first match, so if the list holds duplicates the earlier
            // index wins. When nothing matches, IndexOutOfRangeException is thrown.
            for (int i = 0; i < list.Length; i++)
                if (list[i] == caliber)
                    return i;
            throw new IndexOutOfRangeException();
        }
        /// <summary>
        /// Which caliber ?
        /// </summary>
        public virtual ZENRETIX_Caliber Caliber
        {
            get
            {
                int caliberIndex = (int)OutputCaliberProperty.Value;
                // An index that lies outside AvailableCalibers makes the array access throw.
                return AvailableCalibers[caliberIndex];
            }
            set
            {
                // A caliber that is not in AvailableCalibers throws in IndexOf before anything is
                // written.
                int index = IndexOf(value, AvailableCalibers);
                WriteOrUpdate(OutputCaliberProperty, index);
            }
        }
        /// <summary>
        /// Which caliber (the symbol of its unit) ?
        /// </summary>
        public virtual string CaliberUnit
        {
            get { return Caliber.Unit; }
        }
        /// <summary>
        /// Which caliber, index, to default to ?
        /// </summary>
        protected virtual decimal DefaultOutputCaliber
        {
            // Index 0, so by default the first entry of AvailableCalibers supplies every default
            // range.
            get { return 0; }
        }
        /// <summary>
        /// Liste des coefficients d'entrées-sorties du paramètre
        /// </summary>
        protected virtual decimal[] OutputCaliberScales
        {
            get { return null; }
        }
        protected virtual decimal DefaultLowerCaliber
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal minimum = caliber.SuggestedMinimum;
                if (OutputCaliberScales != null)
                    minimum *= OutputCaliberScales[(int)DefaultOutputCaliber];
                return minimum;
            }
        }
        protected virtual decimal DefaultHigherCaliber
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal maximum = caliber.SuggestedMaximum;
                if (OutputCaliberScales != null)
                    maximum *= OutputCaliberScales[(int)DefaultOutputCaliber];
                return maximum;
            }
        }
        protected virtual decimal DefaultLowestCaliber
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal minimum = caliber.AbsoluteMinimum;
                if (OutputCaliberScales != null)
                    minimum *= OutputCaliberScales[(int)DefaultOutputCaliber];
                return minimum;
            }
        }
        protected virtual decimal DefaultHighestCaliber
        {
            get
            {
                ZENRETIX_Caliber caliber = AvailableCalibers[(int)DefaultOutputCaliber];
                decimal maximum = caliber.AbsoluteMaximum;
                if (OutputCaliberScales != null)
                    maximum *= OutputCaliberScales[(int)DefaultOutputCaliber];
                return maximum;
            }
        }
        void OutputCaliberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // The caliber bounds are limited to the newly selected caliber's suggested range,
            // while the fallback and both output limits are limited to its absolute range. No
            // scale array is applied here.
            OutputLowerCaliberProperty.Minimum = Caliber.SuggestedMinimum;
            OutputLowerCaliberProperty.Maximum = Caliber.SuggestedMaximum;
            OutputHigherCaliberProperty.Minimum = Caliber.SuggestedMinimum;
            OutputHigherCaliberProperty.Maximum = Caliber.SuggestedMaximum;
            FallbackValueProperty.Minimum = Caliber.AbsoluteMinimum;
            FallbackValueProperty.Maximum = Caliber.AbsoluteMaximum;
            LowerOutputLimitProperty.Minimum = Caliber.AbsoluteMinimum;
            LowerOutputLimitProperty.Maximum = Caliber.AbsoluteMaximum;
            HigherOutputLimitProperty.Minimum = Caliber.AbsoluteMinimum;
            HigherOutputLimitProperty.Maximum = Caliber.AbsoluteMaximum;
        }
        /// <summary>
        /// Lower desired limit when in a special caliber
        /// </summary>
        public decimal LowerCaliber
        {
            get {
                // For a special caliber, the user-set bound is returned. Otherwise the caliber's
                // own suggested minimum is returned and the stored property is ignored.
                if(Caliber.IsSpecial)
                {
                    return OutputLowerCaliberProperty.Value;
                }
                else return Caliber.SuggestedMinimum; }
            // The setter writes even when the caliber is not special. The stored value then only
            // becomes visible once a special caliber is selected.
            set { WriteOrUpdate(OutputLowerCaliberProperty, value); }
        }
        /// <summary>
        /// Higher desired limit when in a special caliber
        /// </summary>
        public decimal HigherCaliber
        {
            get
            {
                if (Caliber.IsSpecial)
                {
                    return OutputHigherCaliberProperty.Value;
                } else return Caliber.SuggestedMaximum;
            }
            set { WriteOrUpdate(OutputHigherCaliberProperty, value); }
        }
        #endregion calibres

        #region Input
        /// <summary>
        /// The unscaled lowest input value
        /// </summary>
        protected virtual decimal UnscaledLowestInput
        {
            get { return -19999; }
        }
        /// <summary>
        /// The unscaled highest input value
        /// </summary>
        protected virtual decimal UnscaledHighestInput
        {
            get { return 99999; }
        }

        #region Lower
        public decimal LowerInput
        {
            get { return LowerInputProperty.Value; }
            set { WriteOrUpdate(LowerInputProperty, value); }
        }
        #endregion Lower
        #region Higher
        public decimal HigherInput
        {
            get { return HigherInputProperty.Value; }
            set { WriteOrUpdate(HigherInputProperty, value); }
        }
        #endregion Higher

        #region analog output value
        /// <summary>
        /// Read-only here. The value is only exposed through OutputValueProperty, and this class
        /// never writes it.
        /// </summary>
        public virtual decimal OutputValue
        {
            get { return OutputValueProperty.Value; }
        }
		#endregion analog output valur
        #endregion Input

        #region UIPanels
        public override List<ConfigurationPanel> GetConfigurationPanels()
        {
            var configList = base.GetConfigurationPanels();
            // The analog output panel is appended after the base class's panels, so it shows up
            // last.
            configList.Add(new ZENRETIX_AnalogOutputPanel(this));
            return configList;
        }
        #endregion UIPanels

        #region Gestion du reset partiel de l'appareil
        /// <summary>
        /// Remet à zero les variables partielles de l'appareil
        /// </summary>
        public override void Reset()
        {
            // Resets the base state and then all thirteen properties declared in this class. Any
            // property added above also needs a reset line here, or it keeps its value after a
            // reset.
            base.Reset();
            OutputValueProperty.Reset();
            OutputValueMinimumProperty.Reset();
            OutputValueMaximumProperty.Reset();
            OutputCaliberProperty.Reset();
            OutputLowerCaliberProperty.Reset();
            OutputHigherCaliberProperty.Reset();
            LowerInputProperty.Reset();
            HigherInputProperty.Reset();
            OutputLimitationProperty.Reset();
            LowerOutputLimitProperty.Reset();
            HigherOutputLimitProperty.Reset();
            MemorizeLastValueProperty.Reset();
            FallbackValueProperty.Reset();
        }
        #endregion Gestion du reset partiel de l'appareil

        #region rapport
        /// <summary>
        /// Impression des r_glages de la sortie
        /// </summary>
        /// <param name="report"></param>
        protected internal override void PrintConfig(AbstractReport report)
        {
            base.PrintConfig(report);

            ReportTable table = report.GetTable(PRINT_CONFIG_TABLE_NAME);
            string name = DisplayName;

            Parent.AddConfigRow(table, name, OutputCaliberProperty, AvailableCalibers);

            // The bound rows are only printed for a special caliber, which matches LowerCaliber
            // and HigherCaliber using the stored values only in that case.
            if (Caliber.IsSpecial)
            {
                Parent.AddConfigRow_AutoValue(table, name, OutputLowerCaliberProperty);
                Parent.AddConfigRow_AutoValue(table, name, OutputHigherCaliberProperty);
            }

            Parent.AddConfigRow_AutoValue(table, name, LowerInputProperty);
            Parent.AddConfigRow_AutoValue(table, name, HigherInputProperty);

            Parent.AddConfigRow_AutoValue(table, name, OutputLimitationProperty);
            // The limit rows follow the enabled flag. For example, with limitation off, only the
            // flag row is printed.
            if (OutputLimitation)
            {
                Parent.AddConfigRow_AutoValue(table, name, LowerOutputLimitProperty);
                Parent.AddConfigRow_AutoValue(table, name, HigherOutputLimitProperty);
            }

            // The rupture rows depend on the assigned input supporting rupture. The fallback value
            // is added only when the last value is not kept, since the fallback has no effect
            // otherwise.
            if (AnalogInput.IsRuptureSupported)
            {
                Parent.AddConfigRow_AutoValue(table, name, MemorizeLastValueProperty);
                if (!MemorizeLastValue)
                    Parent.AddConfigRow_AutoValue(table, name, FallbackValueProperty);
            }//if(ai spports rupture)
        }//ToReport()
        #endregion rapport
    }
}
