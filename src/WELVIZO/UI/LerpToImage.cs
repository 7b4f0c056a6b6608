/*
 * Drives an Image's fill amount from the number that LerpToNumber eases, and ForceSlider jumps
 * straight to a value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVIZO.UI
{
	public class LerpToImage : LerpToNumber
	{
		[SerializeField]
		public Image image;

		protected virtual void Awake()
		{
			if( image == null )
				image = GetComponent<Image>();
		}

		public void ForceSlider( float value )
		{
			image.fillAmount = value;
			currentNumber = value;
			initialNumber = value;
			desiredNumber = value;
		}

		protected override void Update()
		{
			base.Update();
			// Runs after base.Update so the fill shows any change it made to currentNumber this
			// frame.
			SetSlider();
		}

		protected virtual void SetSlider()
		{
			image.fillAmount = currentNumber;
		}
	}
}
