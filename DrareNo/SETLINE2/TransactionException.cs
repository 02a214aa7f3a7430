using System;

namespace DrareNo.SETLINE2 {
	/// <summary>
	/// Transaction related exceptions
	/// </summary>
	public class TransactionException : Exception {
		/// <summary>
		/// Carries only a message; no extra transaction state is kept.
		/// </summary>
		public TransactionException() : base() {}

		public TransactionException(string message) : base(message) {}
	}
}
