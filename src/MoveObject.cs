using UnityEngine;

/// <summary>
/// Places the controlled object under the mouse at a fixed distance from the main camera.
/// </summary>
public class MoveObject : MonoBehaviour
{
    public GameObject controlledObject;
    public float objectCamDist = 1f;

    // Start is called before the first frame update
    void Start()
    {

    }

    void MoveControlledObject()
    {
        if(!controlledObject)
        {
            return;
        }

        Vector3 objPos = Input.mousePosition;
        // ScreenToWorldPoint uses z as distance from the camera, so the object stays objectCamDist
        // away.
        objPos.z = objectCamDist; // this Z-value will be different when you move the cauldron in the oven. in that case cast a ray
        objPos = Camera.main.ScreenToWorldPoint(objPos);
        controlledObject.transform.position = objPos;
    }

    // Update is called once per frame
    void Update()
    {
        MoveControlledObject();
    }
}
