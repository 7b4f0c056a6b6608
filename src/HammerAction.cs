using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Charged hammer swing: the released power decides how many sphere casts run and which bits they
/// break.
/// </summary>
public class HammerAction : BaseAction
{
    RamenManager ramenBrick;
    ChargePower powerScript;

    public float maxForce = 2;
    public float maxRadius = 0.2f;
    float minPowerToBreak;

    Animator hammerAnimator;

    [SerializeField]
    private WELVIZO.SimpleAudioEvent hammerHit;

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        ramenBrick = FindObjectOfType<RamenManager>();
        powerScript = GetComponent<ChargePower>();

        if(!powerScript)
        {
            Debug.LogError("HammerAction script requiers ChargePower script on same gameobject");
            return;
        }

        // Each charge interval is one step of power; with 3 intervals a bit needs power of 1/3
        // for the first split, 2/3 for the second and a full charge for the third.
        minPowerToBreak = powerScript.chargeIntervals > 0 ? 1f / powerScript.chargeIntervals : 0f;

        hammerAnimator = GetComponent<Animator>();
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (!powerScript)
        {
            return;
        }

        if (!hammerAnimator)
        {
            return;
        }

        hammerAnimator.SetBool("isCharging", powerScript.GetIsCharging());

    }

    public override void Gameaction() { }

    public override void Gameaction(float power)
    {
        if(!powerScript)
        {
            return;
        }

        float rayCastDistance = 10f;
        // The cast runs from the hit point away from the camera, so it goes into the scene along
        // the view line.
        Vector3 hitDir = (hitPosition.position - Camera.main.transform.position);
        Ray hammerRay = new Ray(hitPosition.position, hitDir);

        // break points in X, where X = power * charge intervals
        float breakPointForce = Mathf.Lerp(0, maxForce, power);
        StartCoroutine(BreakRamenBits(power, hammerRay, rayCastDistance, breakPointForce));

        PlayThudAudio();
    }

    private void PlayThudAudio()
    {
        // Play noise thud after hitting
        if (WELVIZO.WELVIZOAudioManager.Exist)
        {
            WELVIZO.WELVIZOAudioManager.instance.PlaySFX(hammerHit);
        }
    }

    IEnumerator BreakRamenBits(float power, Ray hammerRay, float raycastDistance, float force)
    {
        // Truncation means power 0.9 with 3 intervals gives 2 splits, and a full charge of 1.0
        // gives 3.
        int splits = (int)(power * powerScript.chargeIntervals);

        for (int i = 0; i < splits; ++i)
        {
            // The radius widens with each split, from the base radius toward maxRadius but never
            // reaching it, since i/(splits+1) stays below 1.
            float radius = Mathf.Lerp(this.radius, maxRadius, ((float)i / (splits + 1)));
            RaycastHit[] hits = Physics.SphereCastAll(hammerRay, radius, raycastDistance);

            foreach (RaycastHit hit in hits)
            {
                RamenBit bit = hit.collider.gameObject.GetComponent<RamenBit>();

                // A bit is only broken on split i when power reaches (i+1) steps, so a full charge
                // breaks on every split.
                if (bit && power >= (1 + i) * minPowerToBreak)
                {
                    bit.Break(hit.point, force);
                    // Waiting a physics step after each break lets the broken pieces appear before
                    // the next cast.
                    yield return new WaitForFixedUpdate();
                }
            }
        }

        yield return new WaitForFixedUpdate();
    }
}
