/*
 * Declares two camera modes; BUSSINESS is 0 and STREAMER 1.
 */
namespace ElroRia
{
    public enum CameraMode
    {
        BUSSINESS,
        STREAMER
    }
}
