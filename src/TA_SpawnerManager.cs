/*
 * Spawns pooled enemies at points on the edge of the camera view that lie on walkable ground and
 * are clear of colliders and environment. A border point is chosen in viewport space; when there
 * is steering input, it leans toward the steered side with a one-in-two chance. A ray from the
 * near to the far clip plane then finds the ground behind that point. Each spawned enemy faces the
 * input handler's object and is added to the level's enemy list.
 */
using UnityEngine;

public class TA_SpawnerManager : MonoBehaviour {

    /// <summary>
    /// These fields hold only the last ray computed; each border pick overwrites them.
    /// </summary>
    private Vector3 _origin;
    private Vector3 _destiny;
    private Vector3 _direction;

    public void Spawn(string enemyName)
    {
        Vector3 position = GetSpawnPosition();

        // An empty name still computes a position but spawns nothing.
        if (enemyName != string.Empty)
        {
            GameObject enemy = Singleton<ObjectPool>.Instance.GetPooledGameObject(enemyName);
            enemy.transform.position = position;
            enemy.transform.LookAt(Singleton<InputHandler>.Instance.transform.position);
            Singleton<LevelManager>.Instance.Enemies.Add(enemy);
        }
    }

    public Vector3 GetSpawnPosition()
    {
        Vector3 position = GetRandomBorderPoint();

        // Keeps trying, up to 30 times, until a ray found ground (a miss gives the world origin)
        // and the spot is clear; a fully blocked view keeps the last point.
        for (int i = 0; i < 30 && (position == Vector3.zero || !CheckPosition(position)); i++)
        {
            position = GetRandomBorderPoint();
        }

        return position;
    }

    private bool CheckPosition(Vector3 position)
    {
        int layer =  LayerMask.GetMask("Collider", "Environment");

        // Any collider on either layer within 5 units rejects the spot.
        if (Physics.CheckSphere(position, 5, layer))
            return false;

        return true;
    }

    private Vector3 GetRandomBorderPoint()
    {
        float x = 0;
        float y = 0;

        // A value of 0 favors the steering direction when there is input; a value of 1, or no
        // input, takes a random point on any edge.
        int chooseBorderType = Random.Range(0, 2);

        // Rounded, so an analog stick's fractional values match the branches as -1, 0 or 1.
        float vertical = Mathf.Round(Luminosity.IO.InputManager.GetAxisRaw("Vertical"));
        float horizontal = Mathf.Round(Luminosity.IO.InputManager.GetAxisRaw("Horizontal"));
        if (chooseBorderType == 0 && (vertical != 0 || horizontal != 0))
        {
            // Steering right gives x = 1, the right edge, with y in the middle half of the view;
            // diagonals pick the matching corner, such as up-left giving (0, 1).
            if (vertical == 0 && horizontal == 1)
            {
                x = 1;
                y = Random.Range(0.25f, 0.75f);
            }
            else if (vertical == 0 && horizontal == -1)
            {
                x = 0;
                y = Random.Range(0.25f, 0.75f);
            }
            else if (vertical == 1 && horizontal == 0)
            {
                y = 1;
                x = Random.Range(0.25f, 0.75f);
            }
            else if (vertical == -1 && horizontal == 0)
            {
                y = 0;
                x = Random.Range(0.25f, 0.75f);
            }
            else if (vertical == 1 && horizontal == 1)
            {
                x = 1;
                y = 1;
            }
            else if (vertical == 1 && horizontal == -1)
            {
                x = 0;
                y = 1;
            }
            else if (vertical == -1 && horizontal == 1)
            {
                x = 1;
                y = 0;
            }
            else if (vertical == -1 && horizontal == -1)
            {
                x = 0;
                y = 0;
            }
        }
        else
        {
            // One coordinate is random and the other is pinned to 0 or 1; for example, xOrY 0 with
            // corner 1 gives y = 0, a point on the bottom edge.
            int xOrY = Random.Range(0, 2);
            if (xOrY == 0)
            {
                x = Random.Range(0f, 1f);
                int corner = Random.Range(0, 2);
                y = corner == 0 ? 1 : 0;
            }
            else
            {
                y = Random.Range(0f, 1f);
                int corner = Random.Range(0, 2);
                x = corner == 0 ? 1 : 0;
            }
        }

        // Viewport coordinates run from 0 to 1 starting at the bottom-left, so the ray passes
        // through that screen point from the near to the far clip plane.
        _origin = Camera.main.ViewportToWorldPoint(new Vector3(x, y, Camera.main.nearClipPlane));
        _destiny = Camera.main.ViewportToWorldPoint(new Vector3(x, y, Camera.main.farClipPlane));
        _direction = _destiny - _origin;

        RaycastHit hit;
        // Only the WalkableGround layer counts, at unlimited range.
        if (UnityEngine.Physics.Raycast(_origin, _direction.normalized, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("WalkableGround")))
        {
            if (hit.collider != null)
            {
                return hit.point;
            }
        }
        // If the ray misses, it returns the world origin, which GetSpawnPosition rejects.
        return Vector3.zero;
    }
}
