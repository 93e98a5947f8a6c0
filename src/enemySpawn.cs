/*
 * Runs the wave loop and its music. Update starts SpawnWave once no wave is active and
 * waveCooldown seconds have passed since the last frame with enemies, then bumps waveCount, which
 * enemies read in Awake to scale their health. SpawnWave sets immunities on the wave's immune
 * prefabs and, on boss waves, spawns a boss and switches the music. It then spawns weighted random
 * enemy types in groups until the wave's count is reached, and clears waveActive at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class enemySpawn : MonoBehaviour
{
    public Transform enemySpawnPoint;
    /// <summary>
    /// True while a SpawnWave coroutine runs; it keeps Update from starting another wave.
    /// </summary>
    private bool waveActive;

    
    public float waveCooldown;
    /// <summary>
    /// Time of the latest frame with enemies alive; the next wave waits waveCooldown seconds past
    /// it.
    /// </summary>
    float waveEnded;

    [System.Serializable]
    public class Wave
    {
        public string name;
        public bool bossWave;
        public Transform enemyNormal;
        public Transform enemySmall;
        public Transform enemyBig;

        public Transform enemyBoss;
        public Transform immunSmall;
        public Transform immunNormal;
        public Transform immunBig;
        /// <summary>
        /// Chance per spawn, from 0 to 1, of using the immune prefab instead of the plain one.
        /// </summary>
        public float immunityChance;
        public magicType immunityThisWave;
        public float bigChance;
        /// <summary>
        /// normalChance and smallChance are cumulative thresholds on one roll, and whatever lies
        /// above their sum goes to big enemies.
        /// </summary>
        public float normalChance;
        public float smallChance;
        /// <summary>
        /// Reset at each wave start; normal enemies add 2, small ones 1 and big ones 4.
        /// </summary>
        public int enemiesSpawned;
        public int maxEnemiesAtOnce;
        public int count;
        /// <summary>
        /// Whole seconds between groups, with both ends inclusive.
        /// </summary>
        public int minWait;
        public int maxWait;
    }

    public Wave[] waves;

    public int waveCount;

    public GameObject text;

    [SerializeField]private EventReference newWaveSound;
    
    [SerializeField]private EventReference gameMusicEvent;
    private EventInstance gameMusic;

    [SerializeField]private EventReference bossMusicEvent;
    private EventInstance bossMusic;

    private void Start()
    {
        gameMusic = RuntimeManager.CreateInstance(gameMusicEvent);
        bossMusic = RuntimeManager.CreateInstance(bossMusicEvent);
        gameMusic.start();
    }

    void Update()
    {
        if(waveActive == false && (waveEnded + waveCooldown < Time.time))
        {
        
            RuntimeManager.PlayOneShot(newWaveSound);
            // The banner reads waveCount in its Start, which runs after the increment below, so
            // waves are shown numbered from 1.
            Instantiate(text, Vector2.zero, Quaternion.identity);
            // From the eleventh wave on, waves[10] repeats, so the array needs at least eleven
            // entries.
            if(waveCount > 9){
            StartCoroutine(SpawnWave(waves[10]));
            }
            else{
            StartCoroutine(SpawnWave(waves[waveCount]));
            }
            waveCount++;
            
        }

        // Restarts the cooldown on every frame that has enemies.
        if (GameObject.FindGameObjectsWithTag("Enemy").Length != 0)
        {
            waveEnded = Time.time;
        }
    }
    
    IEnumerator SpawnWave(Wave _wave)
    {
        waveActive = true;
        // A repeated wave counts its spawns from zero again.
        _wave.enemiesSpawned = 0;
        if (_wave.immunityThisWave != magicType.none)
        {
            // This writes to the prefab's component, so later instances of that prefab take this
            // immunity until another wave changes it.
            _wave.immunSmall.GetComponent<enemyController>().immunity = _wave.immunityThisWave;
            _wave.immunNormal.GetComponent<enemyController>().immunity = _wave.immunityThisWave;
            _wave.immunBig.GetComponent<enemyController>().immunity = _wave.immunityThisWave;
        }
        else
        {
            // With magicType.none, each immune prefab draws its own immunity from the values 0 to
            // 3.
            _wave.immunSmall.GetComponent<enemyController>().immunity = (magicType)UnityEngine.Random.Range(0, 4);
            _wave.immunNormal.GetComponent<enemyController>().immunity = (magicType)UnityEngine.Random.Range(0, 4);
            _wave.immunBig.GetComponent<enemyController>().immunity = (magicType)UnityEngine.Random.Range(0, 4);
        }
        if (_wave.bossWave)
        {
            gameMusic.stop(STOP_MODE.ALLOWFADEOUT);
            bossMusic.start();
            // The boss appears 1.5 units above the spawner, not at the spawn point.
            Instantiate(_wave.enemyBoss,
                new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z),
                Quaternion.identity);
        }

        while (_wave.enemiesSpawned < _wave.count)
        {
            // Group size is random, from 1 up to maxEnemiesAtOnce, and each spawn inside a group
            // is followed by a 1.5 second wait.
            for (int i = 0; i < UnityEngine.Random.Range(1, _wave.maxEnemiesAtOnce+1); i++)
            {     
                var enemyType = UnityEngine.Random.Range(0f, 1f);
           
                // One roll picks the type: with normalChance 0.5 and smallChance 0.3, a roll of
                // 0.2 gives normal, 0.6 gives small and 0.85 gives big.
                if (enemyType < _wave.normalChance)
                {
                    if (UnityEngine.Random.Range(0f, 1f) < _wave.immunityChance)
                    {
                        Instantiate(_wave.immunNormal, enemySpawnPoint.position, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(_wave.enemyNormal, enemySpawnPoint.position, Quaternion.identity);
                    }
                // count is checked only between groups, so a wave can spawn past it; a count of 10
                // may end at 11 or more.
                _wave.enemiesSpawned += 2;
                }
                else if (enemyType < _wave.smallChance + _wave.normalChance)
                {
                    if (UnityEngine.Random.Range(0f, 1f) < _wave.immunityChance)
                    {
                        // Small enemies spawn one unit below the spawn point, and big ones one
                        // unit above it.
                        Instantiate(_wave.immunSmall, enemySpawnPoint.position - Vector3.up, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(_wave.enemySmall, enemySpawnPoint.position- Vector3.up, Quaternion.identity);
                    }
                    _wave.enemiesSpawned += 1;
                }
                else
                {
                   if (UnityEngine.Random.Range(0f, 1f) < _wave.immunityChance)
                   {
                       Instantiate(_wave.immunBig, enemySpawnPoint.position + Vector3.up, Quaternion.identity);
                   }
                   else
                   {
                Instantiate(_wave.enemyBig, enemySpawnPoint.position + Vector3.up, Quaternion.identity);
                   }

                   _wave.enemiesSpawned += 4;
                }
                yield return new WaitForSeconds(1.5f);
            }
            
            // Integer Random.Range excludes its max, so the +1 makes maxWait reachable: 2 and 4
            // give 2, 3 or 4 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(_wave.minWait, _wave.maxWait + 1));
        }

        // After a boss wave, the boss music plays on until the boss is dead.
        if (_wave.bossWave)
        {
            while (Array.Exists(FindObjectsOfType<enemyController>(), enemy => enemy.isBossEnemy)) yield return null;
            bossMusic.stop(STOP_MODE.ALLOWFADEOUT);
            gameMusic.start();
        }
        // On boss waves this is cleared only after the boss is gone, so no new wave starts before
        // then.
        waveActive = false;

    }
}
