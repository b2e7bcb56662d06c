/*
 * Reads the device language and saves it under the "language" pref. If the device reports
 * Traditional or Simplified Chinese, it switches the text and images to that language. Other
 * languages leave both unchanged.
 */
using I2.Loc;

using UnityEngine;

using UnityEngine.UI;



public class ZombieLocationManager : MonoBehaviour

{

    private string m_systemLanguage;

    [SerializeField] private SetLanguage m_setlanguage;

    [SerializeField] private ImageLacation m_setImage;

    [SerializeField] private bool isTestTranditional;
    [SerializeField] private bool m_bIsDeleteAll;

    private void Awake()
    {
        // Only when ticked in the Inspector. Wipes saved secure prefs before the language is
        // written.
        if (m_bIsDeleteAll)
        {
            SecurityPlayerPrefs.DeleteAll();
        }
        // Awake runs before Start, so this is set before Start compares it.
        m_systemLanguage = Application.systemLanguage.ToString();

        PlayerPrefs.SetString("language", m_systemLanguage);

    }



    void Start()

    {



        // The enum's ToString yields names such as "ChineseTraditional".
        if (m_systemLanguage == "ChineseTraditional" || m_systemLanguage == "Chinese (Traditional)")

        {

            m_setlanguage._Language = "Chinese (Traditional)";
            m_setImage.InitLanguage("Chinese (Traditional)");
            m_setlanguage.ApplyLanguage();

            Debug.Log(m_setlanguage._Language);

        }

        if (m_systemLanguage == "Chinese (Simplified)"|| m_systemLanguage == "ChineseSimplified")

        {

            m_setlanguage._Language = "Chinese (Simplified)";
            m_setImage.InitLanguage("Chinese (Simplified)");
            m_setlanguage.ApplyLanguage();


            Debug.Log(m_setlanguage._Language);

        }

    }
}
