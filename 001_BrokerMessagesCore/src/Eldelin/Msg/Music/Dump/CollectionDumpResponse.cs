/*
 * Marks a response message whose log form is a fixed placeholder string.
 */
namespace Eldelin.Msg.Music.Dump
{
  public class CollectionDumpResponse: Messaging.ICustomLogMessage
  {
    public string ToStringForLog ()
    {
      return "Music.Dump.CollectionDumpResponse { ... }";
    }
  }
}
