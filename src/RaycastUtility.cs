using System;
using System.Collections.Generic;
using UnityEngine;

public class RaycastUtility : Singleton<RaycastUtility>
{
    /// <summary>
    /// Returns true only when the first thing the sphere cast hits carries the target tag.
    /// </summary>
    public bool SphereCastCheckBox(Vector3 rayOrigin, Vector3 rayDirection, float sphereRadius, float rayLenght, LayerMask obstacleLayers, LayerMask targetLayers, string targetTag)
    {
        LayerMask allMask = obstacleLayers | targetLayers;

        // A check of the sphere at the origin comes before the cast: if anything is already that
        // close, the result depends only on a target-tagged collider of the target layers being
        // within that sphere.
        if (Physics.CheckSphere(rayOrigin, sphereRadius, allMask))
        {
            foreach (Collider near in Physics.OverlapSphere(rayOrigin, sphereRadius, targetLayers))
            {
                if (near.tag == targetTag)
                {
                    return true;
                }
            }

            return false;
        }

        if (Physics.SphereCast(rayOrigin, sphereRadius, rayDirection, out RaycastHit hit, rayLenght, allMask))
        {
            if (hit.collider.tag == targetTag)
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Returns null, not an empty array, when nothing overlaps, so callers must check for null.
    /// </summary>
    public Collider[] Overlap(Vector3 overlapPosition, LayerMask targetMasks)
    {
        if (Physics.CheckSphere(overlapPosition, 1, targetMasks))
        {
            Collider[] hitColliders = Physics.OverlapSphere(overlapPosition, 1, targetMasks);

            return hitColliders;
        }
        else
        {
            return null;
        }
    }

    public Collider[] Overlap(Vector3 overlapPosition, LayerMask targetMasks, float radius)
    {
        if (Physics.CheckSphere(overlapPosition, radius, targetMasks))
        {
            Collider[] hitColliders = Physics.OverlapSphere(overlapPosition, radius, targetMasks);

            return hitColliders;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns a default RaycastHit, whose collider is null, for a miss, for a hit carrying the
    /// ignored tag, for an Enemy outside the camera view, or for an object whose name has
    /// "Explosion" in it.
    /// </summary>
    public RaycastHit SphereCast(Vector3 rayOrigin, Vector3 rayDirection, float sphereRadius, float rayLenght, string targetTag, string tagToIgnore, int targetMask)
    {

        if (Physics.SphereCast(rayOrigin, sphereRadius, rayDirection, out RaycastHit hit, rayLenght, targetMask))
        {
            Vector3 screenPoint = Camera.main.WorldToViewportPoint(hit.collider.gameObject.transform.position);
            if (hit.collider.tag == "Enemy")
            {
                // Viewport coordinates outside roughly 0..1 mean the enemy is off screen; the
                // check uses the object's pivot position, not its bounds.
                if (screenPoint.x > 1.0001f || screenPoint.x < -0.001f || screenPoint.y > 1.0001f || screenPoint.y < -0.001f)
                {
                    hit = new RaycastHit();
                    return hit;
                }
            }
            if (hit.collider.name.Contains("Explosion"))
            {
                hit = new RaycastHit();
                return hit;
            }

            if (hit.collider.tag != tagToIgnore)
            {
                return hit;
            }
        }
        else
        {
            hit = new RaycastHit();
            return hit;
        }

        // Reached only when the hit has the ignored tag, which counts as a miss.
        hit = new RaycastHit();
        return hit;
    }

    /// <summary>
    /// Casts from the origin along +Z over a distance of one radius and keeps the same hits the
    /// single cast would accept.
    /// </summary>
    public List<RaycastHit> SphereCastList(Vector3 rayOrigin, float sphereRadius, string tagToIgnore, int targetMask)
    {
        RaycastHit[] hits = Physics.SphereCastAll(rayOrigin, sphereRadius, Vector3.forward, sphereRadius, targetMask);
        var returnHits = new List<RaycastHit>();
        if (hits != null)
        {
            foreach (RaycastHit hit in hits)
            {
                Vector3 screenPoint = Camera.main.WorldToViewportPoint(hit.collider.gameObject.transform.position);
                if (hit.collider.tag == "Enemy")
                {
                    if (screenPoint.x > 1.0001f || screenPoint.x < -0.001f || screenPoint.y > 1.0001f || screenPoint.y < -0.001f)
                    {
                        continue;
                    }
                }

                if (hit.collider.name.Contains("Explosion"))
                    continue;


                if (hit.collider.tag != tagToIgnore)
                {
                    returnHits.Add(hit);
                }
            }
        }

        return returnHits;
    }
}
