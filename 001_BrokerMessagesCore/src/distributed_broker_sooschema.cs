/*
 * Register has an empty body, so this schema registers nothing.
 */
using Messaging;

public class distributed_broker_sooschema
{
    public static void Register()
    {
    }
}
