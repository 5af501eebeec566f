/// <summary>
/// The game state that every script shares. DestroyInstance drops it, so the next GetInstance makes
/// a fresh one.
/// </summary>
public class Communicator
{
    static Communicator instance;

    public int gameState;
    public int crashCount;
    public bool isCrashed;
    public bool missioncomplete;
    public bool isCarDestroyed;
    public float carVelocity;
    public bool isFrontTriggered;
    public bool isRearTriggered;
    public int totalEnemy;
    public bool InstructionScrn;
    public int totalNumberOfCars;
    public int controlSettings;
    public int totalLaps;
    public float startTime;

    public static Communicator GetInstance()
    {
        if (instance == null)
        {
            instance = new Communicator();
        }
        return instance;
    }

    public void DestroyInstance()
    {
        instance = null;
    }
}
