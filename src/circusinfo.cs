/*
 * Shows one of six animal texts in an info panel, with the texts cached in PlayerPrefs under fixed
 * keys. refresh starts a coroutine that downloads the text, stores its six parts, waits, then
 * shows the elephant entry. Each numbered handler loads one key into myText and selects its
 * button. Update copies myText into the text box every frame, turning literal backslash-n pairs
 * into line breaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class circusinfo : MonoBehaviour
{
	public Button ione;
	public Button itwo;
	public Button ithree;
	public Button ifour;
	public Button ifive;
	public Button isix;

	public string myText;
	public GameObject infopannel;

	[SerializeField] Text infobox = null;

	void Start()
	{
		infopannel.SetActive(false);
		// Shows the elephant text from the last download before any refresh runs.
		myText = PlayerPrefs.GetString("ele");
		ione.Select();
	}

	void Update()
	{
		infobox.text = myText;
		infobox.text = myText.Replace("\\n", "\n");
	}


	public void refresh()
	{
		StartCoroutine(Query_Content());
	}

	IEnumerator Query_Content()
	{

		WWW query = new WWW("http://content.example/fictionworldadmin/circus.txt");
		// Yielding the WWW object suspends the coroutine until the download finishes.
		yield return query;
		Debug.Log(query.text);

		// The server text must hold six '+'-separated parts in the fixed order elephant, monkey,
		// goat, rabbit, bear, horse; with fewer than six parts, the cached texts stay unchanged.
		string[] split = query.text.Split('+');
		if (split.Length < 6) yield break;

		PlayerPrefs.SetString("ele", split[0].Trim());
		PlayerPrefs.SetString("monkey", split[1].Trim());
		PlayerPrefs.SetString("goat", split[2].Trim());
		PlayerPrefs.SetString("rabbit", split[3].Trim());
		PlayerPrefs.SetString("bear", split[4].Trim());
		PlayerPrefs.SetString("horse", split[5].Trim());

		// The display switches to the fresh elephant text only after this four-second wait.
		yield return new WaitForSeconds(4f);
		myText = PlayerPrefs.GetString("ele");
		ione.Select();

	}

	public void one()
	{
		myText = PlayerPrefs.GetString("ele");
		ione.Select();
	}

	public void two()
	{
		myText = PlayerPrefs.GetString("monkey");
		itwo.Select();
	}

	public void three()
	{
		myText = PlayerPrefs.GetString("goat");
		ithree.Select();
	}

	public void four()
	{
		myText = PlayerPrefs.GetString("rabbit");
		ifour.Select();
	}

	public void five()
	{
		myText = PlayerPrefs.GetString("bear");
		ifive.Select();
	}

	public void six()
	{
		myText = PlayerPrefs.GetString("horse");
		isix.Select();
	}

	public void showpanel()
	{
		infopannel.SetActive(true);
	}
	public void hidepanel()
	{
		infopannel.SetActive(false);
	}

}
