/*
 * Register has an empty body, so calling it registers nothing.
 */
using Messaging;

public class radio_db_sooschema
{
    public static void Register()
    {
    }
}
