using UnityEngine;

/// <summary>
/// Holds the mission's kill count.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public static int EnemyKilled;
}
