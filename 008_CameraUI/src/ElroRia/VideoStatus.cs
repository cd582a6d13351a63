/*
 * NONE, PLAY and PAUSE are 0 to 2; STOP is explicitly 4.
 */
namespace ElroRia
{
    public enum VideoStatus
    {
        NONE,
        PLAY,
        PAUSE,
        STOP = 4
    }
}
