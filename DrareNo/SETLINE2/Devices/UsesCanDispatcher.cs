namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// A device that talks through a CanDispatcher; CanDispatcherChooserPanel picks it.
	/// </summary>
	public interface UsesCanDispatcher
	{
		CanDispatcher Connection { get; set; }
	}
}
