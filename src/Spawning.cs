/*
 * Once the GameManager on the same object reports isAlive, two coroutines run for as long as it
 * stays alive. One instantiates enemies at random spawn points every TimeToWaitBetweenSpawns
 * seconds and pauses while canSpawn is false. The other moves a single Key object to a random
 * spawn point and reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawning : MonoBehaviour
{
    public  GameObject            EnemyToSpawn;
    public  GameObject            Key;
    public  Transform             Items;
    public  Transform[]           spawnpoints;
    public  GameManager           _GM;
    public  bool                  canSpawn             = true;
    public  float                 TimeToWaitBetweenSpawns   = 2f;
    public int                     EnemiesAlive         = 1;
    void Start ()
    {
        Key.SetActive(false);
        // This replaces any value set in the inspector, so the GameManager must sit on this same
        // GameObject.
        _GM = GetComponent<GameManager>();
        StartCoroutine(SpawnEnemy());
        StartCoroutine(SpawnKey());
    }

    IEnumerator SpawnEnemy()
    {
        while(!_GM.isAlive)
        {
            yield return null;
        }
        yield return new WaitForSeconds(TimeToWaitBetweenSpawns);
        while(_GM.isAlive)
        {
            while(canSpawn && _GM.isAlive)
            {
                EnemiesAlive++;
                // Integer Random.Range excludes its maximum, so every index from 0 to
                // spawnpoints.Length - 1 can be picked.
                var EnemyInstance = Instantiate(EnemyToSpawn, spawnpoints[Random.Range(0,spawnpoints.Length)].position, transform.rotation);
                EnemyInstance.name = "Enemy";
                yield return new WaitForSeconds(TimeToWaitBetweenSpawns);
            }
            // Holds the spawner here until canSpawn turns true again.
            while(!canSpawn)
            {
                yield return null;
            }
            yield return null;
        }
    }

    IEnumerator SpawnKey()
    {
        while(!_GM.isAlive)
        {
            yield return null;
        }
        // The first key appears 90 seconds after play starts.
        yield return new WaitForSeconds(90);
        while(_GM.isAlive)
        {
            // The same Key object is reused and moved every two minutes, so only one key exists at
            // a time.
            Key.transform.position = spawnpoints[Random.Range(0,spawnpoints.Length)].position;
            Key.SetActive(true);
            yield return new WaitForSeconds(120);
        }
    }
}
