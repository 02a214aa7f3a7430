/*
 * Shows the dispatcher's transmit and receive tables in two grids, so rows that Send and Push add
 * or update appear as the tables change.
 */
using System.Windows.Forms;

namespace DrareNo.SETLINE2.Devices
{
    public partial class CanDispatcherActivityUI : UserControl
    {
        private readonly CanDispatcher dispatcher;
        private readonly CanDispatcherActivity activity;

        public CanDispatcherActivityUI(CanDispatcherActivity a)
        {
            this.activity = a;
            this.dispatcher = a.Dispatcher;

            // The grids are created here, so this call must come before DataSource is set.
            InitializeComponent();

            this.rxDataGridView.DataSource = dispatcher.RxData;
			this.txDataGridView.DataSource = dispatcher.TxData;
        }
    }
}
