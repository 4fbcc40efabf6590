using Messaging;
using Media.Messages;

public class radio_db_sooschema
{
    public static void Register()
    {
    }
}
