using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour
{
    private pb_Object target;
    private pb_Face nearest;
    public float travel = 50f;
    public float speed = 0.2f;

    void Start()
    {
        // The plane is travel by travel units, and Update wanders over that same range.
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
        // Centers the plane on (travel/2, 0, travel/2) so it covers the 0..travel square the mover
        // samples in Update.
        target.transform.position = new Vector3(travel * .5f, 0, travel * .5f);
        target.ToMesh();
        target.Refresh();

        // set upish camera position
        Camera cam = Camera.main;
        cam.transform.position = new Vector3(25f, 40f, 0f);
        cam.transform.localRotation = Quaternion.Euler(new Vector3(65, 0, 0));
    }

    void Update()
    {
        // move this transform in some random motion
        float t = Time.time * speed;
        // PerlinNoise stays roughly within 0..1, so x and z stay near 0..travel at a fixed height
        // of 2. The +1 offset keeps z from mirroring x.
        Vector3 worldPosition = new Vector3(Mathf.PerlinNoise(t, t) * travel, 2, Mathf.PerlinNoise(t + 1, t + 1) * travel);
        this.transform.position = worldPosition;

        if (target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Face vertices are in the mesh's local space, so the mover is compared in that space.
        Vector3 localPosition = target.transform.InverseTransformPoint(this.transform.position);

        // reset the color of the previous nearest face.
        if (nearest != null)
            target.SetFaceColor(nearest, Color.white);

        // find the nearest face
        int mLen = target.faces.Length;
        float distance = float.PositiveInfinity;
        // Seeding with face 0 requires at least one face; an empty faces array throws here.
        nearest = target.faces[0];

        // Since pb_object stores faces as an array, we have to test all of them.
        for (int i = 0; i < mLen; i++)
        {
            float d = Vector3.Distance(localPosition, FaceCenter(target, target.faces[i]));

            // Strict comparison, so on equal distances the earlier face wins.
            if (d < distance)
            {
                distance = d;
                nearest = target.faces[i];
            }
        }

        // highlight the nearest face by changing it's color to 'blue'
        target.SetFaceColor(nearest, Color.blue);

        // apply the color change to the mesh
        target.RefreshColors();
    }

    /**
        *	Get the average vertex position of a pb_Face.  This is not an efficient method,
        *	so don't go calling it all the time in Update unless necessary.  Try caching
        *	the return value if something like this is required each frame.
        */
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] v = pb.vertices;
        Vector3 avg = Vector3.zero;
        foreach (int i in face.distinctIndices)
        {
            avg.x += v[i].x;
            avg.y += v[i].y;
            avg.z += v[i].z;
        }

        // A face with no distinct indices divides by zero and gives NaN components.
        float div = (float)face.distinctIndices.Length;

        avg.x /= div;
        avg.y /= div;
        avg.z /= div;

        return avg;
    }
}
