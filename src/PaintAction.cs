/*
 * Paints with a spray can while the paint button is held. Each frame, the particles follow the
 * button. Mouse speed becomes a power capped at maxPaintVel, which sets the spray sound. A sphere
 * cast forward from hitPosition on the chosen layers passes that power to a RamenFillingPaint on
 * the first collider it hits.
 */
using UnityEngine;

public class PaintAction : BaseAction
{
    bool isPainting = false;

    [SerializeField] ParticleSystem canParticles;

    [SerializeField] LayerMask layermask;

    [SerializeField] AudioSource paintingSource;

    public float maxPaintVel = 2.5f;

    public string paintInput = "Charge";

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
        Paint();
    }

    public override void Gameaction() { }

    public override void Gameaction(float power) { }

    private void ProcessInput()
    {
        isPainting = Input.GetButton(paintInput);
        SetParticlesEnabled(isPainting);
    }

    private void Paint()
    {
        if(!isPainting)
        {
            paintingSource.volume = 0;
            return;
        }

        float velX = Mathf.Abs(Input.GetAxis("Mouse X")); // mouse velocity X - the faster you move, the more force it has
        float velY = Mathf.Abs(Input.GetAxis("Mouse Y")); // mouse velocity Y
        Vector2 vel = new Vector2(velX, velY);

        // Power is the length of the absolute mouse axis deltas: with 3 and 4 it is 5, which the
        // default cap then cuts to 2.5.
        float power = vel.magnitude;

        if (power > maxPaintVel)
        {
            power = maxPaintVel;
        }

        // At the 2.5 cap, the volume is 2.5/5*0.5 = 0.25 and the pitch 0.5+0.8 = 1.3, clamped to
        // 1.2; the pitch reaches that clamp once power is 2.
        paintingSource.volume = Mathf.Clamp01((power / 5) * 0.5f);
        paintingSource.pitch = Mathf.Clamp((power / 5) + 0.8f, 0.8f, 1.2f);

        float rayCastDistance = float.MaxValue;

        Ray ray = new Ray(hitPosition.position, hitPosition.forward);
        if (Physics.SphereCast(ray, radius, out RaycastHit hitInfo, rayCastDistance, layermask.value))
        {
            RamenFillingPaint ramenFilling = hitInfo.collider.GetComponent<RamenFillingPaint>();
            if(ramenFilling)
            {
                ramenFilling.PaintRamen(power);
            }
        }
    }

    private void SetParticlesEnabled(bool enabled)
    {
        if (canParticles.isPlaying && !enabled)
        {
            canParticles.Stop();
            return;
        }
        if (!canParticles.isPlaying && enabled)
        {
            canParticles.Play();
        }
    }
}
