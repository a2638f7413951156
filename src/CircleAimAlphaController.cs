using UnityEngine;

/// <summary>
/// The aim circle around the crosshair: each shot, aim or reload shrinks it from its full size to
/// nothing over the given time.
/// </summary>
public class CircleAimAlphaController : MonoBehaviour
{
    public enum StateAim
    {
        BeforeShoot,
        AfterShoot,
        Reload
    }

    public static CircleAimAlphaController inst;

    public StateAim state;

    private Vector3 _fullScale;
    private float _time;
    private float _timer;

    void Awake()
    {
        inst = this;
        _fullScale = transform.localScale;
    }

    public void Shrink(float time, StateAim state)
    {
        this.state = state;
        _time = time;
        _timer = time;
        transform.localScale = _fullScale;
    }

    void Update()
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
            transform.localScale = _fullScale * Mathf.Clamp01(_timer / _time);
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }
}
