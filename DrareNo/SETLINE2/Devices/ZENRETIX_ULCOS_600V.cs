namespace DrareNo.SETLINE2.Devices
{
    /// <summary>
    /// The ULCOS 600V: the 600I with an alternating voltage input instead of a current input.
    /// </summary>
    public class ZENRETIX_ULCOS_600V : ZENRETIX_ULCOS_600I
    {
        public ZENRETIX_ULCOS_600V()
        {
        }

        public override string ProductDesignation { get { return "ULCOS 600V"; } }

        protected override ZENRETIX_Identification CreateIdentity()
        {
            return new ZENRETIX_ULCOS_600V_ID( this );
        }

        public override ZENRETIX_SupervisionPanel CreateSupervisionPanel()
        {
            return new SupervisionPanel_Ulcos600V( this );
        }
    }
}
