using UnityEngine;

/// <summary>
/// The wagon of the joystick demo: it moves along its forward at its speed.
/// </summary>
public class VagonDemo : MonoBehaviour
{
    public float speed = 1f;

    private float _normalSpeed;

    void Awake()
    {
        _normalSpeed = speed;
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    public void SetSpeedNormal()
    {
        speed = _normalSpeed;
    }
}
