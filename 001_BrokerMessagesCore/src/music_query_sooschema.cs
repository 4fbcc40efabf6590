/*
 * Register has an empty body, so this schema registers nothing.
 */
using Messaging;

public class music_query_sooschema
{
    public static void Register()
    {
    }
}
