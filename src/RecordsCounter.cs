/*
 * Keeps run statistics in a lazily found scene singleton. It adds up the player's travelled
 * distance every frame and pushes distance, kills and allies to the UI.
 */
using UnityEngine;

public class RecordsCounter : MonoBehaviour {

    private static RecordsCounter instance;

    public static RecordsCounter Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RecordsCounter>();
            }
            return instance;
        }
    }

    public float meters;
    public int killedAnimals;
    public float killedReward;
    public int allies;
    public int spawnedAnimals; 
    Vector3 prevPlayerPos;

    void Start()
    {
        meters = 0;
        killedAnimals = 0;
        allies = 0;

        prevPlayerPos = Player.Instance.transform.position;
    }

    private void Update()
    {
        // Summing each frame's displacement gives path length rather than straight-line distance;
        // for example, moving 3 m and back adds 6.
        float newDistance = Vector3.Distance(Player.Instance.transform.position, prevPlayerPos);
        meters += newDistance;

        prevPlayerPos = Player.Instance.transform.position;

        UIController.Instance.UpdateRecords((int)meters, killedAnimals, allies);
    }
}
