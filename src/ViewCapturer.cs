using UnityEngine;

/// <summary>
/// Captured by the player's gaze once its life is spent; the receiver hears of the capture once.
/// </summary>
public class ViewCapturer : MonoBehaviour
{
    public int life = 1;

    private GameObject _receiver;
    private bool _captured;

    public void InitReceiver(GameObject receiver)
    {
        _receiver = receiver;
    }

    public void OnView(GameObject viewer)
    {
        if (life <= 0 && !_captured && _receiver != null)
        {
            _captured = true;
            _receiver.SendMessage("OnCaptured", gameObject);
        }
    }
}
