/*
 * An activity with no saved state: its XML read and write do nothing, it can always be closed or
 * switched away from, it allows several instances and is not tied to an object. Its UI control is
 * built on first request and disposed only if it was built.
 */
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace DrareNo.SETLINE2
{
    public class DummyActivity : Activity
    {
        public const string ACTIVITY_NAME = "dummy_activity";

        private DummyActivityUI dummyActivityUI;

        public DummyActivity() : base() { }

        protected override void WriteXML(string dstFile, StreamWriter output) { }

        protected override void ReadXML(string srcFile, XmlReader input) { }

        public override Control ActivityUI
        {
            get
            {
                // The control is created once, on first access, with this activity passed in;
                // later reads return the same instance.
                if (dummyActivityUI == null)
                {
                    dummyActivityUI = new DummyActivityUI(this);
                }
                return dummyActivityUI;
            }
        }

        public override string BaseTitle { get { return "Dummy"; } }

        protected override string XmlTagName { get { return ACTIVITY_NAME; } }

        public override string ActivityContext { get { return null; } }

        public override bool IsActivitySafeToClose { get { return true; } }

        public override bool IsActivitySafeToSwitch { get { return true; } }

        public override bool MultipleInstancesAllowed { get { return true; } }

        public override bool TiedToAnObject { get { return false; } }

        public override void Dispose()
        {
            // The null check skips disposal when ActivityUI was never read, because the control is
            // only built there.
            if (dummyActivityUI != null)
            {
                dummyActivityUI.Dispose();
            }
        }

        public override bool RemoveFromActivity(object[] objects, bool vetoable)
        {
            // Every removal is accepted, vetoable or not.
            return true;
        }
    }
}
