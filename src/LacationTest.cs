/*
 * Switches localization between Simplified and Traditional Chinese on alternate calls. Each call
 * sets the name on an I2 SetLanguage component on the same object, applies it, and passes the same
 * name to ImageLacation. Start makes the first call with i = 0, so the scene opens in Simplified
 * and the first click moves to Traditional.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LacationTest : MonoBehaviour
{
    private SetLanguage m_setlanguage;
    [SerializeField]
    private ImageLacation m_setImage;
    // Start is called before the first frame update
    void Start()
    {
        m_setlanguage = GetComponent<SetLanguage>();
        ClickToChangeLanguage();
    }
    private int i = 0;
    public void ClickToChangeLanguage()
    {
        if (i % 2 == 0)
        {
            m_setlanguage._Language = "Chinese (Simplified)";
            m_setImage.InitLanguage("Chinese (Simplified)");
            m_setlanguage.ApplyLanguage();
            Debug.Log(m_setlanguage._Language);
        }
        else
        {
            m_setlanguage._Language = "Chinese (Traditional)";
            m_setlanguage.ApplyLanguage();
            m_setImage.InitLanguage("Chinese (Traditional)");
            Debug.Log(m_setlanguage._Language);
        }
        i++;
    }
}
