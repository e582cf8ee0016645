/*
 * Declares two enums that name the stages of the opening camera sequence and of the overall game
 * flow.
 */
namespace GARTADOR
{
    public enum CinematicState
    {
        None,
        Menu,
        PreStartDelay,
        PanToPlayer,
        MainGameplay,
    }

    public enum GameState
    {
        None,
        Menu,
        Intro,
        Gameplay,
        Death,
        Respawn,
        Dialog,
        End,
        Restart
    }
}
