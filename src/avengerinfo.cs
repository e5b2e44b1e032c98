/*
 * Same flow as the animal panel, using five hero keys: buttons pick the stored text, and refresh
 * reloads all five from a '+'-separated download.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class avengerinfo : MonoBehaviour {
	
    
    public Button ione; 
	public Button itwo;
	public Button ithree; 
	public Button ifour; 
	public Button ifive; 
	public string myText;
	public GameObject infopannel;
 
    [SerializeField] 
    private Text infobox = null;
	
    void Start()
    {
		infopannel.SetActive (false);
		// An empty string is shown until a refresh has saved texts.
		myText = PlayerPrefs.GetString("thor");
		ione.Select();
    }

    void Update()
    {
		infobox.text = myText;
		// Turns literal backslash-n pairs into line breaks each frame.
		infobox.text = myText.Replace("\\n", "\n");
    }
	
	public void refresh(){
		StartCoroutine (Query_Content ());
	}
	
	IEnumerator Query_Content(){
		
		WWW query = new WWW("http://content.example/fictionworldadmin/avengers.txt");
		yield return query;
		Debug.Log(query.text);
		string[] split = query.text.Split('+');
		// Fewer than five parts leaves the previously saved texts unchanged.
		if (split.Length < 5) yield break;
		
		PlayerPrefs.SetString("thor",split[0].Trim());
		PlayerPrefs.SetString("hulk",split[1].Trim());
		PlayerPrefs.SetString("iron",split[2].Trim());
		PlayerPrefs.SetString("spider",split[3].Trim());
		PlayerPrefs.SetString("captain",split[4].Trim());
		// After four seconds, the first text is reloaded and its button is highlighted.
		yield return new WaitForSeconds(4);
		myText = PlayerPrefs.GetString("thor");
		ione.Select();
	    }
	
	public void one() 
    {
        myText = PlayerPrefs.GetString("thor");
		ione.Select();
    }
	
	public void two()
	{	
		
		myText = PlayerPrefs.GetString("hulk");
		itwo.Select();
    }
	
	public void three()
	{		
		myText = PlayerPrefs.GetString("iron");
		ithree.Select();
	}
	
	public void four()
	{
		myText = PlayerPrefs.GetString("spider");
		ifour.Select();
    }
	
	public void five()
	{
		myText = PlayerPrefs.GetString("captain");
		ifive.Select();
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
