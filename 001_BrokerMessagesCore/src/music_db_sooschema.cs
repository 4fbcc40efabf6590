/*
 * Register has an empty body, so calling it has no effect.
 */
using Messaging;

public class music_db_sooschema
{
    public static void Register()
    {
    }
}
