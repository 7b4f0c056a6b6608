/*
 * Formats the eased number for SetText, e.g. 2.5 as 2.500; it is bypassed when isInt makes Update
 * call SetTextInt.
 */
using UnityEngine;

namespace WELVIZO.UI
{
	public class FloatSlidingNumberText : SlidingNumberText
	{
		protected override void SetText()
		{
			// Always three decimal places
			numberText.text = currentNumber.ToString( "F3" );
		}
	}
}
