/*
 * Tracks a FloatVariable and sets it as the number to slide toward, optionally mapping a 0 to 1
 * value onto valueRange.
 */
using UnityEngine;
using WELVIZO.Variables;
using TMPro;

namespace WELVIZO.UI
{
	public class SlidingNumberTextWithVar : SlidingNumberText
	{
		[SerializeField]
		private FloatVariable floatVar;

		[SerializeField]
		private bool between01;

		[SerializeField]
		[ConditionalHide("between01")]
		private RangedFloat valueRange;

		private void Start()
		{
			floatVar.onUpdate += OnVarChanged;
			OnVarChanged();
		}

		private void OnDestroy()
		{
			floatVar.onUpdate -= OnVarChanged;
		}

		private void OnVarChanged()
		{
			float lerpNumber = floatVar.Value;

			if( between01 )
				lerpNumber = valueRange.Lerp( Mathf.Clamp01( floatVar.Value ) );

			SetNumber( lerpNumber );
			// Writes int text at once whatever isInt says, and Update overwrites it each frame.
			SetTextInt();
		}
	}
}
