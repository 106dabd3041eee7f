/*
 * Moves this object after a target in FixedUpdate, either snapping to it or easing position and
 * rotation by damping factors. With wall clipping on, a sphere cast from wallClipStartPos toward
 * the target pulls the position in front of any hit. Rotation then blends from the start point's
 * rotation to the target's by progress along that line.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmoothFollow : MonoBehaviour
{

    [SerializeField]
    public Transform target;
    [SerializeField]
    public float positionDamping;
    [SerializeField]
    public float rotationDamping;

    /// <summary>
    /// Hides the inherited transform property with a cached reference that is set in Awake.
    /// </summary>
    new Transform transform;
    public bool useDamping = true;

    [Header("WallClip")]
    public bool useWallClip;
    public LayerMask wallClipMask;
    public Transform wallClipStartPos;
    public float sphereCastRadius = 0.3f;
    public Renderer[] transparentRenderers;
    public AnimationCurve transparencyByDistanceCurve;
    public List<Material> materials;

    void Awake()
    {
        transform = base.transform;

        if (target)
        {
            transform.Set(target);
        }
    }

    void FixedUpdate()
    {
        if (!target)
        {
            Debug.LogError("There is no target!");
            return;
        }

        Vector3 newPosition = target.position;

        if (useWallClip)
        {
            newPosition = WallClipPosition();
        }

        if (useDamping)
        {
            newPosition = Vector3.Lerp(transform.position, newPosition, Time.deltaTime * positionDamping);

            transform.position = newPosition;
            float distance = wallClipStartPos ? (wallClipStartPos.position - target.position).magnitude : 0f;
            // Progress is this object's distance from the start point divided by the
            // start-to-target distance. For example, 2 of 4 units gives 0.5, halfway between the
            // two rotations; with no start point it is 1.
            float progress = distance > 0f ? (transform.position - wallClipStartPos.position).magnitude / distance : 1f;

            Quaternion newRot = Quaternion.Lerp(wallClipStartPos ? wallClipStartPos.rotation : target.rotation, target.rotation, progress);
            transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime * rotationDamping);
        }
        else
        {
            transform.Set(target);
        }
    }

    private Vector3 WallClipPosition()
    {
        RaycastHit hit;

        Vector3 dir = target.position - wallClipStartPos.position;

        // The cast begins one radius behind the start point, with its length extended by the same
        // amount, so a collider touching the start point is not missed.
        Ray ray = new Ray(wallClipStartPos.position - dir.normalized * sphereCastRadius, dir);

        if (Physics.SphereCast(ray, sphereCastRadius, out hit, dir.magnitude + sphereCastRadius, wallClipMask.value, QueryTriggerInteraction.Ignore))
        {
            return wallClipStartPos.position + dir.normalized * (hit.distance - (sphereCastRadius * 6));
        }

        return target.position;
    }
}
