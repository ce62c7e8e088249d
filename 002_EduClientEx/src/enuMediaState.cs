/*
 * Lists five playback phases; ready is 0, others count up.
 */
namespace EduClientEx
{
   public enum enuMediaState
    {
        ready = 0,
        playering,
        playerover,
        pause,
        close
    }
}
