using Etc.Classes.Lang;
using UnityEngine;
using UnityEngine.UI;

public class ImageLacation : MonoBehaviour
{
    [SerializeField]
    private Sprite[] fanlist;

    [SerializeField]
    private Sprite[] fanImagelist;

    [SerializeField]
    private Image[] imageList;

    [SerializeField]
    private SpriteRenderer[] spriteList;

    // The sprites imageList held before the first call, put back for other languages.
    private Sprite[] jianlist;

    /// <summary>
    /// "Chinese (Traditional)" swaps sprites. Other languages get back the sprites the images had
    /// before the first call. fanlist must be at least as long as imageList.
    /// </summary>
    public void InitLanguage(string _language)
    {
        if (jianlist == null)
        {
            jianlist = System.Array.ConvertAll(imageList, image => image.sprite);
        }
        if (_language == "Chinese (Traditional)")
        {
            for (int i = 0; i < imageList.Length; i++)
            {
                imageList[i].sprite = fanlist[i];
            }
        }
        else
        {
            for (int i = 0; i < imageList.Length; i++)
            {
                imageList[i].sprite = jianlist[i];
            }
        }
    }

    public void InitMainPlayLanguage(string _language)
    {
        
        if (_language == "Chinese (Traditional)")
        {
            for (int i = 0; i < spriteList.Length; i++)
            {
                spriteList[i].sprite = fanlist[i];
            }

            // Loops over fanImagelist but writes into imageList, so imageList must have at least
            // that many entries. spriteList, above, also draws from fanlist starting at index 0.
            for (int i = 0; i < fanImagelist.Length; i++)
            {
                imageList[i].sprite = fanImagelist[i];
            }

        }
    }
}
