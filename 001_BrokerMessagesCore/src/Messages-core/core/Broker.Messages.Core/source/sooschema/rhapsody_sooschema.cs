using Messaging;
using Media.Messages;

public class rhapsody_sooschema
{
    public static void Register()
    {
    }
}
