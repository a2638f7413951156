/*
 * Holds the Player tag string as a shared static value.
 */
using UnityEngine;

public class Tags
{	
    public static readonly string player = "Player";
    
}
