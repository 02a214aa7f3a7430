/*
 * Shows and edits the setup of six calculated functions of a device, each with a mode, up to three
 * input operands and a decimal count. The constructor builds the controls, fills every combo from
 * the arrays below and then copies the stored values from the shared function array into them;
 * because the SelectedIndexChanged handlers are already wired, those copies also decide which
 * panels are enabled. OnLoad then creates the IPWFCI object that the Apply and Sync buttons call.
 * Apply first checks that every function has the operands its mode needs, then writes modes and
 * selected operands back into the same function objects and, while the device is online, raises
 * sendFunctionConfig and reports activity to the device. Sync loads the stored values back into
 * the combos.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DrareNo.SETLINE2.Devices;

using TRANSLATIONS;
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
  /// <summary>
  /// Editor for six calculated functions, one group of controls per element of function[0..5]: a
  /// mode, operands A, B and C, and the number of decimals. Mode and operand edits reach the
  /// function objects only through functionConfig_APPLY. A change of decimals is written at once by
  /// its combo handler, without validation.
  /// </summary>
  public class ZENRETIX_FunctionEditorUI : ConfigurationPanel, IActivityUI
  {
    private const int CNT_MODE = 2;

    //Points fonction
    private object[] PointPositionArray = { "X", "X.0", "X.00", "X.000", "X.0000" };

    //Mode fonction
    private const int FCT_NOT_USED = 0;
    /// <summary>
    /// Each mode value equals the index of its item in FunctionArray, and the mode combo's
    /// SelectedIndex is written to and read from functionMode unchanged. For example, "A/B" is item
    /// 3, so DIV is 3. Reordering the items without the constants changes the mode that is stored
    /// and sent.
    /// </summary>
    private const int ADD2         = 1;
    private const int SUB          = 2;
    private const int DIV          = 3;
    private const int DIF          = 4;
    /// <summary>
    /// A+B+C is the only mode whose handler enables the C panel and whose check in
    /// VerifyOperandsOfFunctions requires a C operand.
    /// </summary>
    private const int ADD3         = 5;
    private const int ADD4         = 6;
    /// <summary>
    /// Item 0 is the translated "not used" entry (FCT_NOT_USED), and the items follow the constants
    /// above one to one.
    /// </summary>
    private object[] FunctionArray = { m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTION_NOT_USED),
                                       "A+B",
                                       "A-B",
                                       "A/B",
                                       "(A-B)/A",
                                       "A+B+C",
                                       "A+B+C+D",
                                      };

    //Entrée fonction
    private object[] InputArray = { string.Format(m_traduction.inputs(Trad.input.INPUT_ID), 1),
                                    string.Format(m_traduction.inputs(Trad.input.INPUT_ID), 2),
                                    string.Format(m_traduction.inputs(Trad.input.INPUT_ID), 3),
                                    string.Format(m_traduction.inputs(Trad.input.INPUT_ID), 4),
                                  };

    private Font   MY_FONT = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);

    /// <summary>
    /// Built in InitializeIPWFCI from functionConfig_RESTORE and functionConfig_APPLY; the Sync
    /// button calls its Restore and the Apply button its Apply, and neither method is called
    /// directly anywhere in this class.
    /// </summary>
    private IPWFCI functionConfigChanged;

    /// <summary>
    /// Raised with the argument true from SendFunctionConfiguration, which runs only when
    /// functionConfig_APPLY finds the device online.
    /// </summary>
    public event SendFunctionConfigDelegate sendFunctionConfig;

    /// <summary>
    /// Static, so it exists before the instance initializers of FunctionArray and InputArray read
    /// it. The language comes from the UI culture of the thread that first touches this type, and
    /// it stays the same for every panel created after that.
    /// </summary>
    protected static readonly Trad m_traduction = new Trad(System.Threading.Thread.CurrentThread.CurrentUICulture);

    /// <summary>
    /// Supplies the identity shown in the header labels, the Online flag checked before sending,
    /// and UpdateSupervisionActivity, called after each send.
    /// </summary>
    private readonly ZENRETIX_ModbusBasedDevice device;
    /// <summary>
    /// This is the caller's array, not a copy, and its elements are updated in place. Indexes 0 to
    /// 5 are used, so it needs at least six entries.
    /// </summary>
    private readonly ZENRETIX_Function[] function;

    /// <summary>
    /// Neither argument is checked: a null device fails in UpdateProductId, and a null function
    /// array or one with fewer than six entries fails in InitControlValues, both before the
    /// constructor returns.
    /// </summary>
    public ZENRETIX_FunctionEditorUI(ZENRETIX_ModbusBasedDevice mbd, ZENRETIX_Function[] function)
    {
      device = mbd;
      this.function = function;

      // This must run first because it creates the combos and wires their SelectedIndexChanged
      // handlers, so every later SelectedIndex assignment also runs the mode and decimal handlers.
      // The combos must then be filled before InitControlValues sets any index, because on an
      // empty list any index other than -1 throws ArgumentOutOfRangeException.
      InitializeComponent();

      // Set after InitializeComponent has applied the resource texts, so the translated title
      // replaces whatever the resources gave the group box.
      this.functionGroupBox.Text = m_traduction.functionResources(TRANSLATIONS.Trad.function.FUNCTIONS);

      //Initialisation des listes déroulantes
      InitComboBoxElements();

      //Mise à jour des informations produit
      UpdateProductId();

      //Actualisation des combos
      InitControlValues();
    }

    /// <summary>
    /// base.OnLoad raises the Load event for its subscribers before the callback object exists, so
    /// a Load handler that clicks Apply or Sync would find functionConfigChanged still null.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      InitializeIPWFCI();
      Enable();
    }

    /// <summary>
    /// Called only from OnLoad; the restore callback is passed first and the apply callback second.
    /// </summary>
    private void InitializeIPWFCI()
    {
      // The Apply and Sync buttons call through this object, so it is null until OnLoad has run.
      functionConfigChanged = new IPWFCI(functionConfig_RESTORE, functionConfig_APPLY);
    }

    /// <summary>
    /// Actualisation des valeurs de la fenêtre de configuration
    /// </summary>
    private void InitControlValues()
    {
      //Affectation des entrées au valeurs lues
      this.inputAFct1ComboBox.SelectedIndex = (int)this.function[0].inputA.Value; 
      // The operands are set before the modes below. The mode handlers that run afterwards
      // therefore clear whatever the stored mode does not use: C for two-operand modes, and A, B
      // and C for "not used" and A+B+C+D. Stored operands must lie in 0..3 and modes in 0..6, or
      // the assignment throws.
      this.inputBFct1ComboBox.SelectedIndex = (int)this.function[0].inputB.Value; 
      this.inputCFct1ComboBox.SelectedIndex = (int)this.function[0].inputC.Value;                                                                                  
                                                                                                       
      // Functions 2 to 6 repeat the same three assignments, with an array index one below the
      // number in the control name.
      this.inputAFct2ComboBox.SelectedIndex = (int)this.function[1].inputA.Value; 
      this.inputBFct2ComboBox.SelectedIndex = (int)this.function[1].inputB.Value; 
      this.inputCFct2ComboBox.SelectedIndex = (int)this.function[1].inputC.Value;                                                                                   
                                                                                                       
      this.inputAFct3ComboBox.SelectedIndex = (int)this.function[2].inputA.Value; 
      this.inputBFct3ComboBox.SelectedIndex = (int)this.function[2].inputB.Value; 
      this.inputCFct3ComboBox.SelectedIndex = (int)this.function[2].inputC.Value;                                                                                   
                                                                                                       
      this.inputAFct4ComboBox.SelectedIndex = (int)this.function[3].inputA.Value; 
      this.inputBFct4ComboBox.SelectedIndex = (int)this.function[3].inputB.Value; 
      this.inputCFct4ComboBox.SelectedIndex = (int)this.function[3].inputC.Value;                                                                                   
                                                                                                       
      this.inputAFct5ComboBox.SelectedIndex = (int)this.function[4].inputA.Value; 
      this.inputBFct5ComboBox.SelectedIndex = (int)this.function[4].inputB.Value; 
      this.inputCFct5ComboBox.SelectedIndex = (int)this.function[4].inputC.Value;                                                                                   
                                                                                                       
      this.inputAFct6ComboBox.SelectedIndex = (int)this.function[5].inputA.Value; 
      this.inputBFct6ComboBox.SelectedIndex = (int)this.function[5].inputB.Value; 
      this.inputCFct6ComboBox.SelectedIndex = (int)this.function[5].inputC.Value;

      //Affectation des mode de calcul
      this.fct1ModeComboBox.SelectedIndex = (int)this.function[0].functionMode.Value;
      // Every combo starts at -1, so assigning any stored mode from 0 to 6 is a change and always
      // runs the matching mode handler, which also decides which operand and decimal panels are
      // enabled for that function.
      this.fct2ModeComboBox.SelectedIndex = (int)this.function[1].functionMode.Value;
      this.fct3ModeComboBox.SelectedIndex = (int)this.function[2].functionMode.Value;
      this.fct4ModeComboBox.SelectedIndex = (int)this.function[3].functionMode.Value;
      this.fct5ModeComboBox.SelectedIndex = (int)this.function[4].functionMode.Value;
      this.fct6ModeComboBox.SelectedIndex = (int)this.function[5].functionMode.Value;
     
      // Holds the character at index 1 of the stored format string. For "F2" it is '2', which
      // char.GetNumericValue turns into 2.0 and the cast into index 2, the X.00 item.
      char VAR_substring;

      //Affectation des points positions à partir des valeurs lues
      VAR_substring = this.function[0].FormattedValueDecimalsProperty.Value[1];
      // The stored string needs at least two characters, or indexing throws
      // IndexOutOfRangeException. A digit above 4 is past the five items and throws
      // ArgumentOutOfRangeException, and a non-digit makes GetNumericValue return -1, which leaves
      // nothing selected. Only the second character is read.
      this.pointPositionFct1ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);   

      VAR_substring = this.function[1].FormattedValueDecimalsProperty.Value[1];
      // Functions 2 to 6 decode their decimals the same way.
      this.pointPositionFct2ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);   

      VAR_substring = this.function[2].FormattedValueDecimalsProperty.Value[1];
      this.pointPositionFct3ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);   

      VAR_substring = this.function[3].FormattedValueDecimalsProperty.Value[1];
      this.pointPositionFct4ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);   

      VAR_substring = this.function[4].FormattedValueDecimalsProperty.Value[1];
      this.pointPositionFct5ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);   

      VAR_substring = this.function[5].FormattedValueDecimalsProperty.Value[1];
      this.pointPositionFct6ComboBox.SelectedIndex = (int)char.GetNumericValue(VAR_substring);
      
    }

    /// <summary>
    /// Ajout des éléments dans les listes déroulantes des entrées et paramètres
    /// </summary>
    private void InitComboBoxElements()
    {
      //Ajout des fonction mode sur les combobox
      this.fct1ModeComboBox.Items.AddRange(this.FunctionArray);
      // All six mode combos share the same item objects, and an item's position is its mode value.
      this.fct2ModeComboBox.Items.AddRange(this.FunctionArray);
      // The item objects are built once per panel when FunctionArray is initialized, so the
      // translated "not used" text keeps the language in force when the panel was created.
      this.fct3ModeComboBox.Items.AddRange(this.FunctionArray);
      this.fct4ModeComboBox.Items.AddRange(this.FunctionArray);
      this.fct5ModeComboBox.Items.AddRange(this.FunctionArray);
      this.fct6ModeComboBox.Items.AddRange(this.FunctionArray);

      //Ajout les inputs sur les combobox
      this.inputAFct1ComboBox.Items.AddRange(this.InputArray);
      // The input combos list channels 1 to 4 at indexes 0 to 3, and the index is what gets
      // stored, so 0 means input channel 1.
      this.inputBFct1ComboBox.Items.AddRange(this.InputArray);
      // C is filled like A and B, although only the A+B+C mode enables its panel.
      this.inputCFct1ComboBox.Items.AddRange(this.InputArray);

      this.inputAFct2ComboBox.Items.AddRange(this.InputArray);
      this.inputBFct2ComboBox.Items.AddRange(this.InputArray);
      this.inputCFct2ComboBox.Items.AddRange(this.InputArray);
      
      this.inputAFct3ComboBox.Items.AddRange(this.InputArray);
      this.inputBFct3ComboBox.Items.AddRange(this.InputArray);
      this.inputCFct3ComboBox.Items.AddRange(this.InputArray);
      
      this.inputAFct4ComboBox.Items.AddRange(this.InputArray);
      this.inputBFct4ComboBox.Items.AddRange(this.InputArray);
      this.inputCFct4ComboBox.Items.AddRange(this.InputArray);
      
      this.inputAFct5ComboBox.Items.AddRange(this.InputArray);
      this.inputBFct5ComboBox.Items.AddRange(this.InputArray);
      this.inputCFct5ComboBox.Items.AddRange(this.InputArray);
      
      this.inputAFct6ComboBox.Items.AddRange(this.InputArray);
      this.inputBFct6ComboBox.Items.AddRange(this.InputArray);
      this.inputCFct6ComboBox.Items.AddRange(this.InputArray);

      //Ajout des éléments dans les points position
      this.pointPositionFct1ComboBox.Items.AddRange(this.PointPositionArray);
      // The item index equals the number of decimals, from 0 for X up to 4 for X.0000.
      this.pointPositionFct2ComboBox.Items.AddRange(this.PointPositionArray);
      // All six decimal combos share the same five strings, so the index-to-decimals rule holds
      // for each of them.
      this.pointPositionFct3ComboBox.Items.AddRange(this.PointPositionArray);
      this.pointPositionFct4ComboBox.Items.AddRange(this.PointPositionArray);
      this.pointPositionFct5ComboBox.Items.AddRange(this.PointPositionArray);
      this.pointPositionFct6ComboBox.Items.AddRange(this.PointPositionArray);
    }

    /// <summary>
    /// Called only from the constructor, so the labels keep the identity the device reported when
    /// the panel was built.
    /// </summary>
    private void UpdateProductId()
    {
      // Assigning null to a WinForms Label's Text leaves the label empty, so a missing
      // designation, model or serial number shows nothing.
      productLabel.Text = device.ShortProductDesignation;
      productModelLabel.Text = device.Identity.ProductModel;
      productSerialLabel.Text = device.Identity.SerialNumberProperty.Value;
      // Without a firmware version the label is emptied rather than showing a bare "f/w ".
      if (device.Identity.FirmwareVersionProperty.Value != null)
      {
        // The version value is appended as it is; for example, a value "2.1" shows as "f/w 2.1".
        firmwareVersionLabel.Text = "f/w " + device.Identity.FirmwareVersionProperty.Value;
      }
      else
      {
        firmwareVersionLabel.Text = "";
      }
    }

    /// <summary>
    /// Envoie de la configuration des fonctions
    /// </summary>
    private void SendFunctionConfiguration()
    {
      // This needs a subscriber on sendFunctionConfig, because invoking the event with none
      // attached throws NullReferenceException.
      sendFunctionConfig.Invoke(true);
      // Invoke runs the subscribers synchronously, so this call comes after every
      // sendFunctionConfig handler has returned.
      device.UpdateSupervisionActivity();
    }

    #region === Evènements des combos des modes des fonctions ===

    /// <summary>
    /// Fonction 1
    /// </summary>
    private void fct1ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Keeps the panels in step with the mode. An operand that gets disabled is also cleared to
      // -1, so functionConfig_APPLY leaves its stored value untouched. An index of -1 matches no
      // case and leaves the panels as they were.
      switch (this.fct1ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
        {
          this.inputAFct1ComboBox.SelectedIndex = -1;
          this.inputBFct1ComboBox.SelectedIndex = -1;
          this.inputCFct1ComboBox.SelectedIndex = -1;
          this.inputABFct1Panel.Enabled = false;
          this.inputCFct1Panel.Enabled = false;
          // For "not used", the decimals are disabled too, but the decimal selection itself is
          // kept.
          this.pointPositionFct1Panel.Enabled = false;
          break;
        }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          // The two-operand modes clear only C; A and B keep their selection.
          this.inputCFct1ComboBox.SelectedIndex = -1;
          // Enabling A and B here does not select anything; if they were cleared earlier by
          // another mode they stay at -1, and VerifyOperandsOfFunctions then refuses Apply until
          // both are picked.
          this.inputABFct1Panel.Enabled = true;
          this.inputCFct1Panel.Enabled = false;
          this.pointPositionFct1Panel.Enabled = true;
          break;
        }

        // A+B+C changes no selection, and all three operands stay as chosen.
        case ADD3:
        {
          // C keeps whatever index it has. After a two-operand mode has cleared it to -1, C stays
          // empty when the panel re-enables, so Apply is refused until the user picks a C channel.
          this.inputABFct1Panel.Enabled = true;
          this.inputCFct1Panel.Enabled = true;
          this.pointPositionFct1Panel.Enabled = true;
          break;
        }

        // A+B+C+D offers no operand choice here; only the decimals stay enabled.
        case ADD4:
        {
          this.inputAFct1ComboBox.SelectedIndex = -1;
          this.inputBFct1ComboBox.SelectedIndex = -1;
          this.inputCFct1ComboBox.SelectedIndex = -1;
          this.inputABFct1Panel.Enabled = false;
          this.inputCFct1Panel.Enabled = false;
          // Decimals stay enabled here, so after coming from "not used" the decimal panel is
          // re-enabled showing the selection it kept.
          this.pointPositionFct1Panel.Enabled = true;
          break;
        }
      }
    }

    /// <summary>
    /// Fonction 2
    /// </summary>
    private void fct2ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Same rules as the function 1 handler, applied to function 2.
      switch (this.fct2ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
        {
          this.inputAFct2ComboBox.SelectedIndex = -1;
          this.inputBFct2ComboBox.SelectedIndex = -1;
          this.inputCFct2ComboBox.SelectedIndex = -1;
          this.inputABFct2Panel.Enabled = false;
          this.inputCFct2Panel.Enabled = false;
          this.pointPositionFct2Panel.Enabled = false;
          break;
        }

        // For example, switching function 2 from A+B+C (5) to A-B (2) clears C to -1 while A and B
        // keep their channels; Apply then stores A and B only, and function[1] keeps its old C.
        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          this.inputCFct2ComboBox.SelectedIndex = -1;
          this.inputABFct2Panel.Enabled = true;
          this.inputCFct2Panel.Enabled = false;
          this.pointPositionFct2Panel.Enabled = true;
          break;
        }

        case ADD3:
        {
          this.inputABFct2Panel.Enabled = true;
          this.inputCFct2Panel.Enabled = true;
          this.pointPositionFct2Panel.Enabled = true;
          break;
        }

        case ADD4:
        {
          this.inputAFct2ComboBox.SelectedIndex = -1;
          this.inputBFct2ComboBox.SelectedIndex = -1;
          this.inputCFct2ComboBox.SelectedIndex = -1;
          this.inputABFct2Panel.Enabled = false;
          this.inputCFct2Panel.Enabled = false;
          this.pointPositionFct2Panel.Enabled = true;
          break;
        }
      }
    }

    /// <summary>
    /// Fonction 3
    /// </summary>
    private void fct3ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Same rules as the function 1 handler, applied to function 3.
      switch (this.fct3ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
        {
          this.inputAFct3ComboBox.SelectedIndex = -1;
          this.inputBFct3ComboBox.SelectedIndex = -1;
          this.inputCFct3ComboBox.SelectedIndex = -1;
          this.inputABFct3Panel.Enabled = false;
          this.inputCFct3Panel.Enabled = false;
          this.pointPositionFct3Panel.Enabled = false;
          break;
        }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          this.inputCFct3ComboBox.SelectedIndex = -1;
          this.inputABFct3Panel.Enabled = true;
          this.inputCFct3Panel.Enabled = false;
          this.pointPositionFct3Panel.Enabled = true;
          break;
        }

        // For example, going from A+B+C+D (6) to A+B+C (5) enables both operand panels, but A, B
        // and C are still -1 from the earlier clear, so Apply is refused until all three are
        // chosen.
        case ADD3:
        {
          this.inputABFct3Panel.Enabled = true;
          this.inputCFct3Panel.Enabled = true;
          this.pointPositionFct3Panel.Enabled = true;
          break;
        }

        case ADD4:
        {
          this.inputAFct3ComboBox.SelectedIndex = -1;
          this.inputBFct3ComboBox.SelectedIndex = -1;
          this.inputCFct3ComboBox.SelectedIndex = -1;
          this.inputABFct3Panel.Enabled = false;
          this.inputCFct3Panel.Enabled = false;
          this.pointPositionFct3Panel.Enabled = true;
          break;
        }
      }
    }

    /// <summary>
    /// Fonction 4
    /// </summary>
    private void fct4ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Same rules as the function 1 handler, applied to function 4.
      switch (this.fct4ModeComboBox.SelectedIndex)
      {
        // If the mode is later changed from "not used", the decimals combo still shows the choice
        // it had, because only its panel was disabled.
        case FCT_NOT_USED:
        {
          this.inputAFct4ComboBox.SelectedIndex = -1;
          this.inputBFct4ComboBox.SelectedIndex = -1;
          this.inputCFct4ComboBox.SelectedIndex = -1;
          this.inputABFct4Panel.Enabled = false;
          this.inputCFct4Panel.Enabled = false;
          this.pointPositionFct4Panel.Enabled = false;
          break;
        }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          this.inputCFct4ComboBox.SelectedIndex = -1;
          this.inputABFct4Panel.Enabled = true;
          this.inputCFct4Panel.Enabled = false;
          this.pointPositionFct4Panel.Enabled = true;
          break;
        }

        case ADD3:
        {
          this.inputABFct4Panel.Enabled = true;
          this.inputCFct4Panel.Enabled = true;
          this.pointPositionFct4Panel.Enabled = true;
          break;
        }

        case ADD4:
        {
          this.inputAFct4ComboBox.SelectedIndex = -1;
          this.inputBFct4ComboBox.SelectedIndex = -1;
          this.inputCFct4ComboBox.SelectedIndex = -1;
          this.inputABFct4Panel.Enabled = false;
          this.inputCFct4Panel.Enabled = false;
          this.pointPositionFct4Panel.Enabled = true;
          break;
        }
      }
    }

    /// <summary>
    /// Fonction 5
    /// </summary>
    private void fct5ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Same rules as the function 1 handler, applied to function 5.
      switch (this.fct5ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
        {
          this.inputAFct5ComboBox.SelectedIndex = -1;
          this.inputBFct5ComboBox.SelectedIndex = -1;
          this.inputCFct5ComboBox.SelectedIndex = -1;
          this.inputABFct5Panel.Enabled = false;
          this.inputCFct5Panel.Enabled = false;
          this.pointPositionFct5Panel.Enabled = false;
          break;
        }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          this.inputCFct5ComboBox.SelectedIndex = -1;
          this.inputABFct5Panel.Enabled = true;
          this.inputCFct5Panel.Enabled = false;
          this.pointPositionFct5Panel.Enabled = true;
          break;
        }

        case ADD3:
        {
          this.inputABFct5Panel.Enabled = true;
          this.inputCFct5Panel.Enabled = true;
          this.pointPositionFct5Panel.Enabled = true;
          break;
        }

        // This branch also re-enables the decimal panel that "not used" disabled, while A, B and C
        // end up cleared as in mode 0.
        case ADD4:
        {
          this.inputAFct5ComboBox.SelectedIndex = -1;
          this.inputBFct5ComboBox.SelectedIndex = -1;
          this.inputCFct5ComboBox.SelectedIndex = -1;
          this.inputABFct5Panel.Enabled = false;
          this.inputCFct5Panel.Enabled = false;
          this.pointPositionFct5Panel.Enabled = true;
          break;
        }
      }
    }
    
    /// <summary>
    /// Fonction 6
    /// </summary>
    private void fct6ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Same rules as the function 1 handler, applied to function 6.
      switch (this.fct6ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
        {
          this.inputAFct6ComboBox.SelectedIndex = -1;
          this.inputBFct6ComboBox.SelectedIndex = -1;
          this.inputCFct6ComboBox.SelectedIndex = -1;
          this.inputABFct6Panel.Enabled = false;
          this.inputCFct6Panel.Enabled = false;
          this.pointPositionFct6Panel.Enabled = false;
          break;
        }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
        {
          this.inputCFct6ComboBox.SelectedIndex = -1;
          this.inputABFct6Panel.Enabled = true;
          this.inputCFct6Panel.Enabled = false;
          this.pointPositionFct6Panel.Enabled = true;
          break;
        }

        // No branch selects an operand; operand indexes other than -1 come only from the user,
        // InitControlValues or functionConfig_RESTORE.
        case ADD3:
        {
          this.inputABFct6Panel.Enabled = true;
          this.inputCFct6Panel.Enabled = true;
          this.pointPositionFct6Panel.Enabled = true;
          break;
        }

        case ADD4:
        {
          this.inputAFct6ComboBox.SelectedIndex = -1;
          this.inputBFct6ComboBox.SelectedIndex = -1;
          this.inputCFct6ComboBox.SelectedIndex = -1;
          this.inputABFct6Panel.Enabled = false;
          this.inputCFct6Panel.Enabled = false;
          this.pointPositionFct6Panel.Enabled = true;
          break;
        }
      }
    }

    #endregion

    #region === Evènements des combo des points position des fonctions ===

    /// <summary>
    /// Evolution de la valeur du point position fonction 1
    /// </summary>
    private void pointPositionFct1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Writes the index back as a standard numeric format string; for example, index 2 gives
      // "F2", which shows values as X.00. This also runs when InitControlValues or
      // functionConfig_RESTORE set the combo, so a reload writes the value it just read.
      function[0].FormattedValueDecimalsProperty.Update("F"+this.pointPositionFct1ComboBox.SelectedIndex.ToString());
    }

    /// <summary>
    /// Evolution de la valeur du point position fonction 2
    /// </summary>
    private void pointPositionFct2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Function 2 uses the same "F" plus index rule as function 1.
      function[1].FormattedValueDecimalsProperty.Update("F" + this.pointPositionFct2ComboBox.SelectedIndex.ToString());
    }

    /// <summary>
    /// Evolution de la valeur du point position fonction 3
    /// </summary>
    private void pointPositionFct3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The last item, X.0000, is index 4 and gives "F4", the most decimals the list offers.
      function[2].FormattedValueDecimalsProperty.Update("F" + this.pointPositionFct3ComboBox.SelectedIndex.ToString());
    }

    /// <summary>
    /// Evolution de la valeur du point position fonction 4
    /// </summary>
    private void pointPositionFct4ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // A SelectedIndex set from code raises this event even while pointPositionFct4Panel is
      // disabled, so loading a function that is "not used" still writes its decimals.
      function[3].FormattedValueDecimalsProperty.Update("F" + this.pointPositionFct4ComboBox.SelectedIndex.ToString());
    }

    /// <summary>
    /// Evolution de la valeur du point position fonction 5
    /// </summary>
    private void pointPositionFct5ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // For example, choosing X.0 (index 1) writes "F1", whose second character '1'
      // InitControlValues and functionConfig_RESTORE read back as index 1.
      function[4].FormattedValueDecimalsProperty.Update("F" + this.pointPositionFct5ComboBox.SelectedIndex.ToString());
    }

    /// <summary>
    /// Evolution de la valeur du point position fonction 6
    /// </summary>
    private void pointPositionFct6ComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The digit has to stay at position 1 of the written string, because that is the only
      // character read back when the combos are reloaded.
      function[5].FormattedValueDecimalsProperty.Update("F" + this.pointPositionFct6ComboBox.SelectedIndex.ToString());
    }

    #endregion

    #region === Evènements du bouton applicatifs ===

    /// <summary>
    /// Evènement Bouton Apply, envoi de la configuarion fonction
    /// </summary>
    private void applyButton_Click(object sender, EventArgs e)
    {
      // Nothing is written to the function objects unless every function has the operands its mode
      // needs.
      if (VerifyOperandsOfFunctions())
      {
        // Goes through the object built in InitializeIPWFCI rather than calling
        // functionConfig_APPLY directly, so it needs OnLoad to have run.
        functionConfigChanged.Apply();
      }
      else
      {
        // Shown instead of applying; the controls keep the user's edits so they can be corrected.
        MessageBox.Show(m_traduction.functionResources(TRANSLATIONS.Trad.function.ERROR_MISSING_OPERAND), m_traduction.functionResources(TRANSLATIONS.Trad.function.ID_WARNING), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// Evènement Bouton Synchronisation
    /// </summary>
    private void synchroButton_Click(object sender, EventArgs e)
    {
      // No check runs before this call; the combos can be overwritten with stored values even
      // while the user's edits are incomplete.
      functionConfigChanged.Restore();
    }
    #endregion

    /// <summary>
    /// Has no body in this class; being virtual, a derived class can give it one.
    /// </summary>
    public virtual void ApplyToAll()
    {
    }

    /// <summary>
    /// Also empty here and open to override.
    /// </summary>
    public virtual void CancelToAll()
    {

    }

    #region ActivityUI Members
    /// <summary>
    /// Starts as the system highlight colour; within this class only the HighlightColor property
    /// reads or writes it.
    /// </summary>
    Color highlightColor = SystemColors.Highlight;

    /// <summary>
    /// A plain get and set pair over highlightColor, with no event or redraw when it changes.
    /// </summary>
    public virtual Color HighlightColor
    {
      get
      {
        return highlightColor;
      }
      set
      {
        highlightColor = value;
      }
    }
    #endregion

    #region IValid Membres

    /// <summary>
    /// Raised through OnValidityChanged whenever the Valid setter receives a value different from
    /// the current one.
    /// </summary>
    public event EventHandler ValidityChanged;

    /// <summary>
    /// Starts true, and this class never assigns Valid, so it stays true unless a subclass sets it.
    /// </summary>
    bool isValid = true;

    /// <summary>
    /// Read-only for outside code; the protected setter limits changes to this class and its
    /// subclasses.
    /// </summary>
    public bool Valid
    {
      get
      {
        return isValid;
      }
      protected set
      {
        // Assigning the value it already holds raises nothing.
        if (isValid != value)
        {
          OnValidityChanged();
          isValid = value;
        }
      }
    }

    private void OnValidityChanged()
    {
      // Checks for subscribers first, because invoking an event with none attached would throw
      // NullReferenceException.
      if (ValidityChanged != null)
      {
        ValidityChanged(this, EventArgs.Empty);
      }
    }
    #endregion

    /// <summary>
    /// Unlike InitControlValues, each mode is set before its operands. The stored operands are
    /// therefore shown even where the mode handler has just cleared them, while the panels keep the
    /// enabled state the mode set. If a combo already shows the stored value, SelectedIndexChanged
    /// does not fire and its handler does not run again.
    /// </summary>
    private void functionConfig_RESTORE(object sender)
    {
      //Affectation des mode de calcul
      this.fct1ModeComboBox.SelectedIndex = Convert.ToInt32(function[0].functionMode.Value);
      // Convert.ToInt32 accepts whatever convertible type Value holds; a result outside 0..3 makes
      // the assignment throw ArgumentOutOfRangeException and stops the restore part-way through
      // the six functions.
      this.inputAFct1ComboBox.SelectedIndex = Convert.ToInt32(function[0].inputA.Value);
      this.inputBFct1ComboBox.SelectedIndex = Convert.ToInt32(function[0].inputB.Value);
      // Because the stored C is shown again even under a two-operand mode,
      // VerifyOperandsOfFunctions sees it selected and a following Apply writes it back unchanged.
      this.inputCFct1ComboBox.SelectedIndex = Convert.ToInt32(function[0].inputC.Value);
      //Affectation des points positions
      this.pointPositionFct1ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[0].FormattedValueDecimalsProperty.Value[1]);

      //Affectation des mode de calcul
      this.fct2ModeComboBox.SelectedIndex = Convert.ToInt32(function[1].functionMode.Value);
      // Functions 2 to 6 follow the same order: mode, then A, B and C, then decimals.
      this.inputAFct2ComboBox.SelectedIndex = Convert.ToInt32(function[1].inputA.Value);
      this.inputBFct2ComboBox.SelectedIndex = Convert.ToInt32(function[1].inputB.Value);
      this.inputCFct2ComboBox.SelectedIndex = Convert.ToInt32(function[1].inputC.Value);
      //Affectation des points positions
      this.pointPositionFct2ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[1].FormattedValueDecimalsProperty.Value[1]);

      //Affectation des mode de calcul
      this.fct3ModeComboBox.SelectedIndex = Convert.ToInt32(function[2].functionMode.Value);
      this.inputAFct3ComboBox.SelectedIndex = Convert.ToInt32(function[2].inputA.Value);
      this.inputBFct3ComboBox.SelectedIndex = Convert.ToInt32(function[2].inputB.Value);
      this.inputCFct3ComboBox.SelectedIndex = Convert.ToInt32(function[2].inputC.Value);
      //Affectation des points positions
      this.pointPositionFct3ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[2].FormattedValueDecimalsProperty.Value[1]);
      
      //Affectation des mode de calcul
      this.fct4ModeComboBox.SelectedIndex = Convert.ToInt32(function[3].functionMode.Value);
      this.inputAFct4ComboBox.SelectedIndex = Convert.ToInt32(function[3].inputA.Value);
      this.inputBFct4ComboBox.SelectedIndex = Convert.ToInt32(function[3].inputB.Value);
      this.inputCFct4ComboBox.SelectedIndex = Convert.ToInt32(function[3].inputC.Value);
      //Affectation des points positions
      this.pointPositionFct4ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[3].FormattedValueDecimalsProperty.Value[1]);

      //Affectation des mode de calcul
      this.fct5ModeComboBox.SelectedIndex = Convert.ToInt32(function[4].functionMode.Value);
      this.inputAFct5ComboBox.SelectedIndex = Convert.ToInt32(function[4].inputA.Value);
      this.inputBFct5ComboBox.SelectedIndex = Convert.ToInt32(function[4].inputB.Value);
      this.inputCFct5ComboBox.SelectedIndex = Convert.ToInt32(function[4].inputC.Value);
      //Affectation des points positions 
      this.pointPositionFct5ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[4].FormattedValueDecimalsProperty.Value[1]);

      //Affectation des mode de calcul
      this.fct6ModeComboBox.SelectedIndex = Convert.ToInt32(function[5].functionMode.Value);
      this.inputAFct6ComboBox.SelectedIndex = Convert.ToInt32(function[5].inputA.Value);
      this.inputBFct6ComboBox.SelectedIndex = Convert.ToInt32(function[5].inputB.Value);
      this.inputCFct6ComboBox.SelectedIndex = Convert.ToInt32(function[5].inputC.Value);
      //Affectation des points positions
      this.pointPositionFct6ComboBox.SelectedIndex = (int)char.GetNumericValue(this.function[5].FormattedValueDecimalsProperty.Value[1]);
    }

    /// <summary>
    /// Writes the controls into the shared function objects. The mode is always written, but an
    /// operand is written only when one is selected. An operand cleared to -1 by a mode handler
    /// therefore leaves the previously stored value in the object.
    /// </summary>
    private void functionConfig_APPLY(object sender)
    {
      //Affectations des modes fonctions
      this.function[0].functionMode.Update(this.fct1ModeComboBox.SelectedIndex);
      // For example, with A on the third input (index 2) and B cleared to -1, only inputA is
      // updated, to 2, and inputB keeps its stored value.
      if (this.inputAFct1ComboBox.SelectedIndex != -1) this.function[0].inputA.Update(this.inputAFct1ComboBox.SelectedIndex);
      if (this.inputBFct1ComboBox.SelectedIndex != -1) this.function[0].inputB.Update(this.inputBFct1ComboBox.SelectedIndex);
      if (this.inputCFct1ComboBox.SelectedIndex != -1) this.function[0].inputC.Update(this.inputCFct1ComboBox.SelectedIndex);

      // Functions 2 to 6 are written in the same pattern, mode first and then each selected
      // operand.
      this.function[1].functionMode.Update(this.fct2ModeComboBox.SelectedIndex);
      if (this.inputAFct2ComboBox.SelectedIndex != -1) this.function[1].inputA.Update(this.inputAFct2ComboBox.SelectedIndex);
      if (this.inputBFct2ComboBox.SelectedIndex != -1) this.function[1].inputB.Update(this.inputBFct2ComboBox.SelectedIndex);
      if (this.inputCFct2ComboBox.SelectedIndex != -1) this.function[1].inputC.Update(this.inputCFct2ComboBox.SelectedIndex);

      this.function[2].functionMode.Update(this.fct3ModeComboBox.SelectedIndex);
      if (this.inputAFct3ComboBox.SelectedIndex != -1) this.function[2].inputA.Update(this.inputAFct3ComboBox.SelectedIndex);
      if (this.inputBFct3ComboBox.SelectedIndex != -1) this.function[2].inputB.Update(this.inputBFct3ComboBox.SelectedIndex);
      if (this.inputCFct3ComboBox.SelectedIndex != -1) this.function[2].inputC.Update(this.inputCFct3ComboBox.SelectedIndex);

      this.function[3].functionMode.Update(this.fct4ModeComboBox.SelectedIndex);
      if (this.inputAFct4ComboBox.SelectedIndex != -1) this.function[3].inputA.Update(this.inputAFct4ComboBox.SelectedIndex);
      if (this.inputBFct4ComboBox.SelectedIndex != -1) this.function[3].inputB.Update(this.inputBFct4ComboBox.SelectedIndex);
      if (this.inputCFct4ComboBox.SelectedIndex != -1) this.function[3].inputC.Update(this.inputCFct4ComboBox.SelectedIndex);

      this.function[4].functionMode.Update(this.fct5ModeComboBox.SelectedIndex);
      if (this.inputAFct5ComboBox.SelectedIndex != -1) this.function[4].inputA.Update(this.inputAFct5ComboBox.SelectedIndex);
      if (this.inputBFct5ComboBox.SelectedIndex != -1) this.function[4].inputB.Update(this.inputBFct5ComboBox.SelectedIndex);
      if (this.inputCFct5ComboBox.SelectedIndex != -1) this.function[4].inputC.Update(this.inputCFct5ComboBox.SelectedIndex);

      this.function[5].functionMode.Update(this.fct6ModeComboBox.SelectedIndex);
      if (this.inputAFct6ComboBox.SelectedIndex != -1) this.function[5].inputA.Update(this.inputAFct6ComboBox.SelectedIndex);
      if (this.inputBFct6ComboBox.SelectedIndex != -1) this.function[5].inputB.Update(this.inputBFct6ComboBox.SelectedIndex);
      if (this.inputCFct6ComboBox.SelectedIndex != -1) this.function[5].inputC.Update(this.inputCFct6ComboBox.SelectedIndex);


      // The configuration is sent only while the device is online. Offline, the new values exist
      // only in the function objects.
      if(device.Online)
      {
        // Sent once after all six functions are written, so a single send follows the whole set of
        // updates.
        SendFunctionConfiguration();
      }
      
    }


    /// <summary>
    /// Returns false at the first function that fails. "Not used" and A+B+C+D need no operand, the
    /// two-operand modes need A and B, and A+B+C needs A, B and C.
    /// </summary>
    private bool VerifyOperandsOfFunctions()
    {
      //check for fonction 1
      switch (this.fct1ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
          {
            // "Not used" accepts whatever operands the combos show, including leftover ones.
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            // For example, A+B with A on the first input (index 0) and B at -1 returns false here,
            // and functions 2 to 6 are not checked.
            if ((this.inputAFct1ComboBox.SelectedIndex == -1) ||
                (this.inputBFct1ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct1ComboBox.SelectedIndex == -1) ||
                (this.inputBFct1ComboBox.SelectedIndex == -1) ||
                (this.inputCFct1ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        // No mode selected (-1) lands here, so every function must have a mode chosen before Apply
        // goes through.
        default:
          {
            return false;
          }
      }

      //check for fonction 2
      switch (this.fct2ModeComboBox.SelectedIndex)
      {
        // Function 2 goes through the same switch; checking in order only decides where the scan
        // stops, not the result.
        case FCT_NOT_USED:
          {
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            if ((this.inputAFct2ComboBox.SelectedIndex == -1) ||
                (this.inputBFct2ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct2ComboBox.SelectedIndex == -1) ||
                (this.inputBFct2ComboBox.SelectedIndex == -1) ||
                (this.inputCFct2ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        default:
          {
            return false;
          }
      }

      //check for fonction 3
      switch (this.fct3ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
          {
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            if ((this.inputAFct3ComboBox.SelectedIndex == -1) ||
                (this.inputBFct3ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct3ComboBox.SelectedIndex == -1) ||
                (this.inputBFct3ComboBox.SelectedIndex == -1) ||
                (this.inputCFct3ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        default:
          {
            return false;
          }
      }

      //check for fonction 4
      switch (this.fct4ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
          {
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            if ((this.inputAFct4ComboBox.SelectedIndex == -1) ||
                (this.inputBFct4ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct4ComboBox.SelectedIndex == -1) ||
                (this.inputBFct4ComboBox.SelectedIndex == -1) ||
                (this.inputCFct4ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        default:
          {
            return false;
          }
      }

      //check for fonction 5
      switch (this.fct5ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
          {
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            if ((this.inputAFct5ComboBox.SelectedIndex == -1) ||
                (this.inputBFct5ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct5ComboBox.SelectedIndex == -1) ||
                (this.inputBFct5ComboBox.SelectedIndex == -1) ||
                (this.inputCFct5ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        default:
          {
            return false;
          }
      }

      //check for fonction 6
      switch (this.fct6ModeComboBox.SelectedIndex)
      {
        case FCT_NOT_USED:
          {
            break;
          }

        case ADD2:
        case SUB:
        case DIV:
        case DIF:
          {
            if ((this.inputAFct6ComboBox.SelectedIndex == -1) ||
                (this.inputBFct6ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD3:
          {
            if ((this.inputAFct6ComboBox.SelectedIndex == -1) ||
                (this.inputBFct6ComboBox.SelectedIndex == -1) ||
                (this.inputCFct6ComboBox.SelectedIndex == -1))
            {
              return false;
            }
            break;
          }

        case ADD4:
          {
            break;
          }

        default:
          {
            return false;
          }
      }

      // Reached only when all six switches have ended in a break.
      return true;
    }

    /// <summary>
    /// Disposed by Dispose when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label productModelLabel;
    private System.Windows.Forms.Panel headerPanel;
    private System.Windows.Forms.Button applyButton;
    private System.Windows.Forms.Button synchroButton;
    private System.Windows.Forms.Label productSerialLabel;
    private System.Windows.Forms.Label productLabel;
    private System.Windows.Forms.Label firmwareVersionLabel;
    /// <summary>
    /// Holds the identity labels and the header panel with the Apply and Sync buttons.
    /// </summary>
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.GroupBox functionGroupBox;
    /// <summary>
    /// Contains the six function group boxes.
    /// </summary>
    private System.Windows.Forms.Panel functionPanel;
    private System.Windows.Forms.GroupBox function1GroupBox;
    /// <summary>
    /// Holds the A and B combos; the mode handler enables it for modes 1 to 5 and disables it for 0
    /// and 6.
    /// </summary>
    private System.Windows.Forms.Panel inputABFct1Panel;
    /// <summary>
    /// Holds the C combo; enabled only while the mode is A+B+C.
    /// </summary>
    private System.Windows.Forms.Panel inputCFct1Panel;
    private System.Windows.Forms.ComboBox inputCFct1ComboBox;
    private System.Windows.Forms.Label inputCFct1Label;
    private System.Windows.Forms.ComboBox inputBFct1ComboBox;
    private System.Windows.Forms.Label inputBFct1Label;
    private System.Windows.Forms.ComboBox inputAFct1ComboBox;
    private System.Windows.Forms.Label inputAFct1Label;
    /// <summary>
    /// Its SelectedIndex is the mode value read and written for function[0].
    /// </summary>
    private System.Windows.Forms.ComboBox fct1ModeComboBox;
    private System.Windows.Forms.Label function1ModeLabel;
    /// <summary>
    /// Disabled only while the mode is "not used".
    /// </summary>
    private System.Windows.Forms.Panel pointPositionFct1Panel;
    private System.Windows.Forms.Label pointPositionFct1Label;
    private System.Windows.Forms.ComboBox pointPositionFct1ComboBox;
    /// <summary>
    /// Functions 6 down to 2 repeat the function 1 layout, each bound to the function array element
    /// one below its number.
    /// </summary>
    private System.Windows.Forms.GroupBox function6GroupBox;
    private System.Windows.Forms.Panel pointPositionFct6Panel;
    private System.Windows.Forms.Label pointPositionFct6Label;
    private System.Windows.Forms.ComboBox pointPositionFct6ComboBox;
    private System.Windows.Forms.Panel inputCFct6Panel;
    private System.Windows.Forms.ComboBox inputCFct6ComboBox;
    private System.Windows.Forms.Label inputCFct6Label;
    private System.Windows.Forms.Panel inputABFct6Panel;
    private System.Windows.Forms.ComboBox inputBFct6ComboBox;
    private System.Windows.Forms.Label inputBFct6Label;
    private System.Windows.Forms.ComboBox inputAFct6ComboBox;
    private System.Windows.Forms.Label inputAFct6Label;
    private System.Windows.Forms.ComboBox fct6ModeComboBox;
    private System.Windows.Forms.Label function6ModeLabel;
    private System.Windows.Forms.GroupBox function5GroupBox;
    private System.Windows.Forms.Panel pointPositionFct5Panel;
    private System.Windows.Forms.Label pointPositionFct5Label;
    private System.Windows.Forms.ComboBox pointPositionFct5ComboBox;
    private System.Windows.Forms.Panel inputCFct5Panel;
    private System.Windows.Forms.ComboBox inputCFct5ComboBox;
    private System.Windows.Forms.Label inputCFct5Label;
    private System.Windows.Forms.Panel inputABFct5Panel;
    private System.Windows.Forms.ComboBox inputBFct5ComboBox;
    private System.Windows.Forms.Label inputBFct5Label;
    private System.Windows.Forms.ComboBox inputAFct5ComboBox;
    private System.Windows.Forms.Label inputAFct5Label;
    private System.Windows.Forms.ComboBox fct5ModeComboBox;
    private System.Windows.Forms.Label function5ModeLabel;
    private System.Windows.Forms.GroupBox function4GroupBox;
    private System.Windows.Forms.Panel pointPositionFct4Panel;
    private System.Windows.Forms.Label pointPositionFct4Label;
    private System.Windows.Forms.ComboBox pointPositionFct4ComboBox;
    private System.Windows.Forms.Panel inputCFct4Panel;
    private System.Windows.Forms.ComboBox inputCFct4ComboBox;
    private System.Windows.Forms.Label inputCFct4Label;
    private System.Windows.Forms.Panel inputABFct4Panel;
    private System.Windows.Forms.ComboBox inputBFct4ComboBox;
    private System.Windows.Forms.Label inputBFct4Label;
    private System.Windows.Forms.ComboBox inputAFct4ComboBox;
    private System.Windows.Forms.Label inputAFct4Label;
    private System.Windows.Forms.ComboBox fct4ModeComboBox;
    private System.Windows.Forms.Label function4ModeLabel;
    private System.Windows.Forms.GroupBox function3GroupBox;
    private System.Windows.Forms.Panel pointPositionFct3Panel;
    private System.Windows.Forms.Label pointPositionFct3Label;
    private System.Windows.Forms.ComboBox pointPositionFct3ComboBox;
    private System.Windows.Forms.Panel inputCFct3Panel;
    private System.Windows.Forms.ComboBox inputCFct3ComboBox;
    private System.Windows.Forms.Label inputCFct3Label;
    private System.Windows.Forms.Panel inputABFct3Panel;
    private System.Windows.Forms.ComboBox inputBFct3ComboBox;
    private System.Windows.Forms.Label inputBFct3Label;
    private System.Windows.Forms.ComboBox inputAFct3ComboBox;
    private System.Windows.Forms.Label inputAFct3Label;
    private System.Windows.Forms.ComboBox fct3ModeComboBox;
    private System.Windows.Forms.Label function3ModeLabel;
    private System.Windows.Forms.GroupBox function2GroupBox;
    private System.Windows.Forms.Panel pointPositionFct2Panel;
    private System.Windows.Forms.Label pointPositionFct2Label;
    private System.Windows.Forms.ComboBox pointPositionFct2ComboBox;
    private System.Windows.Forms.Panel inputCFct2Panel;
    private System.Windows.Forms.ComboBox inputCFct2ComboBox;
    private System.Windows.Forms.Label inputCFct2Label;
    private System.Windows.Forms.Panel inputABFct2Panel;
    private System.Windows.Forms.ComboBox inputBFct2ComboBox;
    private System.Windows.Forms.Label inputBFct2Label;
    private System.Windows.Forms.ComboBox inputAFct2ComboBox;
    private System.Windows.Forms.Label inputAFct2Label;
    private System.Windows.Forms.ComboBox fct2ModeComboBox;
    private System.Windows.Forms.Label function2ModeLabel;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // disposing is false when the call comes from a finalizer; the container is released only on
      // an explicit Dispose and only if it was created.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      // Always called, so the base class releases its own resources whether or not a container
      // existed.
      base.Dispose(disposing);
    }

    /// <summary>
    /// Only the mode and decimal combos get SelectedIndexChanged handlers; the operand combos have
    /// none. Every combo is a DropDownList, so SelectedIndex is its only value and -1 means nothing
    /// is selected.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZENRETIX_FunctionEditorUI));
            this.productModelLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.synchroButton = new System.Windows.Forms.Button();
            this.productSerialLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.firmwareVersionLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.functionGroupBox = new System.Windows.Forms.GroupBox();
            this.functionPanel = new System.Windows.Forms.Panel();
            this.function6GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct6Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct6Label = new System.Windows.Forms.Label();
            this.pointPositionFct6ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct6Panel = new System.Windows.Forms.Panel();
            this.inputCFct6ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct6Label = new System.Windows.Forms.Label();
            this.inputABFct6Panel = new System.Windows.Forms.Panel();
            this.inputBFct6ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct6Label = new System.Windows.Forms.Label();
            this.inputAFct6ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct6Label = new System.Windows.Forms.Label();
            this.fct6ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function6ModeLabel = new System.Windows.Forms.Label();
            this.function5GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct5Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct5Label = new System.Windows.Forms.Label();
            this.pointPositionFct5ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct5Panel = new System.Windows.Forms.Panel();
            this.inputCFct5ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct5Label = new System.Windows.Forms.Label();
            this.inputABFct5Panel = new System.Windows.Forms.Panel();
            this.inputBFct5ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct5Label = new System.Windows.Forms.Label();
            this.inputAFct5ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct5Label = new System.Windows.Forms.Label();
            this.fct5ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function5ModeLabel = new System.Windows.Forms.Label();
            this.function4GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct4Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct4Label = new System.Windows.Forms.Label();
            this.pointPositionFct4ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct4Panel = new System.Windows.Forms.Panel();
            this.inputCFct4ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct4Label = new System.Windows.Forms.Label();
            this.inputABFct4Panel = new System.Windows.Forms.Panel();
            this.inputBFct4ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct4Label = new System.Windows.Forms.Label();
            this.inputAFct4ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct4Label = new System.Windows.Forms.Label();
            this.fct4ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function4ModeLabel = new System.Windows.Forms.Label();
            this.function3GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct3Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct3Label = new System.Windows.Forms.Label();
            this.pointPositionFct3ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct3Panel = new System.Windows.Forms.Panel();
            this.inputCFct3ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct3Label = new System.Windows.Forms.Label();
            this.inputABFct3Panel = new System.Windows.Forms.Panel();
            this.inputBFct3ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct3Label = new System.Windows.Forms.Label();
            this.inputAFct3ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct3Label = new System.Windows.Forms.Label();
            this.fct3ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function3ModeLabel = new System.Windows.Forms.Label();
            this.function2GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct2Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct2Label = new System.Windows.Forms.Label();
            this.pointPositionFct2ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct2Panel = new System.Windows.Forms.Panel();
            this.inputCFct2ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct2Label = new System.Windows.Forms.Label();
            this.inputABFct2Panel = new System.Windows.Forms.Panel();
            this.inputBFct2ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct2Label = new System.Windows.Forms.Label();
            this.inputAFct2ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct2Label = new System.Windows.Forms.Label();
            this.fct2ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function2ModeLabel = new System.Windows.Forms.Label();
            this.function1GroupBox = new System.Windows.Forms.GroupBox();
            this.pointPositionFct1Panel = new System.Windows.Forms.Panel();
            this.pointPositionFct1Label = new System.Windows.Forms.Label();
            this.pointPositionFct1ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct1Panel = new System.Windows.Forms.Panel();
            this.inputCFct1ComboBox = new System.Windows.Forms.ComboBox();
            this.inputCFct1Label = new System.Windows.Forms.Label();
            this.inputABFct1Panel = new System.Windows.Forms.Panel();
            this.inputBFct1ComboBox = new System.Windows.Forms.ComboBox();
            this.inputBFct1Label = new System.Windows.Forms.Label();
            this.inputAFct1ComboBox = new System.Windows.Forms.ComboBox();
            this.inputAFct1Label = new System.Windows.Forms.Label();
            this.fct1ModeComboBox = new System.Windows.Forms.ComboBox();
            this.function1ModeLabel = new System.Windows.Forms.Label();
            this.headerPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.functionGroupBox.SuspendLayout();
            this.functionPanel.SuspendLayout();
            this.function6GroupBox.SuspendLayout();
            this.pointPositionFct6Panel.SuspendLayout();
            this.inputCFct6Panel.SuspendLayout();
            this.inputABFct6Panel.SuspendLayout();
            this.function5GroupBox.SuspendLayout();
            this.pointPositionFct5Panel.SuspendLayout();
            this.inputCFct5Panel.SuspendLayout();
            this.inputABFct5Panel.SuspendLayout();
            this.function4GroupBox.SuspendLayout();
            this.pointPositionFct4Panel.SuspendLayout();
            this.inputCFct4Panel.SuspendLayout();
            this.inputABFct4Panel.SuspendLayout();
            this.function3GroupBox.SuspendLayout();
            this.pointPositionFct3Panel.SuspendLayout();
            this.inputCFct3Panel.SuspendLayout();
            this.inputABFct3Panel.SuspendLayout();
            this.function2GroupBox.SuspendLayout();
            this.pointPositionFct2Panel.SuspendLayout();
            this.inputCFct2Panel.SuspendLayout();
            this.inputABFct2Panel.SuspendLayout();
            this.function1GroupBox.SuspendLayout();
            this.pointPositionFct1Panel.SuspendLayout();
            this.inputCFct1Panel.SuspendLayout();
            this.inputABFct1Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // productModelLabel
            // 
            resources.ApplyResources(this.productModelLabel, "productModelLabel");
            this.productModelLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productModelLabel.Name = "productModelLabel";
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.applyButton);
            this.headerPanel.Controls.Add(this.synchroButton);
            resources.ApplyResources(this.headerPanel, "headerPanel");
            this.headerPanel.Name = "headerPanel";
            // 
            // applyButton
            // 
            resources.ApplyResources(this.applyButton, "applyButton");
            this.applyButton.Name = "applyButton";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // synchroButton
            // 
            resources.ApplyResources(this.synchroButton, "synchroButton");
            this.synchroButton.Name = "synchroButton";
            this.synchroButton.UseVisualStyleBackColor = true;
            this.synchroButton.Click += new System.EventHandler(this.synchroButton_Click);
            // 
            // productSerialLabel
            // 
            resources.ApplyResources(this.productSerialLabel, "productSerialLabel");
            this.productSerialLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productSerialLabel.Name = "productSerialLabel";
            // 
            // productLabel
            // 
            resources.ApplyResources(this.productLabel, "productLabel");
            this.productLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.productLabel.Name = "productLabel";
            // 
            // firmwareVersionLabel
            // 
            resources.ApplyResources(this.firmwareVersionLabel, "firmwareVersionLabel");
            this.firmwareVersionLabel.ForeColor = System.Drawing.Color.DodgerBlue;
            this.firmwareVersionLabel.Name = "firmwareVersionLabel";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.firmwareVersionLabel);
            this.panel2.Controls.Add(this.productLabel);
            this.panel2.Controls.Add(this.productSerialLabel);
            this.panel2.Controls.Add(this.headerPanel);
            this.panel2.Controls.Add(this.productModelLabel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // functionGroupBox
            // 
            resources.ApplyResources(this.functionGroupBox, "functionGroupBox");
            this.functionGroupBox.Controls.Add(this.functionPanel);
            this.functionGroupBox.Name = "functionGroupBox";
            this.functionGroupBox.TabStop = false;
            // 
            // functionPanel
            // 
            resources.ApplyResources(this.functionPanel, "functionPanel");
            this.functionPanel.Controls.Add(this.function6GroupBox);
            this.functionPanel.Controls.Add(this.function5GroupBox);
            this.functionPanel.Controls.Add(this.function4GroupBox);
            this.functionPanel.Controls.Add(this.function3GroupBox);
            this.functionPanel.Controls.Add(this.function2GroupBox);
            this.functionPanel.Controls.Add(this.function1GroupBox);
            this.functionPanel.Name = "functionPanel";
            // 
            // function6GroupBox
            // 
            resources.ApplyResources(this.function6GroupBox, "function6GroupBox");
            this.function6GroupBox.Controls.Add(this.pointPositionFct6Panel);
            this.function6GroupBox.Controls.Add(this.inputCFct6Panel);
            this.function6GroupBox.Controls.Add(this.inputABFct6Panel);
            this.function6GroupBox.Controls.Add(this.fct6ModeComboBox);
            this.function6GroupBox.Controls.Add(this.function6ModeLabel);
            this.function6GroupBox.Name = "function6GroupBox";
            this.function6GroupBox.TabStop = false;
            // 
            // pointPositionFct6Panel
            // 
            this.pointPositionFct6Panel.Controls.Add(this.pointPositionFct6Label);
            this.pointPositionFct6Panel.Controls.Add(this.pointPositionFct6ComboBox);
            resources.ApplyResources(this.pointPositionFct6Panel, "pointPositionFct6Panel");
            this.pointPositionFct6Panel.Name = "pointPositionFct6Panel";
            // 
            // pointPositionFct6Label
            // 
            resources.ApplyResources(this.pointPositionFct6Label, "pointPositionFct6Label");
            this.pointPositionFct6Label.Name = "pointPositionFct6Label";
            // 
            // pointPositionFct6ComboBox
            // 
            this.pointPositionFct6ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct6ComboBox, "pointPositionFct6ComboBox");
            this.pointPositionFct6ComboBox.FormattingEnabled = true;
            this.pointPositionFct6ComboBox.Name = "pointPositionFct6ComboBox";
            this.pointPositionFct6ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct6ComboBox_SelectedIndexChanged);
            // 
            // inputCFct6Panel
            // 
            this.inputCFct6Panel.Controls.Add(this.inputCFct6ComboBox);
            this.inputCFct6Panel.Controls.Add(this.inputCFct6Label);
            resources.ApplyResources(this.inputCFct6Panel, "inputCFct6Panel");
            this.inputCFct6Panel.Name = "inputCFct6Panel";
            // 
            // inputCFct6ComboBox
            // 
            this.inputCFct6ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct6ComboBox, "inputCFct6ComboBox");
            this.inputCFct6ComboBox.FormattingEnabled = true;
            this.inputCFct6ComboBox.Name = "inputCFct6ComboBox";
            // 
            // inputCFct6Label
            // 
            resources.ApplyResources(this.inputCFct6Label, "inputCFct6Label");
            this.inputCFct6Label.Name = "inputCFct6Label";
            // 
            // inputABFct6Panel
            // 
            this.inputABFct6Panel.Controls.Add(this.inputBFct6ComboBox);
            this.inputABFct6Panel.Controls.Add(this.inputBFct6Label);
            this.inputABFct6Panel.Controls.Add(this.inputAFct6ComboBox);
            this.inputABFct6Panel.Controls.Add(this.inputAFct6Label);
            resources.ApplyResources(this.inputABFct6Panel, "inputABFct6Panel");
            this.inputABFct6Panel.Name = "inputABFct6Panel";
            // 
            // inputBFct6ComboBox
            // 
            this.inputBFct6ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct6ComboBox, "inputBFct6ComboBox");
            this.inputBFct6ComboBox.FormattingEnabled = true;
            this.inputBFct6ComboBox.Name = "inputBFct6ComboBox";
            // 
            // inputBFct6Label
            // 
            resources.ApplyResources(this.inputBFct6Label, "inputBFct6Label");
            this.inputBFct6Label.Name = "inputBFct6Label";
            // 
            // inputAFct6ComboBox
            // 
            this.inputAFct6ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct6ComboBox, "inputAFct6ComboBox");
            this.inputAFct6ComboBox.FormattingEnabled = true;
            this.inputAFct6ComboBox.Name = "inputAFct6ComboBox";
            // 
            // inputAFct6Label
            // 
            resources.ApplyResources(this.inputAFct6Label, "inputAFct6Label");
            this.inputAFct6Label.Name = "inputAFct6Label";
            // 
            // fct6ModeComboBox
            // 
            this.fct6ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct6ModeComboBox, "fct6ModeComboBox");
            this.fct6ModeComboBox.FormattingEnabled = true;
            this.fct6ModeComboBox.Name = "fct6ModeComboBox";
            this.fct6ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct6ModeComboBox_SelectedIndexChanged);
            // 
            // function6ModeLabel
            // 
            resources.ApplyResources(this.function6ModeLabel, "function6ModeLabel");
            this.function6ModeLabel.Name = "function6ModeLabel";
            // 
            // function5GroupBox
            // 
            resources.ApplyResources(this.function5GroupBox, "function5GroupBox");
            this.function5GroupBox.Controls.Add(this.pointPositionFct5Panel);
            this.function5GroupBox.Controls.Add(this.inputCFct5Panel);
            this.function5GroupBox.Controls.Add(this.inputABFct5Panel);
            this.function5GroupBox.Controls.Add(this.fct5ModeComboBox);
            this.function5GroupBox.Controls.Add(this.function5ModeLabel);
            this.function5GroupBox.Name = "function5GroupBox";
            this.function5GroupBox.TabStop = false;
            // 
            // pointPositionFct5Panel
            // 
            this.pointPositionFct5Panel.Controls.Add(this.pointPositionFct5Label);
            this.pointPositionFct5Panel.Controls.Add(this.pointPositionFct5ComboBox);
            resources.ApplyResources(this.pointPositionFct5Panel, "pointPositionFct5Panel");
            this.pointPositionFct5Panel.Name = "pointPositionFct5Panel";
            // 
            // pointPositionFct5Label
            // 
            resources.ApplyResources(this.pointPositionFct5Label, "pointPositionFct5Label");
            this.pointPositionFct5Label.Name = "pointPositionFct5Label";
            // 
            // pointPositionFct5ComboBox
            // 
            this.pointPositionFct5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct5ComboBox, "pointPositionFct5ComboBox");
            this.pointPositionFct5ComboBox.FormattingEnabled = true;
            this.pointPositionFct5ComboBox.Name = "pointPositionFct5ComboBox";
            this.pointPositionFct5ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct5ComboBox_SelectedIndexChanged);
            // 
            // inputCFct5Panel
            // 
            this.inputCFct5Panel.Controls.Add(this.inputCFct5ComboBox);
            this.inputCFct5Panel.Controls.Add(this.inputCFct5Label);
            resources.ApplyResources(this.inputCFct5Panel, "inputCFct5Panel");
            this.inputCFct5Panel.Name = "inputCFct5Panel";
            // 
            // inputCFct5ComboBox
            // 
            this.inputCFct5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct5ComboBox, "inputCFct5ComboBox");
            this.inputCFct5ComboBox.FormattingEnabled = true;
            this.inputCFct5ComboBox.Name = "inputCFct5ComboBox";
            // 
            // inputCFct5Label
            // 
            resources.ApplyResources(this.inputCFct5Label, "inputCFct5Label");
            this.inputCFct5Label.Name = "inputCFct5Label";
            // 
            // inputABFct5Panel
            // 
            this.inputABFct5Panel.Controls.Add(this.inputBFct5ComboBox);
            this.inputABFct5Panel.Controls.Add(this.inputBFct5Label);
            this.inputABFct5Panel.Controls.Add(this.inputAFct5ComboBox);
            this.inputABFct5Panel.Controls.Add(this.inputAFct5Label);
            resources.ApplyResources(this.inputABFct5Panel, "inputABFct5Panel");
            this.inputABFct5Panel.Name = "inputABFct5Panel";
            // 
            // inputBFct5ComboBox
            // 
            this.inputBFct5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct5ComboBox, "inputBFct5ComboBox");
            this.inputBFct5ComboBox.FormattingEnabled = true;
            this.inputBFct5ComboBox.Name = "inputBFct5ComboBox";
            // 
            // inputBFct5Label
            // 
            resources.ApplyResources(this.inputBFct5Label, "inputBFct5Label");
            this.inputBFct5Label.Name = "inputBFct5Label";
            // 
            // inputAFct5ComboBox
            // 
            this.inputAFct5ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct5ComboBox, "inputAFct5ComboBox");
            this.inputAFct5ComboBox.FormattingEnabled = true;
            this.inputAFct5ComboBox.Name = "inputAFct5ComboBox";
            // 
            // inputAFct5Label
            // 
            resources.ApplyResources(this.inputAFct5Label, "inputAFct5Label");
            this.inputAFct5Label.Name = "inputAFct5Label";
            // 
            // fct5ModeComboBox
            // 
            this.fct5ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct5ModeComboBox, "fct5ModeComboBox");
            this.fct5ModeComboBox.FormattingEnabled = true;
            this.fct5ModeComboBox.Name = "fct5ModeComboBox";
            this.fct5ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct5ModeComboBox_SelectedIndexChanged);
            // 
            // function5ModeLabel
            // 
            resources.ApplyResources(this.function5ModeLabel, "function5ModeLabel");
            this.function5ModeLabel.Name = "function5ModeLabel";
            // 
            // function4GroupBox
            // 
            resources.ApplyResources(this.function4GroupBox, "function4GroupBox");
            this.function4GroupBox.Controls.Add(this.pointPositionFct4Panel);
            this.function4GroupBox.Controls.Add(this.inputCFct4Panel);
            this.function4GroupBox.Controls.Add(this.inputABFct4Panel);
            this.function4GroupBox.Controls.Add(this.fct4ModeComboBox);
            this.function4GroupBox.Controls.Add(this.function4ModeLabel);
            this.function4GroupBox.Name = "function4GroupBox";
            this.function4GroupBox.TabStop = false;
            // 
            // pointPositionFct4Panel
            // 
            this.pointPositionFct4Panel.Controls.Add(this.pointPositionFct4Label);
            this.pointPositionFct4Panel.Controls.Add(this.pointPositionFct4ComboBox);
            resources.ApplyResources(this.pointPositionFct4Panel, "pointPositionFct4Panel");
            this.pointPositionFct4Panel.Name = "pointPositionFct4Panel";
            // 
            // pointPositionFct4Label
            // 
            resources.ApplyResources(this.pointPositionFct4Label, "pointPositionFct4Label");
            this.pointPositionFct4Label.Name = "pointPositionFct4Label";
            // 
            // pointPositionFct4ComboBox
            // 
            this.pointPositionFct4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct4ComboBox, "pointPositionFct4ComboBox");
            this.pointPositionFct4ComboBox.FormattingEnabled = true;
            this.pointPositionFct4ComboBox.Name = "pointPositionFct4ComboBox";
            this.pointPositionFct4ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct4ComboBox_SelectedIndexChanged);
            // 
            // inputCFct4Panel
            // 
            this.inputCFct4Panel.Controls.Add(this.inputCFct4ComboBox);
            this.inputCFct4Panel.Controls.Add(this.inputCFct4Label);
            resources.ApplyResources(this.inputCFct4Panel, "inputCFct4Panel");
            this.inputCFct4Panel.Name = "inputCFct4Panel";
            // 
            // inputCFct4ComboBox
            // 
            this.inputCFct4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct4ComboBox, "inputCFct4ComboBox");
            this.inputCFct4ComboBox.FormattingEnabled = true;
            this.inputCFct4ComboBox.Name = "inputCFct4ComboBox";
            // 
            // inputCFct4Label
            // 
            resources.ApplyResources(this.inputCFct4Label, "inputCFct4Label");
            this.inputCFct4Label.Name = "inputCFct4Label";
            // 
            // inputABFct4Panel
            // 
            this.inputABFct4Panel.Controls.Add(this.inputBFct4ComboBox);
            this.inputABFct4Panel.Controls.Add(this.inputBFct4Label);
            this.inputABFct4Panel.Controls.Add(this.inputAFct4ComboBox);
            this.inputABFct4Panel.Controls.Add(this.inputAFct4Label);
            resources.ApplyResources(this.inputABFct4Panel, "inputABFct4Panel");
            this.inputABFct4Panel.Name = "inputABFct4Panel";
            // 
            // inputBFct4ComboBox
            // 
            this.inputBFct4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct4ComboBox, "inputBFct4ComboBox");
            this.inputBFct4ComboBox.FormattingEnabled = true;
            this.inputBFct4ComboBox.Name = "inputBFct4ComboBox";
            // 
            // inputBFct4Label
            // 
            resources.ApplyResources(this.inputBFct4Label, "inputBFct4Label");
            this.inputBFct4Label.Name = "inputBFct4Label";
            // 
            // inputAFct4ComboBox
            // 
            this.inputAFct4ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct4ComboBox, "inputAFct4ComboBox");
            this.inputAFct4ComboBox.FormattingEnabled = true;
            this.inputAFct4ComboBox.Name = "inputAFct4ComboBox";
            // 
            // inputAFct4Label
            // 
            resources.ApplyResources(this.inputAFct4Label, "inputAFct4Label");
            this.inputAFct4Label.Name = "inputAFct4Label";
            // 
            // fct4ModeComboBox
            // 
            this.fct4ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct4ModeComboBox, "fct4ModeComboBox");
            this.fct4ModeComboBox.FormattingEnabled = true;
            this.fct4ModeComboBox.Name = "fct4ModeComboBox";
            this.fct4ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct4ModeComboBox_SelectedIndexChanged);
            // 
            // function4ModeLabel
            // 
            resources.ApplyResources(this.function4ModeLabel, "function4ModeLabel");
            this.function4ModeLabel.Name = "function4ModeLabel";
            // 
            // function3GroupBox
            // 
            resources.ApplyResources(this.function3GroupBox, "function3GroupBox");
            this.function3GroupBox.Controls.Add(this.pointPositionFct3Panel);
            this.function3GroupBox.Controls.Add(this.inputCFct3Panel);
            this.function3GroupBox.Controls.Add(this.inputABFct3Panel);
            this.function3GroupBox.Controls.Add(this.fct3ModeComboBox);
            this.function3GroupBox.Controls.Add(this.function3ModeLabel);
            this.function3GroupBox.Name = "function3GroupBox";
            this.function3GroupBox.TabStop = false;
            // 
            // pointPositionFct3Panel
            // 
            this.pointPositionFct3Panel.Controls.Add(this.pointPositionFct3Label);
            this.pointPositionFct3Panel.Controls.Add(this.pointPositionFct3ComboBox);
            resources.ApplyResources(this.pointPositionFct3Panel, "pointPositionFct3Panel");
            this.pointPositionFct3Panel.Name = "pointPositionFct3Panel";
            // 
            // pointPositionFct3Label
            // 
            resources.ApplyResources(this.pointPositionFct3Label, "pointPositionFct3Label");
            this.pointPositionFct3Label.Name = "pointPositionFct3Label";
            // 
            // pointPositionFct3ComboBox
            // 
            this.pointPositionFct3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct3ComboBox, "pointPositionFct3ComboBox");
            this.pointPositionFct3ComboBox.FormattingEnabled = true;
            this.pointPositionFct3ComboBox.Name = "pointPositionFct3ComboBox";
            this.pointPositionFct3ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct3ComboBox_SelectedIndexChanged);
            // 
            // inputCFct3Panel
            // 
            this.inputCFct3Panel.Controls.Add(this.inputCFct3ComboBox);
            this.inputCFct3Panel.Controls.Add(this.inputCFct3Label);
            resources.ApplyResources(this.inputCFct3Panel, "inputCFct3Panel");
            this.inputCFct3Panel.Name = "inputCFct3Panel";
            // 
            // inputCFct3ComboBox
            // 
            this.inputCFct3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct3ComboBox, "inputCFct3ComboBox");
            this.inputCFct3ComboBox.FormattingEnabled = true;
            this.inputCFct3ComboBox.Name = "inputCFct3ComboBox";
            // 
            // inputCFct3Label
            // 
            resources.ApplyResources(this.inputCFct3Label, "inputCFct3Label");
            this.inputCFct3Label.Name = "inputCFct3Label";
            // 
            // inputABFct3Panel
            // 
            this.inputABFct3Panel.Controls.Add(this.inputBFct3ComboBox);
            this.inputABFct3Panel.Controls.Add(this.inputBFct3Label);
            this.inputABFct3Panel.Controls.Add(this.inputAFct3ComboBox);
            this.inputABFct3Panel.Controls.Add(this.inputAFct3Label);
            resources.ApplyResources(this.inputABFct3Panel, "inputABFct3Panel");
            this.inputABFct3Panel.Name = "inputABFct3Panel";
            // 
            // inputBFct3ComboBox
            // 
            this.inputBFct3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct3ComboBox, "inputBFct3ComboBox");
            this.inputBFct3ComboBox.FormattingEnabled = true;
            this.inputBFct3ComboBox.Name = "inputBFct3ComboBox";
            // 
            // inputBFct3Label
            // 
            resources.ApplyResources(this.inputBFct3Label, "inputBFct3Label");
            this.inputBFct3Label.Name = "inputBFct3Label";
            // 
            // inputAFct3ComboBox
            // 
            this.inputAFct3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct3ComboBox, "inputAFct3ComboBox");
            this.inputAFct3ComboBox.FormattingEnabled = true;
            this.inputAFct3ComboBox.Name = "inputAFct3ComboBox";
            // 
            // inputAFct3Label
            // 
            resources.ApplyResources(this.inputAFct3Label, "inputAFct3Label");
            this.inputAFct3Label.Name = "inputAFct3Label";
            // 
            // fct3ModeComboBox
            // 
            this.fct3ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct3ModeComboBox, "fct3ModeComboBox");
            this.fct3ModeComboBox.FormattingEnabled = true;
            this.fct3ModeComboBox.Name = "fct3ModeComboBox";
            this.fct3ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct3ModeComboBox_SelectedIndexChanged);
            // 
            // function3ModeLabel
            // 
            resources.ApplyResources(this.function3ModeLabel, "function3ModeLabel");
            this.function3ModeLabel.Name = "function3ModeLabel";
            // 
            // function2GroupBox
            // 
            resources.ApplyResources(this.function2GroupBox, "function2GroupBox");
            this.function2GroupBox.Controls.Add(this.pointPositionFct2Panel);
            this.function2GroupBox.Controls.Add(this.inputCFct2Panel);
            this.function2GroupBox.Controls.Add(this.inputABFct2Panel);
            this.function2GroupBox.Controls.Add(this.fct2ModeComboBox);
            this.function2GroupBox.Controls.Add(this.function2ModeLabel);
            this.function2GroupBox.Name = "function2GroupBox";
            this.function2GroupBox.TabStop = false;
            // 
            // pointPositionFct2Panel
            // 
            this.pointPositionFct2Panel.Controls.Add(this.pointPositionFct2Label);
            this.pointPositionFct2Panel.Controls.Add(this.pointPositionFct2ComboBox);
            resources.ApplyResources(this.pointPositionFct2Panel, "pointPositionFct2Panel");
            this.pointPositionFct2Panel.Name = "pointPositionFct2Panel";
            // 
            // pointPositionFct2Label
            // 
            resources.ApplyResources(this.pointPositionFct2Label, "pointPositionFct2Label");
            this.pointPositionFct2Label.Name = "pointPositionFct2Label";
            // 
            // pointPositionFct2ComboBox
            // 
            this.pointPositionFct2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct2ComboBox, "pointPositionFct2ComboBox");
            this.pointPositionFct2ComboBox.FormattingEnabled = true;
            this.pointPositionFct2ComboBox.Name = "pointPositionFct2ComboBox";
            this.pointPositionFct2ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct2ComboBox_SelectedIndexChanged);
            // 
            // inputCFct2Panel
            // 
            this.inputCFct2Panel.Controls.Add(this.inputCFct2ComboBox);
            this.inputCFct2Panel.Controls.Add(this.inputCFct2Label);
            resources.ApplyResources(this.inputCFct2Panel, "inputCFct2Panel");
            this.inputCFct2Panel.Name = "inputCFct2Panel";
            // 
            // inputCFct2ComboBox
            // 
            this.inputCFct2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct2ComboBox, "inputCFct2ComboBox");
            this.inputCFct2ComboBox.FormattingEnabled = true;
            this.inputCFct2ComboBox.Name = "inputCFct2ComboBox";
            // 
            // inputCFct2Label
            // 
            resources.ApplyResources(this.inputCFct2Label, "inputCFct2Label");
            this.inputCFct2Label.Name = "inputCFct2Label";
            // 
            // inputABFct2Panel
            // 
            this.inputABFct2Panel.Controls.Add(this.inputBFct2ComboBox);
            this.inputABFct2Panel.Controls.Add(this.inputBFct2Label);
            this.inputABFct2Panel.Controls.Add(this.inputAFct2ComboBox);
            this.inputABFct2Panel.Controls.Add(this.inputAFct2Label);
            resources.ApplyResources(this.inputABFct2Panel, "inputABFct2Panel");
            this.inputABFct2Panel.Name = "inputABFct2Panel";
            // 
            // inputBFct2ComboBox
            // 
            this.inputBFct2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct2ComboBox, "inputBFct2ComboBox");
            this.inputBFct2ComboBox.FormattingEnabled = true;
            this.inputBFct2ComboBox.Name = "inputBFct2ComboBox";
            // 
            // inputBFct2Label
            // 
            resources.ApplyResources(this.inputBFct2Label, "inputBFct2Label");
            this.inputBFct2Label.Name = "inputBFct2Label";
            // 
            // inputAFct2ComboBox
            // 
            this.inputAFct2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct2ComboBox, "inputAFct2ComboBox");
            this.inputAFct2ComboBox.FormattingEnabled = true;
            this.inputAFct2ComboBox.Name = "inputAFct2ComboBox";
            // 
            // inputAFct2Label
            // 
            resources.ApplyResources(this.inputAFct2Label, "inputAFct2Label");
            this.inputAFct2Label.Name = "inputAFct2Label";
            // 
            // fct2ModeComboBox
            // 
            this.fct2ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct2ModeComboBox, "fct2ModeComboBox");
            this.fct2ModeComboBox.FormattingEnabled = true;
            this.fct2ModeComboBox.Name = "fct2ModeComboBox";
            this.fct2ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct2ModeComboBox_SelectedIndexChanged);
            // 
            // function2ModeLabel
            // 
            resources.ApplyResources(this.function2ModeLabel, "function2ModeLabel");
            this.function2ModeLabel.Name = "function2ModeLabel";
            // 
            // function1GroupBox
            // 
            resources.ApplyResources(this.function1GroupBox, "function1GroupBox");
            this.function1GroupBox.Controls.Add(this.pointPositionFct1Panel);
            this.function1GroupBox.Controls.Add(this.inputCFct1Panel);
            this.function1GroupBox.Controls.Add(this.inputABFct1Panel);
            this.function1GroupBox.Controls.Add(this.fct1ModeComboBox);
            this.function1GroupBox.Controls.Add(this.function1ModeLabel);
            this.function1GroupBox.Name = "function1GroupBox";
            this.function1GroupBox.TabStop = false;
            // 
            // pointPositionFct1Panel
            // 
            this.pointPositionFct1Panel.Controls.Add(this.pointPositionFct1Label);
            this.pointPositionFct1Panel.Controls.Add(this.pointPositionFct1ComboBox);
            resources.ApplyResources(this.pointPositionFct1Panel, "pointPositionFct1Panel");
            this.pointPositionFct1Panel.Name = "pointPositionFct1Panel";
            // 
            // pointPositionFct1Label
            // 
            resources.ApplyResources(this.pointPositionFct1Label, "pointPositionFct1Label");
            this.pointPositionFct1Label.Name = "pointPositionFct1Label";
            // 
            // pointPositionFct1ComboBox
            // 
            this.pointPositionFct1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.pointPositionFct1ComboBox, "pointPositionFct1ComboBox");
            this.pointPositionFct1ComboBox.FormattingEnabled = true;
            this.pointPositionFct1ComboBox.Name = "pointPositionFct1ComboBox";
            this.pointPositionFct1ComboBox.SelectedIndexChanged += new System.EventHandler(this.pointPositionFct1ComboBox_SelectedIndexChanged);
            // 
            // inputCFct1Panel
            // 
            this.inputCFct1Panel.Controls.Add(this.inputCFct1ComboBox);
            this.inputCFct1Panel.Controls.Add(this.inputCFct1Label);
            resources.ApplyResources(this.inputCFct1Panel, "inputCFct1Panel");
            this.inputCFct1Panel.Name = "inputCFct1Panel";
            // 
            // inputCFct1ComboBox
            // 
            this.inputCFct1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputCFct1ComboBox, "inputCFct1ComboBox");
            this.inputCFct1ComboBox.FormattingEnabled = true;
            this.inputCFct1ComboBox.Name = "inputCFct1ComboBox";
            // 
            // inputCFct1Label
            // 
            resources.ApplyResources(this.inputCFct1Label, "inputCFct1Label");
            this.inputCFct1Label.Name = "inputCFct1Label";
            // 
            // inputABFct1Panel
            // 
            this.inputABFct1Panel.Controls.Add(this.inputBFct1ComboBox);
            this.inputABFct1Panel.Controls.Add(this.inputBFct1Label);
            this.inputABFct1Panel.Controls.Add(this.inputAFct1ComboBox);
            this.inputABFct1Panel.Controls.Add(this.inputAFct1Label);
            resources.ApplyResources(this.inputABFct1Panel, "inputABFct1Panel");
            this.inputABFct1Panel.Name = "inputABFct1Panel";
            // 
            // inputBFct1ComboBox
            // 
            this.inputBFct1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputBFct1ComboBox, "inputBFct1ComboBox");
            this.inputBFct1ComboBox.FormattingEnabled = true;
            this.inputBFct1ComboBox.Name = "inputBFct1ComboBox";
            // 
            // inputBFct1Label
            // 
            resources.ApplyResources(this.inputBFct1Label, "inputBFct1Label");
            this.inputBFct1Label.Name = "inputBFct1Label";
            // 
            // inputAFct1ComboBox
            // 
            this.inputAFct1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputAFct1ComboBox, "inputAFct1ComboBox");
            this.inputAFct1ComboBox.FormattingEnabled = true;
            this.inputAFct1ComboBox.Name = "inputAFct1ComboBox";
            // 
            // inputAFct1Label
            // 
            resources.ApplyResources(this.inputAFct1Label, "inputAFct1Label");
            this.inputAFct1Label.Name = "inputAFct1Label";
            // 
            // fct1ModeComboBox
            // 
            this.fct1ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.fct1ModeComboBox, "fct1ModeComboBox");
            this.fct1ModeComboBox.FormattingEnabled = true;
            this.fct1ModeComboBox.Name = "fct1ModeComboBox";
            this.fct1ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.fct1ModeComboBox_SelectedIndexChanged);
            // 
            // function1ModeLabel
            // 
            resources.ApplyResources(this.function1ModeLabel, "function1ModeLabel");
            this.function1ModeLabel.Name = "function1ModeLabel";
            // 
            // ZENRETIX_FunctionEditorUI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.functionGroupBox);
            this.Name = "ZENRETIX_FunctionEditorUI";
            this.headerPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.functionGroupBox.ResumeLayout(false);
            this.functionPanel.ResumeLayout(false);
            this.functionPanel.PerformLayout();
            this.function6GroupBox.ResumeLayout(false);
            this.function6GroupBox.PerformLayout();
            this.pointPositionFct6Panel.ResumeLayout(false);
            this.pointPositionFct6Panel.PerformLayout();
            this.inputCFct6Panel.ResumeLayout(false);
            this.inputCFct6Panel.PerformLayout();
            this.inputABFct6Panel.ResumeLayout(false);
            this.inputABFct6Panel.PerformLayout();
            this.function5GroupBox.ResumeLayout(false);
            this.function5GroupBox.PerformLayout();
            this.pointPositionFct5Panel.ResumeLayout(false);
            this.pointPositionFct5Panel.PerformLayout();
            this.inputCFct5Panel.ResumeLayout(false);
            this.inputCFct5Panel.PerformLayout();
            this.inputABFct5Panel.ResumeLayout(false);
            this.inputABFct5Panel.PerformLayout();
            this.function4GroupBox.ResumeLayout(false);
            this.function4GroupBox.PerformLayout();
            this.pointPositionFct4Panel.ResumeLayout(false);
            this.pointPositionFct4Panel.PerformLayout();
            this.inputCFct4Panel.ResumeLayout(false);
            this.inputCFct4Panel.PerformLayout();
            this.inputABFct4Panel.ResumeLayout(false);
            this.inputABFct4Panel.PerformLayout();
            this.function3GroupBox.ResumeLayout(false);
            this.function3GroupBox.PerformLayout();
            this.pointPositionFct3Panel.ResumeLayout(false);
            this.pointPositionFct3Panel.PerformLayout();
            this.inputCFct3Panel.ResumeLayout(false);
            this.inputCFct3Panel.PerformLayout();
            this.inputABFct3Panel.ResumeLayout(false);
            this.inputABFct3Panel.PerformLayout();
            this.function2GroupBox.ResumeLayout(false);
            this.function2GroupBox.PerformLayout();
            this.pointPositionFct2Panel.ResumeLayout(false);
            this.pointPositionFct2Panel.PerformLayout();
            this.inputCFct2Panel.ResumeLayout(false);
            this.inputCFct2Panel.PerformLayout();
            this.inputABFct2Panel.ResumeLayout(false);
            this.inputABFct2Panel.PerformLayout();
            this.function1GroupBox.ResumeLayout(false);
            this.function1GroupBox.PerformLayout();
            this.pointPositionFct1Panel.ResumeLayout(false);
            this.pointPositionFct1Panel.PerformLayout();
            this.inputCFct1Panel.ResumeLayout(false);
            this.inputCFct1Panel.PerformLayout();
            this.inputABFct1Panel.ResumeLayout(false);
            this.inputABFct1Panel.PerformLayout();
            this.ResumeLayout(false);

    }
  }
}
