/*
 * Writes the eased number into a TMP text each frame, truncated to an int or rounded to two
 * decimals.
 */
using UnityEngine;
using TMPro;

namespace WELVIZO.UI
{
	public class SlidingNumberText : LerpToNumber
	{
		[SerializeField]
		protected TMP_Text numberText;

		public bool isInt = false;

		private void Awake()
		{
			if( numberText == null )
				numberText = GetComponent<TMP_Text>();
		}

		protected override void Update()
		{
			base.Update();

			if( isInt )
				SetTextInt();
			else
				SetText();
		}

		protected virtual void SetText()
		{
			// 3.14159 shows as 3.14, and 2.5 shows as 2.5 with no trailing zero.
			numberText.text = "" + ( Mathf.Round( currentNumber * 100f ) / 100f );
		}

		protected virtual void SetTextInt()
		{
			numberText.text = "" + (int)currentNumber;
		}
	}
}
