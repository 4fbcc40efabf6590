/*
 * Whether an instrumentation element is an instrument or an ensemble, plus Messaging_Unknown.
 */
namespace MusicDb
{
    public enum InstrumentationElementType
    {
        Instrument = 0,
        Ensemble = 1,
        Messaging_Unknown = 2,
    }
}
