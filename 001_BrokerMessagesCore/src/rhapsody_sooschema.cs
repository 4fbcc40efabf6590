/*
 * Register has an empty body, so it has no effect.
 */
using Messaging;

public class rhapsody_sooschema
{
    public static void Register()
    {
    }
}
