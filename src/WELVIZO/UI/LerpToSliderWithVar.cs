/*
 * Drives the slider base toward a FloatVariable's value as a fraction of its maxValue. It
 * subscribes in Start, applies the value once, and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using WELVIZO.Variables;

namespace WELVIZO.UI
{
	public class LerpToSliderWithVar : LerpToSlider
	{
		[SerializeField]
		private FloatVariable floatVar;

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

			SetNumber( floatVar.Value / floatVar.maxValue );
		}
	}
}
