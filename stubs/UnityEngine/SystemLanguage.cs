// Stand-in for the game engine's SystemLanguage: the languages the game has texts for, and Unknown
// for any other (Application.systemLanguage's default follows this machine's culture).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Korean = 23,
        Russian = 30,
        Unknown = 42
    }
}
