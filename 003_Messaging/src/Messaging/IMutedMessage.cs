namespace Messaging
{
	/// <summary>Marks a message whose content is kept out of the logs.</summary>
	public interface IMutedMessage : IMessage
	{
	}
}
