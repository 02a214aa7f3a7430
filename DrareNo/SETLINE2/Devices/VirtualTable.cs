/*
 * An interactive table that forwards data access and state to whichever table is current, and
 * re-raises that table's busy, updated, written and changed events as its own. Default sets the
 * fallback table and selects it only when none is current. Source switches tables and announces
 * the change. Reset returns to the default table and resets it. Members that read currentTable
 * throw when no table is selected.
 */
using System;
using DrareNo.SETLINE2;


namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// Provides data management for the table of controlled variables
	/// </summary>
	public class VirtualTable : InteractiveTable
	{
        private InteractiveTable defaultTable;
        private InteractiveTable currentTable = null;


        public VirtualTable(InteractiveObject io, string name, bool readOnly)
            : base(io, name, readOnly)
        {
            // defaultTable has not been assigned yet, so no table is selected until Default or
            // Source is set.
            this.Source = defaultTable;
        }

        /// <summary>
        /// Handlers are removed before being added again, so resetting onto the same table does not
        /// register them twice. Unlike Source, this raises no update event itself.
        /// </summary>
        public override void Reset()
        {
            if (currentTable != null)
            {
                UnregisterEvents(currentTable);
            }
            currentTable = defaultTable;
            if (currentTable != null)
            {
                RegisterEvents(currentTable);
                currentTable.Reset();
            }
        }

        
        internal InteractiveTable Default
        {
            set
            {
                defaultTable = value;
                if (CurrentTable == null)
                {
                    CurrentTable = defaultTable;
                }
            }
        }
        
        private InteractiveTable CurrentTable
        {
            get
            {
                return currentTable;
            }

            // The equality check keeps handlers from being registered twice on the same table.
            set
            {
                if (currentTable != value)
                {
                    if (currentTable != null)
                    {
                        UnregisterEvents(currentTable);
                    }
                    currentTable = value;
                    if (currentTable != null)
                    {
                        RegisterEvents(currentTable);
                    }
                }
            }
        }

        public InteractiveTable Source
        {
            get
            {
                return CurrentTable;
            }

            set
            {
                if (CurrentTable != value)
                {
                    CurrentTable = value;
                    // This calls the base method directly, because the override below does
                    // nothing.
                    base.OnPropertyUpdated();
                }
            }
        }

        private void RegisterEvents(InteractiveTable table)
        {
            table.PropertyBusy += new EventHandler(table_PropertyBusy);
            table.PropertyUpdated += new EventHandler(table_PropertyUpdated);
            table.PropertyWritten += new EventHandler(table_PropertyWritten);
            table.PropertyChanged += new EventHandler(table_PropertyChanged);
        }

        private void UnregisterEvents(InteractiveTable table)
        {
            table.PropertyBusy -= new EventHandler(table_PropertyBusy);
            table.PropertyUpdated -= new EventHandler(table_PropertyUpdated);
            table.PropertyWritten -= new EventHandler(table_PropertyWritten);
            table.PropertyChanged -= new EventHandler(table_PropertyChanged);   
        }

        #region IInteractiveTable Members

        public override bool Valid
        {
            get
            {
                return currentTable.Valid;
            }
            set
            {
                currentTable.Valid = value;
            }
        }

        private void table_PropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
        }

        public override bool IsReadOnly
        {
            get
            {
                return currentTable.IsReadOnly;
            }
            set
            {
                currentTable.IsReadOnly = value;
            }
        }

        #endregion

        /// <summary>
        /// Busy state is not stored here; IsBusy reads it from the current table.
        /// </summary>
        protected override void SetBusy(bool busy)
        {
        }

        #region Events Propagation

        private void table_PropertyWritten(object sender, EventArgs e)
        {
            OnPropertyWritten();
        }

        private void table_PropertyUpdated(object sender, EventArgs e)
        {
            // Calls the base implementation explicitly, because this class overrides
            // OnPropertyUpdated with an empty body.
            base.OnPropertyUpdated();
        }

        /// <summary>
        /// Left empty, so calls made through this virtual method raise nothing. Update events come
        /// only from a table switch or from the current table.
        /// </summary>
        public override void OnPropertyUpdated()
        {
        }

        private void table_PropertyBusy(object sender, EventArgs e)
        {
            OnPropertyBusy();
        }

        #endregion

        public override bool IsBusy
        {
            get
            {
                return currentTable.IsBusy;
            }
        }

        #region Table interface

        
        /// <summary>
        /// Writes when the device is online; otherwise it only updates the values held by the
        /// current table.
        /// </summary>
        public void WriteOrUpdate(decimal[] x, decimal[] y)
        {
            if (Device.Online)
            {
                Write(x, y);
            }
            else
            {
                Update(x, y);
            }
        }
     
        public override void Update(decimal[] x, decimal[] y)
        {
            currentTable.Update(x, y);
        }

        public override void Write(decimal[] x, decimal[] y)
        {
            currentTable.Write(x, y);
        }

        public override decimal GetX(int index)
        {
            return currentTable.GetX(index);
        }

        public override decimal GetY(int index)
        {
            return currentTable.GetY(index);
        }

        public override int Size
        {
            get
            {
                return currentTable.Size;
            }
        }

        public override decimal XMin
        {
            get
            {
                return currentTable.XMin;
            }
        }

        public override decimal XMax
        {
            get
            {
                return currentTable.XMax;
            }
        }

        public override decimal YMin
        {
            get
            {
                return currentTable.YMin;
            }
        }

        public override decimal YMax
        {
            get
            {
                return currentTable.YMax;
            }
        }

        #endregion
    }
}
