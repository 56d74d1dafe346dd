/*
 * Each frame, orders A and B by X and by Z, and treats each as a 10-unit square centred on its
 * position. An axis counts as overlapping when the two centres are at most 10 units apart on that
 * axis. C and D are set to the object lower on X and lower on Z.
 */
using UnityEngine;

public class OverlapTest : MonoBehaviour
{
    public GameObject A;
    public GameObject B;
    public GameObject C;
    public GameObject D;

    void Update()
    {
        Check();
    }

    void Check()
    {

        float minX = A.transform.position.x < B.transform.position.x ? A.transform.position.x : B.transform.position.x;

        // This overwrites the inspector value every frame. On a tie, B is chosen.
        C = A.transform.position.x < B.transform.position.x ? A : B;

        float maxX = A.transform.position.x < B.transform.position.x ? B.transform.position.x : A.transform.position.x;

        float minZ = A.transform.position.z < B.transform.position.z ? A.transform.position.z : B.transform.position.z;

        D = A.transform.position.z < B.transform.position.z ? A : B;

        float maxZ = A.transform.position.z < B.transform.position.z ? B.transform.position.z : A.transform.position.z;



        bool doesIntersectX;
        bool doesIntersectZ;

        // For example, X values of 0 and 12 give 5 < 7, so there is no overlap. X values of 0 and
        // 10 give 5 < 5, which is false, so they overlap.
        if ((minX + 5f) < (maxX - 5f))
        {
            doesIntersectX = false;
        }
        else
        {
            doesIntersectX = true;
        }

        if ((minZ + 5f) < (maxZ - 5f))
        {
            doesIntersectZ = false;
        }
        else
        {
            doesIntersectZ = true;
        }
    }
}
