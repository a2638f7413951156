/*
 * Serializable pair of an ammo type and its count, edited in AmmoStorage's list.
 */
using System;

[Serializable]
public class AmmoStorageItem
{
    public AmmoStorage.AmmoType type;
    public int count;
}
