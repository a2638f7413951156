// Stand-in for the game engine's legacy Animation component. There are no clips: Play records the
// name of the clip asked for, which then counts as playing until another one is played.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private string playingClip;

        public bool Play(string animation)
        {
            playingClip = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playingClip != null && playingClip == name;
        }
    }
}
