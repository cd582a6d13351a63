/*
 * Lists four transition kinds; NONE is first, so it is the default value.
 */
namespace ElroRia
{
    public enum Transition
    {
        NONE,
        BLUR,
        CROSSFADE,
        SWIPE
    }
}
