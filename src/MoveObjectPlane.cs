/*
 * Moves a chosen object to the point where the mouse ray from this camera meets a fixed plane. The
 * serialized Vector4 holds the plane's normal in xyz and its distance in w and is turned into a
 * Plane once in Start. The camera is fetched on first use.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MoveObjectPlane : MonoBehaviour
{
    public GameObject controlledObject;
    public float objectCamDist = 1f;

    [SerializeField] Vector4 plane;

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

        // If the ray is parallel to the plane or points away from it, the object stays where it
        // was.
        if (movementPlane.Raycast(ray, out float enter))
        {
            controlledObject.transform.position = ray.GetPoint(enter);
        }
    }

    // Update is called once per frame
    void Update()
    {
        MoveControlledObject();
    }
}
