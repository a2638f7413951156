/*
 * A World3DButton subclass whose only member is a constructor that calls the base one.
 */
using UnityEngine;

public class Bagpack : World3DButton
{
    public Bagpack() : base()
    {
    }
}
