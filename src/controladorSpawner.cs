/*
 * Keeps up to MaxEnemies enemies alive by taking them from ObjectPool and placing them on ground
 * seen at a random screen edge. The enemy type is drawn from percentage weights in a normal or a
 * doom rate table, chosen by the static OnDoom flag. Inactive enemies are dropped from the tracked
 * list before each spawn check. OnGUI draws the static kill counter.
 */
using System.Collections.Generic;
using UnityEngine;
using Luminosity.IO;
using UnityEngine.UI;

public class controladorSpawner : MonoBehaviour {

    public EnemiesRate enemiesRateNormal;
    public EnemiesRate enemiesRateDoom;
    /// <summary>
    /// Static so other scripts can read it without a reference. It is assigned from
    /// enemiesPontosLoad in Start.
    /// </summary>
    public static EnemiesRate enemiesPontos;
    public EnemiesRate enemiesPontosLoad;
    /// <summary>
    /// Shared with controlaorpartida, which sets it to true once its timer runs out. Start resets
    /// it, so each match begins in normal mode.
    /// </summary>
    public static bool OnDoom = false;

    public int MaxEnemies;
    private float delay;

    /// <summary>
    /// Drawn in the top-right corner by OnGUI.
    /// </summary>
    public static int kills; // soma ao contador de kills

    List<GameObject> enemies = new List<GameObject>(); // lista de inimigos respectiva ao script
    /// <summary>
    /// These are written only by GetRandomBorderPoint, which builds the spawn ray from them.
    /// </summary>
    Vector3 origin;
    Vector3 destiny;
    Vector3 direction;

    public GameObject TestObject;

    void Start () {
       enemiesPontos = enemiesPontosLoad;
       OnDoom = false;
    }

    void Update () {

        if (InputManager.GetButton("Fire1", PlayerID.One))
        {
            // Holding Fire1 sets timeScale back to 1 on every frame it is held.
            Time.timeScale = 1f;
        }

        // 0.01 seconds is shorter than one frame at 60 fps (about 0.017 seconds), so a spawn check
        // runs almost every frame. Because delay resets to 0, there is at most one spawn per
        // frame.
        delay += Time.deltaTime;

        if (delay >= .01f)
        {
            delay = 0;
            UpdateEnemiesList();

            // With MaxEnemies 10, a spawn happens only while fewer than 10 are alive.
            if (enemies.Count < MaxEnemies)
            {
                if (OnDoom)
                    OnDoomSpawn();
                else
                    OnSpawn();
            }
        }
	}

    /// <summary>
    /// OnSpawn and OnDoomSpawn take the same steps. The doom difference comes only from
    /// GetNextEnemy reading OnDoom.
    /// </summary>
    public void OnSpawn()
    {
        Vector3 spawnPosition = GetSpawnPosition();

        string prefabName = GetNextEnemy();

        // An empty name means the roll landed in no band, so nothing spawns this tick.
        if (prefabName != "")
        {

            GameObject GO = ObjectPool.Instance.GetPooledGameObject(prefabName);
            // If the raycast missed, this position is Vector3.zero, so the enemy appears at the
            // world origin.
            GO.transform.position = spawnPosition;
            enemies.Add(GO);
        }
    }

    public void OnDoomSpawn()
    {
        Vector3 spawnPosition = GetSpawnPosition();

        string prefabName = GetNextEnemy();

        if (prefabName != "")
        {

            GameObject GO = ObjectPool.Instance.GetPooledGameObject(prefabName);
            GO.transform.position = spawnPosition;
            enemies.Add(GO);
        }
    }

    public Vector3 GetSpawnPosition()
    {
        return GetRandomBorderPoint();
    }

    /// <summary>
    /// Walks cumulative bands over 0 to 100, in the order listed. For example, with Goblin at 40
    /// and Beholder at 30, a roll of 25 gives Goblin and 55 gives Beholder. Because the comparisons
    /// are strict, a roll of exactly 40 matches no band. A roll at or above the sum of all weights
    /// also returns the empty name.
    /// </summary>
    string GetNextEnemy()
    {

        EnemiesRate er;

        if (OnDoom)
            er = enemiesRateDoom;
        else
            er = enemiesRateNormal;


        // The float overload of Random.Range includes both ends, so 100 itself can be rolled.
        float rate = Random.Range(0f, 100f);
        float ammount = 0;

        // GOBLIN
        if (rate < er.Goblin)
        {
            return "Goblin";
        }
        ammount += er.Goblin;

        // BEHOLDER
        if (rate > ammount && rate < ammount + er.Beholder)
        {
            return "Beholder";
        }
        ammount += er.Beholder;

        // IMP
        if (rate > ammount && rate < ammount + er.Imp)
        {
            return "Imp";
        }
        ammount += er.Imp;

        // NECROMANCER
        if (rate > ammount && rate < ammount + er.Necromancer)
        {
            return "Necromancer";
        }
        ammount += er.Necromancer;

      

        // ARMADILLO
        if (rate > ammount && rate < ammount + er.Armadillo)
        {
            return "Armadillo";
        }
        ammount += er.Armadillo;

        // RED IMP
        if (rate > ammount && rate < ammount + er.RedImp)
        {
            return "RedImp";
        }
        ammount += er.RedImp;

        // RED NECROMANCER
        if (rate > ammount && rate < ammount + er.RedNecromancer)
        {
            return "RedNecromancer";
        }
        ammount += er.RedNecromancer;

        // WOLF
        if (rate > ammount && rate < ammount + er.Wolf)
        {
            return "Wolf";
        }
        ammount += er.Wolf;

        // ORC
        if (rate > ammount && rate < ammount + er.Orc)
        {
            return "Orc";
        }
        ammount += er.Orc;

        // SPELL CASTER
        if (rate > ammount && rate < ammount + er.SpellCaster)
        {
            return "SpellCaster";
        }
        ammount += er.SpellCaster;

        // Golem
        if (rate > ammount && rate < ammount + er.Golem)
        {
            return "Golem";
        }
        ammount += er.Golem;

        // Ent
        if (rate > ammount && rate < ammount + er.Ent)
        {
            return "Ent";
        }
        return "";
    }

    /// <summary>
    /// Iterating backwards lets RemoveAt shift only the items already visited.
    /// </summary>
    private void UpdateEnemiesList()
    {
        for (int i = enemies.Count - 1; i >= 0; i--)
        {
            // activeSelf reads only the object's own flag, so a child of an inactive parent stays
            // in the list.
            if (!enemies[i].activeSelf)
            {
                enemies.RemoveAt(i);
            }
        }
    }

    void OnGUI()
    {
        // Label height and font size are 5% of the screen height in integer math. For example, a
        // 1080-pixel-high screen gives 54 pixels.
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 5 / 100);
        style.alignment = TextAnchor.UpperRight;
        style.fontSize = h * 5 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
        string e = kills.ToString();
        GUI.Label(rect, e, style);
    }

    /// <summary>
    /// Picks a viewport point on the screen edge and casts a ray from the near plane to the far
    /// plane through it. It returns the first hit on the WalkableGround layer, or Vector3.zero when
    /// nothing is hit.
    /// </summary>
    private Vector3 GetRandomBorderPoint()
    {

        float sideZLimit = 0;
        float sideXLimit = 0;

        // choose a side
        int fixedAxis = Random.Range(0, 2);

        // Rounded, so an analog stick's fractional values match the cases below as -1, 0 or 1;
        // with no input the random side below is used.
        float v = Mathf.Round(InputManager.GetAxisRaw("Vertical", PlayerID.One));
        float h = Mathf.Round(InputManager.GetAxisRaw("Horizontal", PlayerID.One));

        if (fixedAxis == 0 && (v != 0 || h != 0)) // fixed Vertical side (X variable)
        {

            // Going by the code, h = 1 selects the right edge (viewport X = 1) and v = 1 the top
            // edge (viewport Y = 1), along the middle half of that edge. A diagonal input picks
            // the matching corner.
            if (v == 0 && h == 1) // N
            {
                sideXLimit = 1;
                sideZLimit = Random.Range(.25f, .75f);
            }

            if (v == 0 && h == -1) // S
            {
                sideXLimit = 0;
                sideZLimit = Random.Range(.25f, .75f);

            }

            if (v == 1 && h == 0) // E
            {
                sideZLimit = 1;
                sideXLimit = Random.Range(.25f, .75f);
            }

            if (v == -1 && h == 0) // W
            {
                sideZLimit = 0;
                sideXLimit = Random.Range(.25f, .75f);
            }

            if (v == 1 && h == 1) // NE
            {
                sideXLimit = 1;
                sideZLimit = 1;
            }

            if (v == 1 && h == -1) // SE
            {
                sideXLimit = 0;
                sideZLimit = 1;
            }

            if (v == -1 && h == 1) // NW
            {
                sideXLimit = 1;
                sideZLimit = 0;
            }

            if (v == -1 && h == -1) // SW
            {
                sideXLimit = 0;
                sideZLimit = 0;
            }
        }
        else // Fixed Horizontal side (Z variable)
        {
            // Without input, or on the other half of the coin flip, any point along a random edge
            // is used.
            if (Random.Range(0, 2) == 0)
            {
                sideXLimit = Random.Range(0f, 1f);
                sideZLimit = Random.Range(0, 2) == 0 ? 1 : 0;
            }
            else
            {
                sideZLimit = Random.Range(0f, 1f);
                sideXLimit = Random.Range(0, 2) == 0 ? 1 : 0;
            }
        }

        // The viewport Z is the distance from the camera, so these two points lie on the same
        // screen point at the near and far clip planes.
        origin = Camera.main.ViewportToWorldPoint(new Vector3(sideXLimit, sideZLimit, Camera.main.nearClipPlane));
        destiny = Camera.main.ViewportToWorldPoint(new Vector3(sideXLimit, sideZLimit, Camera.main.farClipPlane));
        direction = destiny - origin;

        RaycastHit hit;
        if (Physics.Raycast(origin, direction.normalized, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("WalkableGround"))) && hit.collider != null)
        {
            return hit.point;
        }

        // A miss returns Vector3.zero, which OnSpawn uses as the spawn position.
        return Vector3.zero;
    }
}
