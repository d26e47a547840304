/*
 * Picks the logo sprite on this object's Image by the device's system language and resizes its
 * rect to fit that sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeLogo : MonoBehaviour
{
    public Image logoImage;
    public Sprite arImage;
    public Sprite enImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Awake runs before any Start, so the right logo is in place on the first frame.
    /// </summary>
    void Awake()
    {
        logoImage = this.gameObject.GetComponent<Image>();
        ChangeImage();
        
    }
    /// <summary>
    /// Arabic gets a 350x90 rect; every other language gets the default sprite at 350x150.
    /// </summary>
    public void ChangeImage(object obj=null)
    {
        if(Application.systemLanguage==SystemLanguage.Arabic )
        {
            logoImage.sprite = arImage;
            logoImage.rectTransform.sizeDelta = new Vector2(350,90);
        }
        else
        {
             logoImage.sprite = enImage;
            logoImage.rectTransform.sizeDelta=new Vector2(350,150);
        }
    }
}
