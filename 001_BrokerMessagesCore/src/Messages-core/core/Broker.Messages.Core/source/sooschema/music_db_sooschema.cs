using Messaging;
using Media.Messages;

public class music_db_sooschema
{
    public static void Register()
    {
    }
}
