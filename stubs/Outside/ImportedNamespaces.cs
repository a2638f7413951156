// Stand-ins for outside libraries whose names src/ imports but never calls. A namespace exists in
// C# only through a type in it, so each library's namespace gets one empty marker type.

namespace SimpleJson
{
    // Stands for the SimpleJson library's namespace.
    internal static class SimpleJsonNamespace
    {
    }
}

namespace DigitalRuby.Tween
{
    // Stands for the DigitalRuby tween library's namespace.
    internal static class DigitalRubyTweenNamespace
    {
    }
}

namespace UnityStandardAssets.CinematicEffects
{
    // Stands for the engine's standard assets' cinematic effects namespace.
    internal static class CinematicEffectsNamespace
    {
    }
}

namespace Assets.Scripts.Analytics
{
    // Stands for the game's analytics package's namespace.
    internal static class AnalyticsNamespace
    {
    }
}

namespace Assets.SyranexAPI.Scripts.Analytics
{
    // Stands for the Syranex SDK's analytics namespace.
    internal static class SyranexAnalyticsNamespace
    {
    }
}

namespace Assets.SyranexAPI.Scripts.HelpScript
{
    // Stands for the Syranex SDK's help scripts' namespace.
    internal static class SyranexHelpScriptNamespace
    {
    }
}

namespace DarkTonic.MasterAudio
{
    // Stands for the MasterAudio library's sound group variation; src/ only names it in an alias.
    public class SoundGroupVariation
    {
    }
}
