// Stand-in for the game engine's RuntimePlatform: the platforms the game tells apart, and the
// desktop players this stand-in may run as (Application.platform's default follows this machine).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
