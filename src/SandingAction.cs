/*
 * Sands while the button is held. Mouse speed becomes a power capped at maxSandVel, which sets the
 * sanding sound. The power is passed to every RamenFilling along a 10-unit sphere cast from
 * hitPosition, pointing away from the main camera.
 */
using UnityEngine;

public class SandingAction : BaseAction
{
    bool isSanding = false;

    public float maxSandVel = 2.5f;

    public string sandInput = "Charge";

    [SerializeField] AudioSource sandingSource;

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        ProcessInput();
        Sand();
    }

    public override void Gameaction() { }

    public override void Gameaction(float power) { }

    private void ProcessInput()
    {
        isSanding = Input.GetButton(sandInput);
    }

    private void Sand()
    {
        // Releasing the button mutes the source through its volume instead of stopping it.
        if(!isSanding)
        {
            sandingSource.volume = 0;
            return;
        }

        float velX = Mathf.Abs(Input.GetAxis("Mouse X")); // mouse velocity X - the faster you move, the more force it has
        float velY = Mathf.Abs(Input.GetAxis("Mouse Y")); // mouse velocity Y
        Vector2 vel = new Vector2(velX, velY);

        float power = vel.magnitude;

        if (power > maxSandVel)
        {
            power = maxSandVel;
        }

        sandingSource.volume = Mathf.Clamp01((power / 5) * 0.5f);
        sandingSource.pitch = Mathf.Clamp((power / 5) + 0.8f, 0.8f, 1.2f);

        float raycastDistance = 10.0f;
        Vector3 hitDir = (hitPosition.position - Camera.main.transform.position);
        Ray ray = new Ray(hitPosition.position, hitDir);
        // SphereCastAll returns every collider on the path with no layer mask, so each filling
        // crossed is sanded, not only the nearest.
        RaycastHit[] hits = Physics.SphereCastAll(ray, radius, raycastDistance);

        foreach (RaycastHit hit in hits)
        {
            RamenFilling ramenFilling = hit.collider.gameObject.GetComponent<RamenFilling>();
            if(ramenFilling)
            {
                ramenFilling.SandRamen(power);
            }
        }
    }
}
