// Stand-in for the game engine's KeyCode: the keys the game reads, with the engine's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        C = 99,
        T = 116,
        LeftControl = 306
    }
}
