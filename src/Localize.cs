/*
 * Fills this object's Text with the Lang.mess entry for LocalizeText plus BetweenText, then
 * appends a second entry and BetweenText2 when LocalizeText2 is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localize : MonoBehaviour
{

    public string LocalizeText;
    public string BetweenText;
    public string LocalizeText2;
    public string BetweenText2;
    public bool ToUpper = false;
    public bool ToLower = false;

   string end_text = string.Empty;

    // Use this for initialization
    public void Start()
    {
        end_text = string.Empty+Lang.mess[LocalizeText];
        if (ToUpper) end_text = end_text.ToUpper();
        // Applied after ToUpper, so lowercase wins when both flags are set.
        if (ToLower) end_text = end_text.ToLower();

        gameObject.GetComponent<Text>().text = end_text+BetweenText;

        if(LocalizeText2.Length>0)
            gameObject.GetComponent<Text>().text += Lang.mess[LocalizeText2]+BetweenText2;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
