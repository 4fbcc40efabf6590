public static class BrokerMessagesCore
{
    /// <summary>
    /// No guard here: every call reruns both Init calls, in this order.
    /// </summary>
    public static void Init()
    {
        EldelinMessages.Init();
        MetadataMessages.Init();
    }
}
