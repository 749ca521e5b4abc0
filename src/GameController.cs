using System;
using UnityEngine;

/// <summary>
/// Holds the player's health. The player is dead once it is 0 or less, and the enemies stop.
/// </summary>
[Serializable]
public class GameController : MonoBehaviour
{
    [NonSerialized]
    public static int maxHealth = 100;
}
