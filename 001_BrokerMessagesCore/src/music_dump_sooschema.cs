/*
 * Register has an empty body and adds nothing when it is called.
 */
using Messaging;

public class music_dump_sooschema
{
    public static void Register()
    {
    }
}
