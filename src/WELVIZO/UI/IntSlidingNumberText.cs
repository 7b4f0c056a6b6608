/*
 * Shows the eased number rounded with group separators, e.g. 1234.6 as 1,235 (culture-dependent).
 */
using UnityEngine;

namespace WELVIZO.UI
{
	public class IntSlidingNumberText : SlidingNumberText
	{
		protected override void SetText()
		{
			numberText.text = currentNumber.ToString( "N0" );
		}
	}
}
