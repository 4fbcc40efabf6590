using Messaging;
using Media.Messages;

public class music_query_sooschema
{
    public static void Register()
    {
    }
}
