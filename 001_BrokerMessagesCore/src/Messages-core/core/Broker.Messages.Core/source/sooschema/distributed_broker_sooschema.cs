using Messaging;
using Media.Messages;

public class distributed_broker_sooschema
{
    public static void Register()
    {
    }
}
