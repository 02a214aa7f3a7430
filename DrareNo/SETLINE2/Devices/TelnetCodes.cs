namespace DrareNo.SETLINE2.Devices
{
	/// <summary>
	/// TELNET command bytes (RFC 854).
	/// </summary>
	public enum TelnetCommands : byte
	{
		WILL = 251,
		WONT = 252,
		DO = 253,
		DONT = 254,
		IAC = 255
	}

	/// <summary>
	/// TELNET option codes (RFC 857, RFC 858).
	/// </summary>
	public enum TelnetOptions : byte
	{
		Echo = 1,
		SuppressGoAhead = 3
	}
}
