/*
 * Keeps a set of InteractiveProperty objects and Windows Forms controls in step by routing their
 * change events through caller-supplied delegates. A property event, while synchronized, calls
 * propertiesToControls with that property; Restore calls it with this for the whole set. Both
 * detach the control handlers for the duration, so the control writes they cause do not echo back.
 * A control value event goes to controlsChanged if one was given, otherwise to
 * controlsToProperties through Apply. The synchronized flag is cleared while values are pushed,
 * and registeredControls records which controls currently carry a handler.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Keeps interactive properties and Windows Forms controls synchronized.
	/// </summary>
	public class IPWFCI
	{
		#region IPConceptWFCInterface delegate

		/// <summary>
		/// Signature of all three callbacks. The argument is this IPWFCI for whole-set pushes, a
		/// single InteractiveProperty for property events, or the sending control for control
		/// events.
		/// </summary>
		public delegate void IPWFCIDelegate(object source);
		
		#endregion

		#region variables

		#region WFCI objects

		/// <summary>
		/// List of underlying properties
		/// </summary>
		private readonly List<InteractiveProperty> properties = new List<InteractiveProperty>();

		/// <summary>
		/// List of WF controls
		/// </summary>
		private readonly List<Control> controls = new List<Control>();

		/// <summary>
		/// List of registered WF controls
		/// </summary>
		private readonly List<Control> registeredControls = new List<Control>();

		/// <summary>
		/// Indicates if property values and controls are synchronized.
		/// </summary>
		private bool synchronized = true;
		/// <summary>
		/// The setter raises SynchronizedChanged only on a real change. Internal code clears the
		/// field directly, without an event, and sets it back through this property, so listeners
		/// get one event per completed push.
		/// </summary>
		public bool Synchronized
		{
			get
			{
				return synchronized;
			}
			set
			{
				if (synchronized != value)
				{
					synchronized = value;
					OnSynchronizedChanged(this);
				}
			}
		}
		public event EventHandler SynchronizedChanged;

		#endregion

		#region delegates

		/// <summary>
		/// Must be non-null: Restore and InteractivePropertyUpdated invoke it with no null test.
		/// </summary>
		private readonly IPWFCIDelegate propertiesToControls;
		/// <summary>
		/// When null, Apply does nothing, so control edits reach the properties only through
		/// controlsChanged.
		/// </summary>
		private readonly IPWFCIDelegate controlsToProperties;
		/// <summary>
		/// When set, control events go here instead of to controlsToProperties, and the flag stays
		/// false until a later Apply or Restore.
		/// </summary>
		private readonly IPWFCIDelegate controlsChanged;

		#endregion

		#endregion

		#region constructors/destructor

		/// <summary>
		/// Only the property-to-control direction is wired, so control events reach Apply, which
		/// returns without doing anything.
		/// </summary>
		public IPWFCI(IPWFCIDelegate propertiesToControls)
		{
			this.propertiesToControls = propertiesToControls;
			this.controlsToProperties = null;
			this.controlsChanged = null;
		}

		public IPWFCI(IPWFCIDelegate propertiesToControls, IPWFCIDelegate controlsToProperties)
		{
			this.propertiesToControls = propertiesToControls;
			this.controlsToProperties = controlsToProperties;
			this.controlsChanged = null;
		}

		public IPWFCI(IPWFCIDelegate propertiesToControls, IPWFCIDelegate controlsToProperties, IPWFCIDelegate controlsChanged)
		{
			this.propertiesToControls = propertiesToControls;
			this.controlsToProperties = controlsToProperties;
			this.controlsChanged = controlsChanged;
		}

		#endregion

		#region operations

		private void OnSynchronizedChanged(object source)
		{
			if (SynchronizedChanged != null)
			{
				SynchronizedChanged(source, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Updates the underlying properties if controls are loaded.
		/// </summary>
		public void Apply()
		{
			// Clearing the flag silently makes InteractivePropertyUpdated ignore the property
			// events fired while control values are copied in. Setting it back through the
			// property raises SynchronizedChanged once.
			if (this.controlsToProperties != null)
			{
				this.synchronized = false;
				this.controlsToProperties(this);
				this.Synchronized = true;
			}
		}

		/// <summary>
		/// Used by ControlValueChanged; passes the changed control rather than this to the
		/// delegate.
		/// </summary>
		private void Apply(object o)
		{
			if (this.controlsToProperties != null)
			{
				this.synchronized = false;
				this.controlsToProperties(o);
				this.Synchronized = true;
			}
		}

		/// <summary>
		/// Refreshes all controls.
		/// </summary>
		public void Restore()
		{
			synchronized = false;
			// Only the first control is tested for InvokeRequired, so all controls are treated as
			// living on one UI thread. When marshalled, the refresh runs later, while Synchronized
			// is set true right away on the calling thread.
			if ((controls.Count > 0) && controls[0].InvokeRequired)
			{
				controls[0].BeginInvoke((MethodInvoker)
					delegate
					{
						this.DisableControls();
						this.propertiesToControls(this);
						this.EnableControls();
					});
			}
			else
			{
				// Detaching control handlers around the delegate keeps the control writes made by
				// propertiesToControls from firing ControlValueChanged and feeding values back
				// into the properties.
				this.DisableControls();
				this.propertiesToControls(this);
				this.EnableControls();
			}
			Synchronized = true;
		}

		/// <summary>
		/// Duplicates are ignored. Handlers attach immediately, so events flow without a call to
		/// Enable.
		/// </summary>
		public void Add(InteractiveProperty ip)
		{
			if (!properties.Contains(ip))
			{
				RegisterEvents(ip);
				properties.Add(ip);
			}
		}

		/// <summary>
		/// RegisterEvents throws for unsupported control types before the list is touched, so such
		/// a control is never added.
		/// </summary>
		public void Add(Control c)
		{
			if (!controls.Contains(c))
			{
				RegisterEvents(c);
				controls.Add(c);
			}
		}

		/// <summary>
		/// Handlers are detached before the property is dropped, so it no longer triggers pushes.
		/// </summary>
		public void Remove(InteractiveProperty ip)
		{
			if (properties.Contains(ip))
			{
				UnregisterEvents(ip);
				properties.Remove(ip);
			}
		}

		public void Remove(Control c)
		{
			if (controls.Contains(c))
			{
				UnregisterEvents(c);
				controls.Remove(c);
			}
		}

		public void Enable()
		{
			EnableProperties();
			EnableControls();
		}

		/// <summary>
		/// Property subscriptions are not tracked, so each call adds another handler per property.
		/// Calls should be paired with DisableProperties.
		/// </summary>
		public void EnableProperties()
		{
			foreach (InteractiveProperty ip in properties)
			{
				RegisterEvents(ip);
			}
		}

		private void EnableControls()
		{
			foreach (Control c in controls)
			{
				RegisterEvents(c);
			}
		}

		private void RegisterEvents(Control c)
		{
			// A control already listed is skipped. This makes the repeated Disable/EnableControls
			// cycles around every push attach at most one handler.
			if (registeredControls.Contains(c))
			{
				return;
			}
			DoRegisterEvents(c);
			registeredControls.Add(c);
		}

		/// <summary>
		/// Registers the appropriate event handler depending on the type
		/// of the control.
		/// </summary>
		/// <param name="c">The control where to register</param>
		protected virtual void DoRegisterEvents(Control c)
		{
			// Types are tested in order, so a subclass matches the first base class listed.
			// Button, UserControl and Panel get no handler but still count as registered. Any
			// other type throws.
			if (c is NumericUpDown)
			{
				NumericUpDown nud = (NumericUpDown)c;
				nud.ValueChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is ComboBox)
			{
				ComboBox cb = (ComboBox)c;
				cb.SelectedValueChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is CheckBox)
			{
				CheckBox cb = (CheckBox)c;
				cb.CheckedChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is RadioButton)
			{
				RadioButton rb = (RadioButton)c;
				rb.CheckedChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is TrackBar)
			{
				TrackBar tb = (TrackBar)c;
				tb.ValueChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is TextBoxBase)
			{
				TextBoxBase tb = (TextBoxBase)c;
				tb.TextChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is Button)
			{   // Button has no value...
				return;
			}
			else if (c is Label)
			{
				Label l = (Label)c;
				c.TextChanged += new EventHandler(ControlValueChanged);
			}
			else if (c is UserControl)
			{
				UserControl uc = (UserControl)c;
				return;
			}
			else if (c is Panel)
			{
				return;
			}
			else
			{
				throw new Exception("unmanaged control type");
			}
		}

		private void RegisterEvents(InteractiveProperty ip)
		{
			// Both events feed the same handler, so a property raising both pushes to the controls
			// twice.
			ip.PropertyUpdated += new EventHandler(InteractivePropertyUpdated);
			ip.PropertyChanged += new EventHandler(InteractivePropertyUpdated);
		}

		/// <summary>
		/// Disable empties registeredControls while detaching, and the other two lists are then
		/// cleared.
		/// </summary>
		public void Dispose()
		{
			Disable();
			properties.Clear();
			controls.Clear();
		}

		public void Disable()
		{
			DisableProperties();
			DisableControls();
		}

		private void DisableControls()
		{
			foreach (Control c in controls)
			{
				UnregisterEvents(c);
			}
		}

		public void DisableProperties()
		{
			foreach (InteractiveProperty ip in properties)
			{
				UnregisterEvents(ip);
			}
		}

		private void UnregisterEvents(Control c)
		{
			// Mirrors RegisterEvents: only listed controls are detached, then removed from the
			// list.
			if (!registeredControls.Contains(c))
			{
				return;
			}
			DoUnregisterEvents(c);
			registeredControls.Remove(c);
		}

		/// <summary>
		/// Unregisters the appropriate event handler depending on the type
		/// of the control.
		/// </summary>
		/// <param name="c">The control where to register</param>
		protected virtual void DoUnregisterEvents(Control c)
		{
			// Removing a freshly created EventHandler works because delegates compare equal by
			// target and method. Panel and UserControl are tested in the other order here, but
			// neither gets a handler either way.
			if (c is NumericUpDown)
			{
				NumericUpDown nud = (NumericUpDown)c;
				nud.ValueChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is ComboBox)
			{
				ComboBox cb = (ComboBox)c;
				cb.SelectedValueChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is CheckBox)
			{
				CheckBox cb = (CheckBox)c;
				cb.CheckedChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is RadioButton)
			{
				RadioButton rb = (RadioButton)c;
				rb.CheckedChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is TrackBar)
			{
				TrackBar tb = (TrackBar)c;
				tb.ValueChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is TextBoxBase)
			{
				TextBoxBase tb = (TextBoxBase)c;
				tb.TextChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is Button)
			{   // Button has no value...
				return;
			}
			else if (c is Label)
			{
				Label l = (Label)c;
				c.TextChanged -= new EventHandler(ControlValueChanged);
			}
			else if (c is Panel)
			{
				return;
			}
			else if (c is UserControl)
			{
				UserControl uc = (UserControl)c;
				return;
			}
			else
			{
				throw new Exception("unmanaged control type");
			}
		}

		private void UnregisterEvents(InteractiveProperty ip)
		{
			// Each -= removes one subscription, so a property enabled several times keeps the
			// rest.
			ip.PropertyUpdated -= new EventHandler(InteractivePropertyUpdated);
			ip.PropertyChanged -= new EventHandler(InteractivePropertyUpdated);
		}

		#region Event handlers

		private void InteractivePropertyUpdated(object o, EventArgs args)
		{
			// False during Apply and Restore, and after any controlsChanged call, so property
			// changes made on those paths are not copied back into controls.
			if (!this.synchronized)
			{
				return;
			}
			InteractiveProperty ip = (InteractiveProperty)o;
			if ((controls.Count > 0) && controls[0].InvokeRequired)
			{
				controls[0].BeginInvoke((MethodInvoker)
					delegate
					{
						this.DisableControls();
						this.propertiesToControls(ip);
						this.EnableControls();
					});
			}
			else
			{
				this.DisableControls();
				this.propertiesToControls(ip);
				this.EnableControls();
			}
		}

        /// <summary>
        /// Event handler which is called after a value change has occurred.
        /// It calls the controlsChanged delegate if one is set; otherwise
        /// the controls are applied to the underlying properties.
        /// </summary>
        /// <param name="sender">The control which sends this event.</param>
        /// <param name="e">The parameter for the event.</param>
        protected void ControlValueChanged(object sender, EventArgs e)
		{
			if (this.controlsChanged != null)
			{
				// The flag is left false and SynchronizedChanged is raised even if it was already
				// false. Property events are then ignored until Apply or Restore sets it true.
				this.synchronized = false;
				this.controlsChanged(sender);
				this.OnSynchronizedChanged(this);
			}
			else
			{
				this.Apply(sender);
			}
        }

		#endregion


		#endregion

	}
}
