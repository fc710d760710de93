/*
 * Scrolls queued text messages across a panel, one after another. Messages arrive through the
 * static Show or through ShowText, which also sets the animator's "isShow" flag. Scrolling starts
 * only once Go is called while that flag is set. When a message has scrolled past, the next one
 * follows, and after the last one the flag is cleared and the text emptied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Ticker : MonoBehaviour {

    public Text text;
    public float scrollSpeed = 5;

    float scrollPosition = 0;
    float width = 0;
    float startPosition = 0;
    float widthParent = 0;
    Animator anim;

    List<string> messages = new List<string>();

   bool isGo = false;

   void Start()
   {
       anim = GetComponent<Animator>();
       widthParent = text.transform.parent.GetComponent<RectTransform>().rect.width;
       text.text = string.Empty;
       text.rectTransform.localPosition = new Vector3(0, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);

       if (MainScript.multiplayer) Show("Добро пожаловать на сервер: "+PhotonNetwork.room.name+" [Игроков: "+PhotonNetwork.room.playerCount+"/"+PhotonNetwork.room.maxPlayers+"]");
   }

   public static void Show(string text)
   {
       // Requires an active object named "Ticker" that carries this component.
       GameObject.Find("Ticker").GetComponent<Ticker>().ShowText(text);
   }

   public void ShowText(string message)
   {
       messages.Add(message);
       anim.SetBool("isShow", true);
   }

   void Update()
   {
       if (isGo && messages.Count > 0)
       {
           // The run length is the text width plus the panel width: 300 and 500 give 800 units,
           // which take 160 seconds at the default speed of 5.
           if (scrollPosition > width) NextMessage();

           text.rectTransform.localPosition = new Vector3(-scrollPosition, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);
           scrollPosition += scrollSpeed * Time.deltaTime;
       }
   }

   void NextMessage()
   {
       messages.RemoveAt(0);

       if (messages.Count == 0)
       {
           anim.SetBool("isShow", false);
           isGo = false;
           text.text = string.Empty;
       }
       else Refresh();
   }

   void Refresh()
   {
       // Always shows the head of the queue; NextMessage removes it only after it has scrolled
       // off.
       text.text = messages[0];
       width = text.preferredWidth + widthParent;
       scrollPosition = 0;
   }

   public void Go()
   {
        if(anim.GetBool("isShow"))
        {
            isGo = true;
            // Empty text means nothing is scrolling yet, so the first message is loaded; otherwise
            // the current run continues.
            if (text.text == string.Empty) Refresh();
        }
   }
}
