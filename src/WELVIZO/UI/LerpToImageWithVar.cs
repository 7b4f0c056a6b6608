/*
 * Feeds a FloatVariable, taken as a fraction of its max, into the image fill, and can tint the
 * image from colorA to colorB by that fraction.
 */
using UnityEngine;
using UnityEngine.UI;
using WELVIZO.Variables;

namespace WELVIZO.UI
{
	public class LerpToImageWithVar : LerpToImage
	{
		[SerializeField]
		private FloatVariable floatVar;

		[SerializeField]
		private bool lerpColor;

		[SerializeField]
		[ConditionalHide("lerpColor")]
		private Color colorA;

		[SerializeField]
		[ConditionalHide("lerpColor")]
		private Color colorB;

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
			if( !floatVar.hasMaxValue )
				ConsoleLog.PrintError( "Float: " + floatVar.name + " : has no max value for changing slider" );

			// Value 30 with maxValue 120 sets a target of 0.25, and the error logged above does
			// not stop the division.
			SetNumber( floatVar.Value / floatVar.maxValue );
		}

		protected override void Update()
		{
			base.Update();

			// Uses the eased currentNumber, so colour and fill move together.
			if( lerpColor )
				image.color = Color.Lerp( colorA, colorB, currentNumber );
		}
	}
}
