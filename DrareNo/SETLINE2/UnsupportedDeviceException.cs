/*
 * Exception that keeps the InteractiveObject it concerns, readable through Device, with or without
 * a message; the parameterless form leaves Device null.
 */
using System;

namespace DrareNo.SETLINE2 {
  public class UnsupportedDeviceException : Exception {
    readonly InteractiveObject device;

    public UnsupportedDeviceException(string message, InteractiveObject o) : base(message) {
      this.device = o;
    }

    public UnsupportedDeviceException(InteractiveObject o) {
      this.device = o;
    }

    public UnsupportedDeviceException() {}

    public InteractiveObject Device {
      get { return this.device; }
    }
  }
}
