// Stand-in for the car controller asset: it holds the values that the game's scripts set and
// drives no car.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}

public class RCC_Settings
{
    public enum BehaviorType
    {
        Simulator,
        Racing
    }

    public static RCC_Settings Instance = new RCC_Settings();
    public BehaviorType behaviorType;
}
