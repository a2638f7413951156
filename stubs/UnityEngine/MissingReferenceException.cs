// Stand-in for the game engine's MissingReferenceException: thrown when a script reaches through
// an object that has been destroyed.
namespace UnityEngine
{
    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
