/*
 * Activity for a device's supervision screen. It keeps the device and creates one UI the first
 * time ActivityUI is read. Chart lookups and panel refreshes are passed on to that UI. Closing is
 * allowed only while the UI reports no unexported data, and XML persistence is switched off.
 */
using System;
using DrareNo.SETLINE2;
using System.Windows.Forms;
using DrareNo.SETLINE2.Chart;
using System.Xml;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_Supervision: Activity
	{
		readonly ZENRETIX_ModbusBasedDevice device;
		ZENRETIX_SupervisionUI supervisionUI = null;

        public static readonly string ACTIVITY_NAME = "zenretix_supervision";
		public static readonly string BASE_TITLE = "Supervision";

		public ZENRETIX_Supervision(ZENRETIX_ModbusBasedDevice dev)
		{
			device = dev;
		}

		protected override void WriteXML(string dstFile, System.IO.StreamWriter output)
		{
		}

		protected override void ReadXML(string srcFile, System.Xml.XmlReader input)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override System.Windows.Forms.Control ActivityUI
		{
            get
            {
				// Locking the instance makes concurrent first reads create a single UI.
				lock (this)
				{
					if (supervisionUI == null)
					{
						supervisionUI = new ZENRETIX_SupervisionUI(this, device);
					}
					return supervisionUI;
				}
            }
        }

		public override string BaseTitle
		{
			get { return BASE_TITLE; }
		}

		public override bool XMLSupported
		{
			get { return false; }
		}

		protected override string XmlTagName
		{
			get { return ACTIVITY_NAME; }
		}

		public override string ActivityContext
		{
			get { return device.DisplayName; }
		}

		public override bool IsActivitySafeToClose
		{
			get 
			{
				// Reading ActivityUI creates the UI if needed, so ui is not null here.
				ZENRETIX_SupervisionUI ui = ActivityUI as ZENRETIX_SupervisionUI;
				return !ui.HasUnexportedData;
			}
		}

		public override bool IsActivitySafeToSwitch
		{
			get { return true; }
		}

		public override bool MultipleInstancesAllowed
		{
			get { return true; }
		}

		public override bool TiedToAnObject
		{
			get { return true; }
		}

		public override void Dispose()
		{
			if (supervisionUI != null)
			{
				supervisionUI.Dispose();
				supervisionUI = null;
			}
		}

		public override bool RemoveFromActivity(object[] objects, bool vetoable)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// supervisionUI is assigned only by the ActivityUI getter and nulled by Dispose. This
		/// method and UpdateSupervisionUI need ActivityUI to have been read first and the activity
		/// not yet disposed.
		/// </summary>
		public ChartView GetChartView(string chartTitle)
		{
			return supervisionUI.GetChartView(chartTitle);
		}

		public void UpdateSupervisionUI()
		{
			supervisionUI.Update_svPanel();
		}
	}
}
