/*
 * Moves a sanding tool with the mouse, blending between a fixed movement plane and the surface of
 * objects on the chosen layers. Each frame, the mouse ray gives a plane point and, when it hits
 * those layers, a surface point and normal. Holding the left button over the surface raises a
 * blend value and starts the particles; otherwise the value falls. The tool's position and up
 * direction follow that blend between the two points and the two normals.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MoveObjectSander : MonoBehaviour
{
    public GameObject controlledObject;
    public float objectCamDist = 1f;

    [SerializeField] Vector4 plane;

    [SerializeField] ParticleSystem sandingSystem;

    Plane movementPlane;

    private Camera cam;
    private Camera Cam
    {
        get
        {
            if (!cam)
            {
                cam = GetComponent<Camera>();
            }
            return cam;
        }
    }

    [SerializeField] LayerMask layermask;

    /// <summary>
    /// Blend from 0 (on the plane) to 1 (on the surface); at movementSpeed 4, a full change takes a
    /// quarter of a second.
    /// </summary>
    float movementAlpha = 0;
    float movementSpeed = 4f;

    Vector3 planePoint;
    Vector3 planeUp = Vector3.up;

    Vector3 vaseUp;
    Vector3 vasePoint;

    bool vaseUsed = false; // true if the raycast to vase has once returned some valid position

    // Start is called before the first frame update
    void Start()
    {
        movementPlane = new Plane(new Vector3(plane.x, plane.y, plane.z), plane.w);
    }

    void MoveControlledObject()
    {
        if (!controlledObject)
        {
            return;
        }

        Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1);
        Ray ray = Cam.ScreenPointToRay(mousePos);

        // If the plane is missed, planePoint keeps its last value, and that value is the zero
        // vector until the first hit.
        if (movementPlane.Raycast(ray, out float enter))
        {
            planeUp = Vector3.up;
            planePoint = ray.GetPoint(enter);
        }

        if(Physics.Raycast(ray, out RaycastHit vaseHit, float.MaxValue, layermask.value))
        {
            vaseUsed = true;

            vaseUp = vaseHit.normal;
            vasePoint = vaseHit.point;

            if (Input.GetMouseButton(0))
            {
                movementAlpha = Mathf.Clamp01(movementAlpha + Time.deltaTime * movementSpeed);
                EnableParticles(true);
            }
            else
            {
                movementAlpha = Mathf.Clamp01(movementAlpha - Time.deltaTime * movementSpeed);
                EnableParticles(false);
            }

            controlledObject.transform.position = Vector3.Lerp(planePoint, vasePoint, movementAlpha);
            controlledObject.transform.up = Vector3.Lerp(planeUp, vaseUp, movementAlpha);
        }
        else
        {
            movementAlpha = Mathf.Clamp01(movementAlpha - Time.deltaTime * movementSpeed);

            // After the ray leaves the surface, the tool slides back toward the plane from the
            // last surface hit instead of jumping.
            if (vaseUsed)
            {
                controlledObject.transform.position = Vector3.Lerp(planePoint, vasePoint, movementAlpha);
                controlledObject.transform.up = Vector3.Lerp(planeUp, vaseUp, movementAlpha);
            }
            else
            {
                controlledObject.transform.position = planePoint;
                controlledObject.transform.up = planeUp;
            }

            EnableParticles(false);
        }
    }
    
    void EnableParticles(bool enabled)
    {
        // Stop and Play are called only when the state changes, so holding the button does not
        // restart the particles every frame.
        if (sandingSystem.isPlaying && !enabled)
        {
            sandingSystem.Stop();
            return;
        }
        if (!sandingSystem.isPlaying && enabled)
        {
            sandingSystem.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        MoveControlledObject();
    }
}
