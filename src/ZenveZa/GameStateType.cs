/*
 * States a level records in GameState; its Start sets Playing.
 */
namespace ZenveZa
{
    public enum GameStateType
    {
        Playing,
        Victory
    }
}
