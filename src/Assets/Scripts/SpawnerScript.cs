/*
 * Spawns lemming prefabs at a fixed point, alternating green and purple each time the cooldown
 * elapses while spawning is true; the level controller switches it off on a win.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour
{
    private float spawnTime = 0;
    public float spawnCooldown;

    public bool spawning = true;
    private bool greenLast;
    public GameObject greenCubeFab;
    public GameObject purpCubeFab;
    public GameObject spawnPoint;
    private float spawnX;
    private float spawnY;
    private float spawnZ;

    private void Awake()
    {
        spawnX = spawnPoint.transform.position.x;
        spawnY = spawnPoint.transform.position.y;
        spawnZ = spawnPoint.transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        // Resetting to zero drops overshoot: with cooldown 2, a spawn at 2.03 seconds makes the
        // next one due at 4.03.
        spawnTime += Time.deltaTime;
        if (spawning && spawnTime >= spawnCooldown)
        {
            // greenLast starts false, so the first spawn is green, then purple, and so on.
            if (greenLast)
            {
                Instantiate(purpCubeFab, new Vector3(spawnX, spawnY, spawnZ), Quaternion.identity);
                greenLast = false;
            }

            else
            {
                Instantiate(greenCubeFab, new Vector3(spawnX, spawnY, spawnZ), Quaternion.identity);
                greenLast = true;
            }
            spawnTime = 0;
        }
    }
}
