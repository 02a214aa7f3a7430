// Stand-in for Infralution's CultureManager component (Infralution.Localization), an outside
// library no registry serves. Only the members the program calls: it tells its managed control
// the UI culture once the control's handle exists (start-up) and again on each change.
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Infralution.Localization
{
    public class CultureManager : Component
    {
        public delegate void CultureChangedHandler(CultureInfo newCulture);

        public event CultureChangedHandler UICultureChanged;

        private CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
        private Control managedControl;

        public CultureManager(IContainer container)
        {
            container.Add(this);
        }

        public Control ManagedControl
        {
            get { return managedControl; }
            set
            {
                managedControl = value;
                managedControl.HandleCreated += ManagedControl_HandleCreated;
            }
        }

        private void ManagedControl_HandleCreated(object sender, System.EventArgs e)
        {
            managedControl.HandleCreated -= ManagedControl_HandleCreated;
            OnUICultureChanged();
        }

        /// <summary>The culture of the managed control; never null.</summary>
        public CultureInfo UICulture
        {
            get { return uiCulture; }
            set
            {
                if (value != null && !value.Equals(uiCulture))
                {
                    uiCulture = value;
                    OnUICultureChanged();
                }
            }
        }

        private void OnUICultureChanged()
        {
            if (UICultureChanged != null)
            {
                UICultureChanged(uiCulture);
            }
        }
    }
}
