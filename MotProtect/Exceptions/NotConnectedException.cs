/*
 * Defines an application exception whose message is the localized NotConnected resource string.
 */
using System;
using MotProtect.Properties;
using Protocol;
using Protocol.Commands;

namespace MotProtect.Exceptions
{
  /// <summary>
  /// Not connected Exception.
  /// </summary>
  public class NotConnectedException : ApplicationException
  {
    public NotConnectedException() : base(Resources.NotConnected) { }
  }
} 
