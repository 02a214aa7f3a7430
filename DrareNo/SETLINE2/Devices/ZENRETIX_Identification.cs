using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Threading;
using DrareNo.SETLINE2;
using TRANSLATIONS;
namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// Interface abstraite de gestion de l'identification du matériel
    /// </summary>
    public abstract class ZENRETIX_Identification : PropertyStub, IDisposable
    {
        protected Trad m_traduction;
        protected readonly ZENRETIX_ModbusBasedDevice parentDevice;

        // nom de la table de configuration pour l'impression 
        #region constantes
        public static readonly string PRINT_CONFIG_TABLE_NAME = "config";
        #endregion

        #region propriétés d'identification
        /// <summary>
        /// Numéro de série du matériel
        /// </summary>
        public readonly InteractiveString SerialNumberProperty;
        /// <summary>
        /// Index de famille catalogue de l'appareil
        /// </summary>
        public readonly InteractiveDecimal ProductFamilyProperty;

        #region Alarmes
        /// <summary>
        /// Nombre d'alarmes gérées par le registre associé
        /// </summary>
        public readonly InteractiveDecimal AlarmsCountProperty;
        #endregion
        #region Sorties analogiques
        /// <summary>
        /// Nombre de sorties analogiques
        /// </summary>
        public readonly InteractiveDecimal AnalogOutputsCountProperty;
        #endregion
        #region Sorties digitales
        /// <summary>
        /// Nombre de sorties discrètes
        /// </summary>
        public readonly InteractiveDecimal DiscreteOutputsCountProperty;
        #endregion
        #region Entrées analogiques
        /// <summary>
        /// Nombre d'entrées analogiques
        /// </summary>
        public readonly InteractiveDecimal AnalogInputsCountProperty;
        #endregion
        #region Entrées discrètes
        /// <summary>
        /// Nombre d'entrées discrètes
        /// </summary>
        public readonly InteractiveDecimal DiscreteInputsCountProperty;
        #endregion
        /// <summary>
        /// Version logicielle
        /// </summary>
        public readonly InteractiveString FirmwareVersionProperty;
        /// <summary>
        /// Index de la version logicielle
        /// </summary>
        public readonly InteractiveDecimal FirmwareIndexProperty;
        /// <summary>
        /// Commentaire libre pour identifier le matériel
        /// </summary>
        public readonly InteractiveString CommentProperty;
        /// <summary>
        /// Référence produit de l'appareil
        /// </summary>
        public readonly InteractiveList ProductModelProperty;

        #endregion

        /// <summary>
        /// Liste des différents modèles supportés
        /// </summary>
        public abstract string[] AvailableModels{get;}
        /// <summary>
        /// Evénement déclencheur pour la modification de la référence produit.
        /// Cet événement est censé réaliser les modifications adéquates d'une manière spécifique.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        abstract protected void ProductModelProperty_PropertyWritten(object sender, EventArgs args);
        /// <summary>
        /// Evénement de modification du nombre de sorties analogiques
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        abstract protected void AnalogOutputsCountProperty_PropertyUpdated(object sender, EventArgs args);
        /// <summary>
        /// Evénement de modification du nombre de sorties discrètes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        abstract protected void DiscreteOutputsCountProperty_PropertyUpdated(object sender, EventArgs args);

        #region COnstructeur/Destructeur
        public ZENRETIX_Identification(ZENRETIX_ModbusBasedDevice parent)
            : base("Identification")
        {
            // Labels and descriptions are translated once, using the UI culture of the thread that
            // builds the object.
            m_traduction = new Trad(Thread.CurrentThread.CurrentUICulture);
            this.parentDevice = parent;

            this.SerialNumberProperty = new InteractiveString(this.parentDevice, m_traduction.identification(Trad.identity.SERIALNUMBER), true, null);
            this.SerialNumberProperty.Description = m_traduction.identification(Trad.identity.SERIALNUMBER_DESC);
            this.SerialNumberProperty.PropertyUpdated += new EventHandler(this.SerialNumberProperty_PropertyUpdated);

            this.ProductFamilyProperty = new InteractiveDecimal(this.parentDevice, m_traduction.identification(Trad.identity.PRODUCT_FAMILY), true, Decimal.Zero);

            #region Alarmes
            this.AlarmsCountProperty = new InteractiveDecimal(this.parentDevice, m_traduction.identification(Trad.identity.ALARMSCOUNT), true, Decimal.Zero);
            this.AlarmsCountProperty.PropertyUpdated += new EventHandler(this.AlarmsCountProperty_PropertyUpdated);
            #endregion
            #region Sorties analogiques
            // The analog output count is bounded from zero to the parent's MaxAnalogOutputs. The
            // parent must already expose that limit when this object is built.
            this.AnalogOutputsCountProperty = new InteractiveDecimal(this.parentDevice, m_traduction.identification(Trad.identity.ANALOGOUTPUTSCOUNT), true, Decimal.Zero, Decimal.Zero, this.parentDevice.MaxAnalogOutputs);
            this.AnalogOutputsCountProperty.PropertyUpdated += new EventHandler(this.AnalogOutputsCountProperty_PropertyUpdated);
            #endregion
            #region sorties digitales
            // This is the same zero-to-maximum bound, using the parent's MaxDiscreteOutputs.
            this.DiscreteOutputsCountProperty = new InteractiveDecimal(this.parentDevice, "discrete output counts", true, Decimal.Zero, Decimal.Zero, parent.MaxDiscreteOutputs);
            this.DiscreteOutputsCountProperty.PropertyUpdated += new EventHandler(DiscreteOutputsCountProperty_PropertyUpdated);
            #endregion
            #region Entrées analogiques
            // DefaultAnalogInputsCount is also read during base construction, so an override must
            // not depend on derived constructor state.
            this.AnalogInputsCountProperty = new InteractiveDecimal(this.parentDevice, m_traduction.identification(Trad.identity.ANALOGINPUTSCOUNT), true, DefaultAnalogInputsCount);
            this.AnalogInputsCountProperty.PropertyUpdated += new EventHandler(this.AnalogInputsCountProperty_PropertyUpdated);
            #endregion
            #region Entrées discrètes
            this.DiscreteInputsCountProperty = new InteractiveDecimal(this.parentDevice, "digital input count", true, DefaultDiscreteInputsCount);
            #endregion
            this.FirmwareVersionProperty = new InteractiveString(this.parentDevice, m_traduction.identification(Trad.identity.FIRMWARE_VERSION), true, null);
            this.FirmwareVersionProperty.Description = m_traduction.identification(Trad.identity.FIRMWARE_VERSION_DESC);

            // The firmware index starts at int.MaxValue until a real value is read.
            this.FirmwareIndexProperty = new InteractiveDecimal(parent, m_traduction.identification(Trad.identity.FIRMWARE_INDEX), true, int.MaxValue);

            // The comment is limited to MaxCommentLength characters, which is 80 unless
            // overridden.
            this.CommentProperty = new InteractiveString(this.parentDevice, m_traduction.identification(Trad.identity.COMMENT), false, "", MaxCommentLength);
            this.CommentProperty.Description = m_traduction.identification(Trad.identity.COMMENT_DESC);

            this.ProductModelProperty = new InteractiveList(this.parentDevice, m_traduction.identification(Trad.identity.MODEL), true);
            // AvailableModels is virtual and is called from the base constructor, so an override
            // runs before the derived class's constructor body has set its own fields.
            this.ProductModelProperty.Items = this.AvailableModels;
            this.ProductModelProperty.Description = m_traduction.identification(Trad.identity.MODEL_DESC);
            this.ProductModelProperty.PropertyWritten += new EventHandler(ProductModelProperty_PropertyWritten);
        }
        /// <summary>
        /// Déchargement de la classe de gestion
        /// </summary>
        public override void Dispose()
        {
            // Removing a freshly created delegate still detaches the handler, because delegates
            // compare equal by target and method. The finally block makes sure base.Dispose runs
            // even if a removal throws.
            try
            {
                this.SerialNumberProperty.PropertyUpdated -= new EventHandler(SerialNumberProperty_PropertyUpdated);
                this.AlarmsCountProperty.PropertyUpdated -= new EventHandler(AlarmsCountProperty_PropertyUpdated);
                this.AnalogOutputsCountProperty.PropertyUpdated -= new EventHandler(AnalogOutputsCountProperty_PropertyUpdated);
                this.DiscreteOutputsCountProperty.PropertyUpdated -= new EventHandler(DiscreteOutputsCountProperty_PropertyUpdated);
                this.AnalogInputsCountProperty.PropertyUpdated -= new EventHandler(AnalogInputsCountProperty_PropertyUpdated);
                this.ProductModelProperty.PropertyWritten -= new EventHandler(ProductModelProperty_PropertyWritten);
            }
            finally
            {
                base.Dispose();
            }
        }
        #endregion
        #region legacy
        /// <summary>
        /// Legacy: importe les données d'identification du matériel
        /// </summary>
        /// <param name="srcLines">Le buffer récupéré sur le fichier d'enregsitrement (désérialisé)</param>
        protected internal virtual void LegacyImport(string[] srcLines)
        {
            //la méthode est exécutée dans le cas où la méthode héritée n'existe pas.
            throw new UnsupportedFeatureException("LegacyImport");

        }

        /// <summary>
        /// The first source line matched by the pattern sets the model, and later lines are
        /// ignored. The pattern must capture the model in group 1. If no line matches, the device
        /// is reported as unsupported.
        /// </summary>
        protected void LegacyImportModel(string[] srcLines, string pattern)
        {
            Regex model = new Regex(pattern);
            foreach (string src in srcLines)
            {
                Match match = model.Match(src);
                if (match.Success)
                {
                    string modelstring = match.Groups[1].Value;
                    // This goes through Write, so ProductModelProperty_PropertyWritten is raised.
                    this.ProductModel = modelstring;
                    return;
                }
            }

            //si aucun match n'a été trouvé : le modèle n'est pas reconnu.
            throw new UnsupportedDeviceException();
        }

        protected string LegacyImportString(string[] srcLines, string pattern, string defaultValue)
        {
            return parentDevice.LegacyImportString(srcLines, pattern, defaultValue);
        }
        #endregion
        #region XML
        /// <summary>
        /// Exportation des données du fichier d'enregistrement
        /// </summary>
        /// <param name="output">Le flux de sortie</param>
        protected internal virtual void XMLTags(StreamWriter output)
        {
            //commentaire
            if (this.CommentProperty.IsSupported)
            {
                string serializedComment;
                // Escape protects the XML special characters in the free-text comment. The comment
                // is written only when the device supports it, which mirrors the panel list.
                serializedComment = String.Format("<comment>{0}</comment>", System.Security.SecurityElement.Escape(this.CommentProperty.Value));
                output.WriteLine(serializedComment);
            }
            //informations produit
            string product;
            // The model, serial and firmware are written as attributes of one element, and XMLTag
            // reads them back under the same names.
            product = String.Format("<product model=\"{0}\" serial=\"{1}\" firmware=\"{2}\" />",
                                    System.Security.SecurityElement.Escape(this.ProductModelProperty.Value),
                                   System.Security.SecurityElement.Escape(this.SerialNumberProperty.Value),
                                   System.Security.SecurityElement.Escape(this.FirmwareVersionProperty.Value));

            output.WriteLine(product);
        }
        /// <summary>
        /// Méthode d'importation des informations de la partie XML de l'enregistrement
        /// </summary>
        /// <param name="input">Le flux d'entrée</param>
        internal void XMLParse(XmlReader input)
        {
            // This reads until the reader is exhausted and sends every element, at any depth, to
            // XMLTag. Text and end nodes are ignored here.
            while (input.Read())
            {
                if (input.NodeType == XmlNodeType.Element)
                {
                    XMLTag(input);
                }
            }
        }
        /// <summary>
        /// Méthode de gestion de trame point par point
        /// </summary>
        /// <param name="input">Le flux d'entrée</param>
        protected internal virtual void XMLTag(XmlReader input)
        {

            switch (input.Name)
            {
                // Any element name not listed here is skipped without an error.
                case "comment":
                    this.ImportText(input, this.CommentProperty);
                    break;
                // The attributes are imported in this order: model, serial, firmware. Offline,
                // Write never runs, so the model's PropertyWritten handler is raised here by hand
                // so that the model-specific setup still happens.
                case "product":
                    //modèle
                    base.ImportAttribute(input, "model", ProductModelProperty);
                    //numéro de série
                    base.ImportAttribute(input, "serial", SerialNumberProperty);
                    //version logicielle
                    base.ImportAttribute(input, "firmware", FirmwareVersionProperty);

                    //l'événement CPU doit être lancé manuellement car nous ne sommes pas en ligne.
                    if (!this.Parent.Online)
                        this.ProductModelProperty.OnPropertyWritten();
                    break;
            }
        }
        #endregion

        #region Propriétés standard

        /// <summary>
        /// Accès au parent
        /// </summary>
        internal ZENRETIX_ModbusBasedDevice Parent { get { return this.parentDevice; } }
        /// <summary>
        /// Modèle de produit
        /// </summary>
        public string ProductModel
        {
            get { return ProductModelProperty.Value; }
            set { this.ProductModelProperty.Write(value); }
        }

        /// <summary>
        /// Any change to the alarm count is passed on to the parent device.
        /// </summary>
        protected void AlarmsCountProperty_PropertyUpdated(object sender, EventArgs args)
        {
            this.parentDevice.OnAlarmsChanged();
        }
        /// <summary>
        /// valeur par défaut du nombre d'entrées analogiques du matériel
        /// </summary>
        public virtual int DefaultAnalogInputsCount
        {
            get { return 0; }
        }
        /// <summary>
        /// valeur par défaut du nombre d'entrées discrètes du matériel
        /// </summary>
        public virtual int DefaultDiscreteInputsCount
        {
            get { return 0; }
        }

        /// <summary>
        /// The output and alarm collections are read from index 1 up to and including each count,
        /// so they are expected to be 1-based. Any assignment that points beyond the new analog
        /// input count is put back to its property default.
        /// </summary>
        protected virtual void AnalogInputsCountProperty_PropertyUpdated(object sender, EventArgs args)
        {
            //sorties analogiques
            for (int i = 1; i <= this.AnalogOutputsCount; i++)
            {
                ZENRETIX_AnalogOutput output = this.parentDevice.AnalogOutputs[i];
                if (output.AssignedInput > this.AnalogInputsCount)
                    output.AssignedInput = (int)output.InputAssignmentProperty.Default;
            }
            //sorties discrètes
            for (int i = 1; i <= this.DiscreteOutputsCount; i++)
            {
                ZENRETIX_DiscreteOutput output = this.parentDevice.DiscreteOutputs[i];
                // Discrete outputs are also compared with the analog input count, not the discrete
                // input count.
                if (output.AssignedInput > this.AnalogInputsCount)
                    output.AssignedInput = (int)output.InputAssignmentProperty.Default;
            }
            //alarmes
            for (int i = 1; i <= this.AlarmsCount; i++)
            {
                ZENRETIX_AlarmRelay alarm = this.parentDevice.Alarms[i];
                if (alarm.AssignedAnalogInput > this.AnalogInputsCount)
                    alarm.AssignedAnalogInput = (int)alarm.InputAssignmentProperty.Default;
            }
        }
        #endregion

        #region Configuration
        /// <summary>
        /// Liste des panels de configuration fournis avec l'identification
        /// </summary>
        /// <returns></returns>
        public override List<ConfigurationPanel> GetConfigurationPanels()
        {
            List<ConfigurationPanel> list = base.GetConfigurationPanels();
            // The identification panel is always listed, and the comment panel only when the
            // comment is supported.
            list.Add(new ZENRETIX_IdentificationPanel(this));

            if (this.CommentProperty.IsSupported)
                list.Add(new ZENRETIX_CommentPanel(this));

            return list;
        }
        #endregion
        #region propriétés d'accès direct aux données d'identification

        #region Entrées analogiques
        /// <summary>
        /// Nombre d'entrées analogiques gérées par le matériel
        /// </summary>
        public virtual int AnalogInputsCount
        {
            get { return (int)this.AnalogInputsCountProperty.Value; }
            set
            {
                // The counts are read-only through these accessors. They change only through their
                // Interactive properties.
                throw new System.InvalidOperationException("operation not supported");
            }
        }
        #endregion
        #region Entrées discrètes
        /// <summary>
        /// Nombre d'entrées discrètes gérées par le matériel
        /// </summary>
        public virtual int DiscreteInputsCount
        {
            get { return (int)this.DiscreteInputsCountProperty.Value; }
            set
            {
                throw new System.InvalidOperationException("operation not supported");
            }
        }
        #endregion
        #region Sorties analogiques
        /// <summary>
        /// Accès au nombre de sorties analogiques présentes sur la station
        /// </summary>
        public virtual int AnalogOutputsCount
        {
            get { return (int)this.AnalogOutputsCountProperty.Value; }
            set
            {
                throw new System.InvalidOperationException("operation not supported");
            }
        }
        #endregion
        #region Sorties discrètes
        /// <summary>
        /// Accès au nombre de sorties discrètes présentes sur la station
        /// </summary>
        public virtual int DiscreteOutputsCount
        {
            get { return (int)this.DiscreteOutputsCountProperty.Value; }
            set
            {
                throw new System.InvalidOperationException("operation not supported");
            }
        }
        #endregion
        #region Alarmes
        /// <summary>
        /// Accès au nombre de modules de relais présents sur la station
        /// </summary>
        public virtual int AlarmsCount
        {
            get { return (int)this.AlarmsCountProperty.Value; }
            set
            {
                throw new System.InvalidOperationException("operation not supported");
            }
        }
        #endregion
        #region  Identification
        /// <summary>
        /// Index de la famille produit
        /// </summary>
        public int ProductFamily
        {
            get { return (int)ProductFamilyProperty.Value; }
        }
        /// <summary>
        /// Version logicielle
        /// </summary>
        public string FirmwareVersion
        {
            get { return FirmwareVersionProperty.Value; }
        }
        /// <summary>
        /// Index de la version logicielle
        /// </summary>
        public int FirmwareIndex
        {
            get { return (int)FirmwareIndexProperty.Value; }
        }
        /// <summary>
        /// Indice de révision
        /// </summary>
        public virtual char Release
        {
            get { return 'A'; }
        }
        /// <summary>
        /// Numéro de série du matériel
        /// </summary>
        public string SerialNumber
        {
            get { return SerialNumberProperty.Value; }
        }

        /// <summary>
        /// Pattern pour la recherche des éléments de la référence
        /// </summary>
        private Regex serialPattern = new Regex(@"(\w)(\w)(\d+)");

        /// <summary>
        /// Evénement de modification de la référence produit.
        /// Cet événement gère l'extraction des données locales permetant de décoder ultérieurement l'année/mois/rang du produit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialNumberProperty_PropertyUpdated(object sender, EventArgs e)
        {
            // A null serial is matched as an empty string, so the pattern cannot receive null and
            // all three parts fall back to zero.
            String serial = SerialNumber ?? string.Empty;
            Match m = serialPattern.Match(serial);
            if (m.Success)
            {
                // The first two word characters become their ASCII codes, and the following digits
                // become the rank. For example, "AB123" gives year 65 ('A'), month 66 ('B') and
                // rank 123. Because \w also matches digits, "12345" gives year 49 ('1'), month 50
                // ('2') and rank 345. The match is not anchored, so it can start anywhere in the
                // serial. A character outside ASCII is encoded as '?' (63).
                serialYear = Encoding.ASCII.GetBytes(m.Groups[1].Value)[0];
                serialMonth = Encoding.ASCII.GetBytes(m.Groups[2].Value)[0];
                // Digits worth more than 65535 do not fit in the rank, which then falls back to
                // zero.
                UInt16.TryParse(m.Groups[3].Value, out serialRank);
            }
            else
            {
                // When the serial does not match, the previously decoded values are cleared, so a
                // stale year, month or rank never remains.
                serialYear = 0;
                serialMonth = 0;
                serialRank = 0;
            }
        }

        /// <summary>
        /// Année d'assemblage du produit
        /// </summary>
        private byte serialYear;
        /// <summary>
        /// Mois d'assemblage du produit
        /// </summary>
        private byte serialMonth;
        /// <summary>
        /// Numéro d'assemblage du produit
        /// </summary>
        private UInt16 serialRank;

        /// <summary>
        /// Année d'assemblage du produit
        /// </summary>
        public byte SerialYear { get { return serialYear; } }
        /// <summary>
        /// Mois d'assemblage du matériel
        /// </summary>
        public byte SerialMonth { get { return serialMonth; } }
        /// <summary>
        /// Rang d'assemblage du matériel
        /// </summary>
        public UInt16 SerialRank { get { return serialRank; } }
        /// <summary>
        /// Commentaire du matériel
        /// </summary>
        public string Comment
        {
            get { return CommentProperty.Value; }
            // The comment goes through WriteOrUpdate, so it reaches the device only when the
            // parent is online.
            set { this.WriteOrUpdate(CommentProperty, value); }
        }
        /// <summary>
        /// Longueur maximale tolérée pour le commentaire
        /// </summary>
        protected virtual int MaxCommentLength { get { return 80; } }
        /// <summary>
        /// Remise à zéro des informations d'identification
        /// </summary>
        public virtual void Reset()
        {
            // ProductModelProperty and FirmwareIndexProperty are not reset here.
            this.SerialNumberProperty.Reset();
            this.ProductFamilyProperty.Reset();
            this.AlarmsCountProperty.Reset();
            this.AnalogOutputsCountProperty.Reset();
            this.DiscreteOutputsCountProperty.Reset();
            this.AnalogInputsCountProperty.Reset();
            this.FirmwareVersionProperty.Reset();
            this.CommentProperty.Reset();
        }
        #endregion

        #endregion

        #region Impression
        /// <summary>
        /// Contribution du composant de gestion de l'identification du produit à la construction du rapport de configuration.
        /// </summary>
        /// <param name="report">Le rapport</param>
        protected internal virtual void PrintConfig(AbstractReport report)
        {
            // The table is shared through PRINT_CONFIG_TABLE_NAME, so all identification rows land
            // in the same configuration table under one translated section.
            ReportTable configTable = report.GetTable(ZENRETIX_Identification.PRINT_CONFIG_TABLE_NAME);
            string idSection = m_traduction.identification(Trad.identity.DEVICE_IDENTITY);
            this.Parent.AddConfigRow_AutoValue(configTable, idSection, this.ProductModelProperty);
            this.Parent.AddConfigRow_AutoValue(configTable, idSection, this.FirmwareVersionProperty);
            this.Parent.AddConfigRow_AutoValue(configTable, idSection, this.SerialNumberProperty);
            this.Parent.AddConfigRow_AutoValue(configTable, idSection, this.CommentProperty);
        }
        #endregion

        #region utilitaires
        /// <summary>
        /// Online, the value is written to the device. Offline, only the local value is updated.
        /// </summary>
        protected void WriteOrUpdate(InteractiveDecimal p, decimal value)
        {
            if (this.parentDevice.Online)
                p.Write(value);
            else
                p.Update(value);
        }

        protected void WriteOrUpdate(InteractiveString p, string value)
        {
            if (this.parentDevice.Online)
                p.Write(value);
            else
                p.Update(value);
        }
        #endregion
    }
}
