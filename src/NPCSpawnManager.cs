/*
 * Spawns NPCs forever at random intervals, picking a random prefab and a random spawn point each
 * time. Start optionally replaces the interval range with a GameSettings preset, then shortens it
 * by player count in modes 1 and 3, and starts the loop only once StoryManager.CurrentStage
 * reaches LevelRequirement. The loop waits SpawnTimeDelay, lengthens the range once by the
 * matching decoration bonus, then repeats its wait and spawn. ForceSpawning lets NPCController
 * place a single NPC with a given tint.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NPCSpawnManager : MonoBehaviour
{
    public enum SpawnPresetType
    {
        None,
        Slimes,
        GhostsLeft,
        GhostsRight,
        Thieves,
        SlimesElite,
        GhostsLeftElite,
        GhostsRightElite,
        ThievesElite
    }

    public GameObject[] NPCPrefabs;
    public Transform[] SpawnPositions;
    public float SpawnTimeDelay;
    public int LevelRequirement;

    public ObjectController.OBJECTTYPE InfluencedByObjectType;

    /// <summary>
    /// Minimum (x) and maximum (y) seconds between two spawns.
    /// </summary>
    public Vector2 SpawnTimeRange = new Vector2(60, 120);
    private int playerCount = 1;

    public SpawnPresetType SpawnRatePreset;

    void Start()
    {
        //Override Spawn Times Menu
        if (GameSettings.OverrideSpawnTimes)
        {
            // The preset override runs before the player-count scaling, so the scaling applies to
            // preset ranges too.
            SetSpawnTimeRange();
        }

        //Set Spawn Time with Player Count
        if (SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE) == 1 || SaveFileManager.GetIntAtIndex(SaveFileConstants.SAVECONSTS.PRESET_MODE) == 3)
        {
            playerCount = System.Linq.Enumerable.Where(GameSettings.PlayersEnabled, s => s).Count();
            // Both bounds shrink by EnemySpawnPlayerCountMod per extra enabled player; for
            // example, a mod of 0.1 with 3 players gives a factor of 0.8, turning (60, 120) into
            // (48, 96).
            SpawnTimeRange *= 1 - (GameSettings.EnemySpawnPlayerCountMod * (playerCount - 1));
        }

        if (StoryManager.CurrentStage >= LevelRequirement)
        {
            StartCoroutine(SpawnLoop());
        }
    }

    void Update()
    {

    }
    void SetSpawnTimeRange()
    {
        // None, or any unmatched value, keeps the range set in the inspector.
        switch (SpawnRatePreset)
        {
            case SpawnPresetType.Slimes:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeSlimes;
                break;
            case SpawnPresetType.GhostsLeft:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeGhostsLeft;
                break;
            case SpawnPresetType.GhostsRight:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeGhostsRight;
                break;
            case SpawnPresetType.Thieves:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeThieves;
                break;
            case SpawnPresetType.SlimesElite:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeSlimesElite;
                break;
            case SpawnPresetType.GhostsLeftElite:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeGhostsLeftElite;
                break;
            case SpawnPresetType.GhostsRightElite:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeGhostsRightElite;
                break;
            case SpawnPresetType.ThievesElite:
                SpawnTimeRange = GameSettings.EnemySpawnTimeRangeThievesElite;
                break;
        }
    }

    public void ForceSpawning(GameObject prefab, Transform pos, Color color, bool flip)
    {
        // Spawned as a child of pos, then detached so it keeps the world position but no longer
        // follows the spawn transform.
        GameObject SpawnedNPC = Instantiate(prefab, pos);
        SpawnedNPC.transform.parent = null;
        // The tint is set before the NPC's Start runs, and Start replaces only a white tint.
        SpawnedNPC.GetComponent<NPCController>().CharacterSpriteRenderer.color = color;
        SpawnedNPC.GetComponent<NPCController>().CharacterSpriteRenderer.flipX = flip;
    }

    IEnumerator SpawnLoop()
    {
        yield return new WaitForSeconds(SpawnTimeDelay);
        yield return new WaitForEndOfFrame();

        switch (InfluencedByObjectType)
        {
            case ObjectController.OBJECTTYPE.Decoration_LowerEnemySpawnGhosts:
                // Each bonus point lengthens both bounds by 10%, so a bonus of 2 scales the range
                // by 1.2; the bonus is read once, and a GamePlayManager must be in the scene.
                SpawnTimeRange += SpawnTimeRange * FindObjectOfType<GamePlayManager>().LowerEnemySpawnBonusGhosts * 0.1f;
                break;

            case ObjectController.OBJECTTYPE.Decoration_LowerEnemySpawnSlimes:
                SpawnTimeRange += SpawnTimeRange * FindObjectOfType<GamePlayManager>().LowerEnemySpawnBonusSlimes * 0.1f;
                break;

            case ObjectController.OBJECTTYPE.Decoration_LowerEnemySpawnThieves:
                SpawnTimeRange += SpawnTimeRange * FindObjectOfType<GamePlayManager>().LowerEnemySpawnBonusThieves * 0.1f;
                break;
        }

        while (true)
        {
            // Instant spawning is checked on every pass and replaces the random wait with one
            // second.
            if (GameSettings.EnableInstantEnemySpawning)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(Random.Range(SpawnTimeRange.x, SpawnTimeRange.y));
            }


            // The integer Range maximum is exclusive, so any index of either array can be chosen;
            // both arrays must be non-empty.
            int randomPrefab = Random.Range(0, NPCPrefabs.Length);
            int randomSpawnPoint = Random.Range(0, SpawnPositions.Length);
            GameObject SpawnedNPC = Instantiate(NPCPrefabs[randomPrefab], SpawnPositions[randomSpawnPoint]);
            SpawnedNPC.transform.parent = null;
        }
    }
}
