/*
 * Captures the screen into a texture, shows it in a preview window, saves it to the device gallery
 * and offers sharing through the Android social plugin. TakeScreenshot swaps display targets so
 * the scene canvas named "Canvas" leaves the main display and this component's canvas takes its
 * place. A coroutine then reads the pixels at the end of the frame. CloseWindowScreenShot swaps
 * the displays back. The share methods all send the last captured texture with a fixed title and
 * message and differ only in the target app filter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.IO;
using SA.Common.Pattern;

public class Screenshot : MonoBehaviour {

    /// <summary>
    /// Графическая информация
    /// </summary>
    public Image image;
    public Canvas canvas;

    /// <summary>
    /// Last capture; kept so the share methods can send it, and freed before the next capture.
    /// </summary>
    Texture2D shareTexture;

    string title = "Dirt On Tires 2: Village";
    string message = "Я играю в Dirt On Tires 2: Village. Скачать тут: https://app-download.example/get";

    /// <summary>
    /// Сделать скриншот
    /// </summary>
   public void TakeScreenshot()
    {
        canvas.gameObject.SetActive(true);

        // Moving the main canvas to display 1 takes it off the screen being captured.
        GameObject.Find("Canvas").GetComponent<Canvas>().targetDisplay = 1;
        canvas.targetDisplay = 0;

        StartCoroutine(ScreenShot());
    }

   IEnumerator ScreenShot()
   {
       // ReadPixels reads what has already been drawn, so it has to wait until rendering of this
       // frame has finished.
       yield return new WaitForEndOfFrame();

       int width = Screen.width;
       int height = Screen.height;
       // The previous capture's texture and its preview sprite are freed before a new one is made.
       if (shareTexture != null)
       {
           Destroy(image.sprite);
           Destroy(shareTexture);
       }
       // The texture covers the whole screen in RGB24 without mipmaps; Apply uploads the read
       // pixels so the sprite and the share calls get them.
       shareTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
       shareTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
       shareTexture.Apply();
       // The preview window is opened only after ReadPixels, so it is not part of the capture.
       OpenWindow();
   }

    /// <summary>
    /// Открыть окно
    /// </summary>
    void OpenWindow()
    {
        canvas.transform.FindChild("ScreenShot").gameObject.SetActive(true);

        // The sprite spans the full texture, and the pivot Vector2.one places it at its top-right
        // corner.
        image.sprite = Sprite.Create(shareTexture, new Rect(0f, 0f, Screen.width, Screen.height), Vector2.one);

        // A random suffix keeps gallery file names from colliding.
        Singleton<AndroidCamera>.Instance.SaveImageToGallery(shareTexture, "Screenshot_" + AndroidCamera.GetRandomString());
    }

    /// <summary>
    /// Закрыть окно
    /// </summary>
    public void CloseWindowScreenShot()
    {
        canvas.transform.FindChild("ScreenShot").gameObject.SetActive(false);

        canvas.targetDisplay = 1;
        canvas.gameObject.SetActive(false);

        GameObject.Find("Canvas").GetComponent<Canvas>().targetDisplay = 0;


    }

    /// <summary>
    /// Поделиться
    /// </summary>
    public void Share(string pattern)
    {
        // An unknown, empty or null pattern falls through to the general share intent with no app
        // filter.
        switch (pattern)
        {
            case "vk":
                {
                    VKShare();
                    break;
                }

            case "whatsapp":
                {
                    WhatsappShare();
                    break;
                }

            case "twi":
                {
                    TwitterShare();
                    break;
                }

            case "insta":
                {
                    InstaShare();
                    break;
                }
            case "gp":
                {
                    GoogleShare();
                    break;
                }
            case "fb":
                {
                    FBShare();
                    break;
                }
            default:
                {
                    ShareImage();
                    break;
                }

        }
        
    }

    public void ShareImage()
    {
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            ""
            );
    }

    public void VKShare()
    {
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            "vk" //имя программы
            );
    }

    public void WhatsappShare()
    {
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            "whatsapp" //имя программы
            );
    }

    public void TwitterShare()
    {
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            "twi" //имя программы
            );
    }

    public void InstaShare()
    {
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            "insta" //имя программы
            );
    }

    public void GoogleShare()
    {
        // The Google+ share takes only the message and the image, with no title.
        AndroidSocialGate.StartGooglePlusShare(
            message, //само сообщение
            shareTexture //будующий скриншот
            );
    }

    public void FBShare()
    {
        // Filters by the Facebook app's package name.
        AndroidSocialGate.StartShareIntent(
            title, //заголовок сообщения
            message, //само сообщение
            shareTexture, //будующий скриншот
            "facebook.katana"
            );
    }

    public void ShareMail()
    {
        // Wraps the message in bold HTML tags and attaches the last capture.
        AndroidSocialGate.SendMail(
            title,
            "<strong>"+message+"</strong> ",
            "My E-mail Subject",
            "mail1@mail.example, mail2@mail.example",
            shareTexture
            );
    }
}
