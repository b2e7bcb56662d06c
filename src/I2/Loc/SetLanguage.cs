/*
 * Switches LocalizationManager.CurrentLanguage to the configured _Language, and leaves the current
 * language unchanged when HasLanguage reports it unavailable.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour
	{
	    public string _Language;

	    void OnClick ()           {  ApplyLanguage();   }

	    public void ApplyLanguage()
	    {
	        if (LocalizationManager.HasLanguage(_Language, true, true))
	            LocalizationManager.CurrentLanguage = _Language;
	    }
	}
}
