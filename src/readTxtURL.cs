/*
 * Shows one randomly chosen promoted app on two buttons, using text files fetched over HTTP. One
 * download gives a count from which a random id is drawn; another gives records, and the record
 * with that id supplies the title, store link and icon address. The icon becomes the sprite of
 * both buttons, and a click opens the store link. A failed download hides both buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class readTxtURL : MonoBehaviour
{

    public int rndNumber; // для рандомайза
    public int rnd; // рандомайзер
    public string iconURL; // ссылка на картинку
    public string linkURL; // ссылка на магазин
    public string appTitle; // название приложения
    public GameObject btnObject; // кнопка, на которой тестурим
    public GameObject btnObject1; // вторая кнопка, тоже для тестуры
    public GameObject iconTex; // здесь хранится иконка

    public void Start()
    {
        // Both downloads start together and neither waits for the other, so Check compares against
        // whatever rndNumber holds when its own file arrives.
        StartCoroutine(rndCheck());
        StartCoroutine(Check());
    }

    public void Awake()
    {
    }

    public void onClickLink()
    {
        // linkURL stays empty until Check has matched a record.
        Application.OpenURL(linkURL);
    }

    IEnumerator LoadImage(string iconURL)
    {
        WWW iconWWW = new WWW(iconURL);
        yield return iconWWW;
        if (iconWWW.isDone && string.IsNullOrEmpty(iconWWW.error))
        {
            Sprite effectSprite = Sprite.Create(iconWWW.texture, new Rect(0f, 0f, iconWWW.texture.width, iconWWW.texture.height), new Vector2(50.0f, 50f));
            btnObject.GetComponent<Image>().sprite = effectSprite;
            btnObject1.GetComponent<Image>().sprite = effectSprite;
        }
        else
        {
            btnObject.SetActive(false);
            btnObject1.SetActive(false);
        }
    }

    IEnumerator rndCheck() // читает число из файла links.txt и присваивает его rnd
    {
        WWW rndWWW = new WWW("http://www.promo.example/links.txt");
        yield return rndWWW;
        if (rndWWW.isDone && rndWWW.bytesDownloaded > 0)
        {
            // The file must hold one integer; for example 5 gives Random.Range(0, 5), which picks
            // 0 through 4 because the integer overload excludes its upper bound.
            rnd = Int32.Parse(rndWWW.text);
            rndNumber = UnityEngine.Random.Range(0, rnd);
        }
        else
        {
            btnObject.SetActive(false);
            btnObject1.SetActive(false);
        }
    }

    IEnumerator Check()
    {
        WWW www = new WWW("http://www.promo.example/titles.txt");
        yield return www;
        if (www.isDone)
        {
            if (www.error != null)
            {
                Debug.Log("Error .. " + www.error);
                btnObject.SetActive(false);
                btnObject1.SetActive(false);
            }
            else
            {
                // Records are split on '^' and fields on '|' as id, title, store link, icon URL;
                // if several ids match, each starts an icon download and the last one sets the
                // fields.
                string[] linksTags = www.text.Split('^');
                foreach (string linksTag in linksTags)
                {
                    string[] wwwRows = linksTag.Split('|');
                    if (rndNumber == Int32.Parse(wwwRows[0].Trim()))
                    {
                        appTitle = wwwRows[1].Trim();
                        linkURL = wwwRows[2].Trim();
                        iconURL = wwwRows[3].Trim();
                        StartCoroutine(LoadImage(iconURL));
                    }
                }
            }
        }
        else
        {
            btnObject.SetActive(false);
            btnObject1.SetActive(false);
        }
    }
}
