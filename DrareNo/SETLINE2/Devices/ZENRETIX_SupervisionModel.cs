/*
 * Delegate signatures for sending configuration, optionally refreshing the supervision panel.
 */
namespace DrareNo.SETLINE2.Devices
{
	public delegate void SendFunctionConfigDelegate(bool UpdateSupervisionPanel);
	public delegate void SendInputConfigDelegate(int inputIndex1To4, bool UpdateSupervisionPanel);
	
}
