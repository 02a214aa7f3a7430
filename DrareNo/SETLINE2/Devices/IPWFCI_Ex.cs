/*
 * Lets IPWFCI handle ChartDataGridView controls. Point add, modify and remove events on such a
 * grid all go to one handler, which reports a value change to the base class. Every other control
 * type falls through to the base registration. Registering and unregistering mirror each other, so
 * a grid has to be unregistered through the same override for the handler to be detached.
 */
using System;

using DrareNo.SETLINE2;
using DrareNo.SETLINE2.Chart;

namespace DrareNo.SETLINE2.Devices
{
    public class IPWFCI_Ex: IPWFCI
    {

        public IPWFCI_Ex(IPWFCIDelegate propertiesToControls, IPWFCIDelegate controlsToProperties, IPWFCIDelegate controlsChanged)
            : base(propertiesToControls, controlsToProperties, controlsChanged)
        {

        }

        protected override void DoRegisterEvents(System.Windows.Forms.Control c) {
            if (c is  ChartDataGridView) {
                ChartDataGridView cdgv = (ChartDataGridView)c;
                cdgv.ChartPointAdded += ChartPointChanged;
                cdgv.ChartPointModified += ChartPointChanged;
                cdgv.ChartPointRemoved += ChartPointChanged;
            } else {
                base.DoRegisterEvents(c);
            }
        }

        protected override void DoUnregisterEvents(System.Windows.Forms.Control c) {
            if (c is ChartDataGridView) {
                ChartDataGridView cdgv = (ChartDataGridView)c;
                cdgv.ChartPointAdded -= ChartPointChanged;
                cdgv.ChartPointModified -= ChartPointChanged;
                cdgv.ChartPointRemoved -= ChartPointChanged;
            } else {
                base.DoUnregisterEvents(c);
            }
        }

        /// <summary>
        /// Passes the sender on as a ChartPoint, which is null when the sender is not one, to the
        /// base change handling, with no event args.
        /// </summary>
        private void ChartPointChanged(object sender, EventArgs e) {
            ChartPoint cp = sender as ChartPoint;
            base.ControlValueChanged(cp, null);
        }

    }
}
