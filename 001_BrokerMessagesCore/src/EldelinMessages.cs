/// <summary>Registers the broker's message catalogue with the message framework.</summary>
public static class EldelinMessages
{
    public static void Init()
    {
        CatalogueRegistration.Register(typeof(EldelinMessages).Assembly);
    }
}
