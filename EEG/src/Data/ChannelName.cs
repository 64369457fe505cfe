/*
 * Lists sample channel names numbered from COUNTER at 0 up to Unknown at 25; EmotivDataTransformer
 * casts SDK channel values into this numbering.
 */
namespace EEG.Data
{
    public enum ChannelName
    {
        COUNTER = 0,
        INTERPOLATED,
        RAW_CQ,
        AF3,
        F7,
        F3,
        FC5,
        T7,
        P7,
        O1,
        O2,
        P8,
        T8,
        FC6,
        F4,
        F8,
        AF4,
        GYROX,
        GYROY,
        TIMESTAMP,
        ES_TIMESTAMP,
        FUNC_ID,
        FUNC_VALUE,
        MARKER,
        SYNC_SIGNAL,
        Unknown
    }
}
