using Messaging;
using Media.Messages;


public class channels_sooschema
{
    public static void Register()
    {
    }
}
