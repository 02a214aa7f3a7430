using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DrareNo.SETLINE2 {
	/// <summary>
	/// Base class for configuration controls in SETLINE2.
	/// </summary>
	public class ConfigurationPanel : UserControl {
    /// <summary>
    /// At first, this value should be overloaded by derived type.
    /// Example: "Lenses Management". If you need to customize title,
    /// please modify the DisplayTitle property.
    /// </summary>
    public virtual string InternalTitle
    {
      get { return "Untitled"; }
    }

    /// <summary>
    /// Display title should provide partial display of the option set name.
    /// For instance, if this option sets represent a camera, the name could
    /// be "This system camera has a resolution of ...". However, the title
    /// should be short such as "Sensor resolution". You should rely on
    /// framework.TextTreatment class to carry your treatment on title.
    /// </summary>
    public virtual string DisplayTitle {
      get { return InternalTitle; }
    }

    readonly List<IPWFCI> optionSets = new List<IPWFCI>();
    private bool synchronized = true;

    void SetSynchronized(bool b) {
      if (this.synchronized != b) {
        this.synchronized = b;
        OnSynchronizedChanged();
      }
    }

    /// <summary>
    /// Is this panel in sync with its OptionSets?
    /// </summary>
    protected internal virtual bool Synchronized
    {
      get { return synchronized; }
    }

    /// <summary>
    /// Called when the synchronized property changes.
    /// </summary>
    protected virtual void OnSynchronizedChanged()
    {
    }

		/// <summary>
		/// Duplicates are ignored; a new set is restored to its stored values and left disabled
		/// until Enable.
		/// </summary>
		protected void Add(IPWFCI set) {
			if (!optionSets.Contains(set)) {
				optionSets.Add(set);
				set.Restore();
				set.Disable();
			}
		}

		protected void Remove(IPWFCI set) {
			if (optionSets.Contains(set)) {
				optionSets.Remove(set);
				set.Disable();
			}
		}

    public virtual void Validate(PropertyStub io) {
			Apply();
			Disable();
		}

    /// <summary>
    /// Enabling before restoring keeps the sync handler attached while values are reloaded, so
    /// Synchronized reflects the restored state.
    /// </summary>
    public virtual void Populate(PropertyStub io) {
			Enable();
			Restore();
		}

    public virtual void Cancel(PropertyStub io) {
			Restore();
			Disable();
		}

		protected virtual void Apply() {
			// Detaches the sync handler while applying so intermediate changes do not toggle
			// Synchronized; Enable reattaches it.
			Disable();
			foreach (IPWFCI set in optionSets) {
				set.Apply();
			}
			Enable();
			UpdateSynchronized();
		}

    protected virtual void Restore() {
			foreach (IPWFCI set in optionSets) {
				set.Restore();
			}
		}

		#region Dispose

		/// <summary>
		/// Sets are disposed with the panel, so a set must not be shared with a panel that outlives
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing) {
			foreach (IPWFCI set in optionSets) {
				set.Disable();
				set.Dispose();
			}
			optionSets.Clear();
			base.Dispose(disposing);
		}

		#endregion

    /// <summary>
    /// Every call adds another handler, so each Enable must be matched by one Disable.
    /// </summary>
    public virtual void Enable() {
			foreach (IPWFCI set in optionSets) {
				set.Enable();
        set.SynchronizedChanged += set_SynchronizedChanged;
			}
		}

    void set_SynchronizedChanged(object source, EventArgs args)
    {
      IPWFCI set = (IPWFCI)source;
      // The panel counts as synchronized only when every set reports synchronized.
      if (!set.Synchronized) {
        SetSynchronized(false);
      }
      else {
        UpdateSynchronized();
      }
    }

    void UpdateSynchronized() {
      foreach (IPWFCI i in optionSets) {
        if (!i.Synchronized) {
          SetSynchronized(false);
          return;
        }
      }
      SetSynchronized(true);
    }

    protected virtual void Disable() {
			foreach (IPWFCI set in optionSets) {
        set.SynchronizedChanged -= set_SynchronizedChanged;
				set.Disable();
			}
    }

    public static void Remove(List<ConfigurationPanel> list, string internalTitle) {
      ConfigurationPanel result = null;
      foreach (ConfigurationPanel cp in list) {
        // CompareTo is culture-sensitive; only the first match is removed, and no match leaves the
        // list unchanged.
        if (cp.InternalTitle.CompareTo(internalTitle) == 0) {
          result = cp;
          break;
        }
      }
      if (result != null) {
        list.Remove(result);
      }
    }
  }
}
