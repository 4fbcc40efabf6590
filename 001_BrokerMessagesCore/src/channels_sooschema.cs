/*
 * Register has an empty body, so calling it registers nothing at all.
 */
using Messaging;


public class channels_sooschema
{
    public static void Register()
    {
    }
}
