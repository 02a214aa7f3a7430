/*
 * Exception type carrying only an optional message.
 */
using System;

namespace DrareNo.SETLINE2 {
  public class DeviceNotFoundException : Exception {

    public DeviceNotFoundException() {}

    public DeviceNotFoundException(string message) : base(message) {}
  }
}
