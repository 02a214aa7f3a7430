/*
 * Wraps an InteractiveTable of decimal x/y points tied to an analog input: the constructor
 * attaches the table to the input's Parent with the flag false, and the Raw methods pass straight
 * through to the base Update, Write, GetX and GetY.
 */
using DrareNo.SETLINE2;

namespace DrareNo.SETLINE2.Devices
{
	public class ZENRETIX_InputTable : InteractiveTable
	{
        private readonly ZENRETIX_Input analogInput;

        public ZENRETIX_InputTable(ZENRETIX_Input ai, string name, decimal[] x, decimal[] y) : base(ai.Parent, name, false, x, y)
        {
            this.analogInput = ai;
        }

        public virtual void RawUpdate(decimal[] x, decimal[] y)
        {
            base.Update(x, y);
        }

        public virtual void RawWrite(decimal[] x, decimal[] y)
        {
            base.Write(x, y);
        }

        public decimal RawGetX(int index)
        {
            return GetX(index);
        }

        public decimal RawGetY(int index)
        {
            return GetY(index);
        }
	}
}
