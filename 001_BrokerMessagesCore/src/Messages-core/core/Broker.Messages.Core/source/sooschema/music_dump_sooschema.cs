using Messaging;
using Media.Messages;

public class music_dump_sooschema
{
    public static void Register()
    {
    }
}
