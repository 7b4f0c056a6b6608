/*
 * Turns a held charge button into a power value for the BaseAction on the same object. Pressing
 * the button starts the charge, and each frame adds the elapsed time. Letting go, or passing
 * maxChargeTime, sends currentChargeTime/maxChargeTime through InterpolationHelpers.Linear to the
 * action and then resets the charge.
 */
using UnityEngine;

public class ChargePower : MonoBehaviour
{
    public float maxChargeTime = 2.5f;

    private float currentChargeTime;

    private bool isCharging = false;

    public int chargeIntervals = 3;

    public string chargeInput = "Charge";

    BaseAction chargeAction;

    public bool GetIsCharging()
    {
        return isCharging;
    }

    // Start is called before the first frame update
    void Start()
    {
        ResetCharge();
        chargeAction = GetComponent<BaseAction>();
    }

    private void ProcessInput()
    {
        if (Input.GetButtonDown(chargeInput))
        {
            isCharging = true;
            Debug.Log("Start Charging");
        }
        else if (Input.GetButtonUp(chargeInput))
        {
            // Only a charge still in progress is released, so after an automatic release at full
            // charge, letting go of the button later does nothing.
            if (isCharging)
            {
                ReleaseCharge();
            }
        }
    }

    private void UpdateCharge()
    {
        if(isCharging)
        {
            currentChargeTime += Time.deltaTime;
            // The cap keeps the fraction at most 1; with the default 2.5 s, a charge released here
            // gives exactly 2.5/2.5 = 1.
            if(currentChargeTime > maxChargeTime)
            {
                currentChargeTime = maxChargeTime;
                ReleaseCharge();
            }
        }
    }

    private void ResetCharge()
    {
        currentChargeTime = 0;
        isCharging = false;
    }

    float CalculatePower()
    {
        return InterpolationHelpers.Linear(currentChargeTime / maxChargeTime);
    }

    private void ReleaseCharge()
    {
        Debug.Log("Stop Charging");

        if (chargeAction)
        {
            chargeAction.Gameaction(CalculatePower());
        }

        Debug.Log("Charge power: " + (currentChargeTime / maxChargeTime));

        ResetCharge();
    }

    // Update is called once per frame
    void Update()
    {
        ProcessInput();
        UpdateCharge();
    }
}
