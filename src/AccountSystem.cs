/*
 * Runs an account screen that locks seven themed scenes behind activation codes. Each s-method
 * checks a PlayerPrefs flag for its theme and either opens that theme's code box or loads the
 * scene through SceneController. The box's button calls the matching activate method, which starts
 * a coroutine that sends the user id, the entered code and securePassword to that theme's URL. A
 * trimmed reply of "1" stores the flag as 1 and loads the theme's a-prefixed scene after two
 * seconds; any other reply shows a message for three seconds. The user id is read once in Start,
 * so the coroutines depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using ItsHarshdeep.LoadingScene.Controller;

[Serializable]
public class AccountSystem : MonoBehaviour
{
    /// <summary>
    /// One code entry field per theme; each unlock coroutine reads only its own field's text.
    /// </summary>
    [SerializeField] private InputField avengercode;
    [SerializeField] private InputField circuscode;
    [SerializeField] private InputField deepseacode;
    [SerializeField] private InputField dinocode;
    [SerializeField] private InputField safaricode;
    [SerializeField] private InputField vehiclecode;
    [SerializeField] private InputField summercode;

    public Canvas AccountCanvas;
    public Canvas menu;

    /// <summary>
    /// Code entry panels, one per theme, opened by the s-methods when a theme is locked and all
    /// hidden together by boxclose.
    /// </summary>
    public GameObject avengerbox;
    public GameObject circusbox;
    public GameObject deepseabox;
    public GameObject dinobox;
    public GameObject safaribox;
    public GameObject vehiclebox;

    public GameObject summerbox;
    /// <summary>
    /// Result panel shared by every unlock coroutine, so a second activation started before the
    /// first finishes changes the same panel and message.
    /// </summary>
    public GameObject sucess;
    public GameObject sucess1;
    public GameObject changepassword;
    public GameObject editprofile;

    /// <summary>
    /// Message text shown with the result panel, set to the success or failure wording by the
    /// unlock coroutines.
    /// </summary>
    [SerializeField] private Text WarningMSG;
    [SerializeField] private Text WarningMSG1;

    /// <summary>
    /// Base activation endpoints, one per theme, set in the Inspector; the coroutines append a
    /// query string beginning with ?, so each is expected to be an address without parameters.
    /// </summary>
    [SerializeField] public string avengerurl;
    [SerializeField] public string circusurl;
    [SerializeField] public string deepseaurl;
    [SerializeField] public string dinourl;
    [SerializeField] public string safariurl;
    [SerializeField] public string vehicleurl;

    [SerializeField] public string summerurl;


    /// <summary>
    /// Sent as the secureid parameter with every activation request, appended without escaping.
    /// </summary>
    [SerializeField] public string securePassword;

    /// <summary>
    /// Text form of the saved numeric user id, filled in Start and used in every activation URL.
    /// </summary>
    string userID;

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 when the key is absent, so a missing id is sent as "0"; the value is
        // read only here, so a later change to the saved id is not seen until the component starts
        // again.
        userID = PlayerPrefs.GetInt("userID").ToString();

    }

    /// <summary>
    /// Hides all seven code panels at once, for a shared close action.
    /// </summary>
    public void boxclose()
    {

        avengerbox.SetActive(false);
        circusbox.SetActive(false);
        deepseabox.SetActive(false);
        dinobox.SetActive(false);
        safaribox.SetActive(false);
        vehiclebox.SetActive(false);
        summerbox.SetActive(false);


    }


    /// <summary>
    /// Lowercase name, so Unity does not call it as the Awake lifecycle method; it runs only when
    /// invoked, showing the menu canvas and hiding the account canvas, the reverse of profile.
    /// Toggling Canvas.enabled stops drawing without deactivating the objects.
    /// </summary>
    public void awake()
    {
        menu.enabled = true;
        AccountCanvas.enabled = false;
    }
    public void profile()
    {
        AccountCanvas.enabled = true;
        menu.enabled = false;
    }

    /// <summary>
    /// Opens the edit-profile panel; closeacc hides it along with the change-password panel.
    /// </summary>
    public void profileedit()
    {
        editprofile.SetActive(true);
    }
    public void changepass()
    {
        changepassword.SetActive(true);
    }


    public void closeacc()
    {
        changepassword.SetActive(false);
        editprofile.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Entry point for the avenger theme: a stored string of exactly "0" opens the code box, and
    /// any other stored value loads sceneName at once with no delay. The six methods below follow
    /// the same pattern with their own key and box.
    /// </summary>
    public void savenger(string sceneName)
    {



        if (PlayerPrefs.GetString("avenger") == "0")
        {


            avengerbox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }
    public void scircus(string sceneName)
    {
        if (PlayerPrefs.GetString("circus") == "0")
        {


            circusbox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }


    public void sdeepsea(string sceneName)
    {
        if (PlayerPrefs.GetString("deepsea") == "0")
        {


            deepseabox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }

    public void sdino(string sceneName)
    {
        if (PlayerPrefs.GetString("dino") == "0")
        {


            dinobox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }

    public void ssafari(string sceneName)
    {

        if (PlayerPrefs.GetString("safari") == "0")
        {


            safaribox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }
    public void svehicle(string sceneName)
    {

        if (PlayerPrefs.GetString("vehicle") == "0")
        {


            vehiclebox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }



    public void ssummer(string sceneName)
    {
        if (PlayerPrefs.GetString("summer") == "0")
        {


            summerbox.SetActive(true);
        }
        else
        {
            SceneController.LoadLevel(sceneName, 0f);
        }


    }

    /// <summary>
    /// Handler for the avenger code box; the request runs in a coroutine so the UI keeps updating
    /// while it is pending. The other activate methods do the same for their themes.
    /// </summary>
    public void avengeractivate()
    {



        StartCoroutine(avengerunlock());

    }

    public void circusactivate()
    {



        StartCoroutine(circusunlock());

    }

    public void deepseaactivate()
    {
        StartCoroutine(deepseaunlock());

    }


    public void dinoactivate()
    {
        StartCoroutine(dinounlock());

    }

    public void safariactivate()
    {
        StartCoroutine(safariunlock());

    }

    public void vehicleactivate()
    {
        StartCoroutine(vehicleunlock());

    }

    public void summeractivate()
    {
        StartCoroutine(summerunlock());

    }

    /// <summary>
    /// SceneManager.LoadScene completes on a later frame, so DeleteAll still runs here and clears
    /// every saved key, including userID and each theme flag.
    /// </summary>
    public void logout()
    {
        SceneManager.LoadScene("GlobalAccountSystem");
        PlayerPrefs.DeleteAll();
    }



    IEnumerator avengerunlock()
    {

        // Only the entered code is escaped, so characters such as & or spaces in it cannot split
        // the query, while userID and securePassword are appended as they are.
        string activationurl = avengerurl + "?id=" + userID + "&code=" + WWW.EscapeURL(avengercode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        // Suspends the coroutine until the request finishes, whether it succeeded or not.
        yield return query;
        Debug.Log(avengerurl);
        // Trim lets a reply of "1" followed by whitespace or a newline count as success; any other
        // body, including that of a failed request, takes the failure branch.
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            // Stores the unlocked flag as an integer under the same key that savenger checks.
            PlayerPrefs.SetInt("avenger", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            // The two-second wait keeps the success message on screen before the scene load
            // replaces it; the panel is not hidden on this path.
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("aavenger", 0f);




        }
        else
        {
            // The failure panel stays up for three seconds and then hides itself; the entered code
            // stays in the field so it can be corrected.
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }

    IEnumerator circusunlock()
    {

        // Same request and result handling as avengerunlock, with the circus key, field, URL and
        // target scene.
        string activationurl = circusurl + "?id=" + userID + "&code=" + WWW.EscapeURL(circuscode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(circusurl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("circus", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("acircus", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }



    IEnumerator deepseaunlock()
    {

        // Deep sea version of the same flow; success loads adeepsea.
        string activationurl = deepseaurl + "?id=" + userID + "&code=" + WWW.EscapeURL(deepseacode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(deepseaurl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("deepsea", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("adeepsea", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }

    IEnumerator dinounlock()
    {

        // Dino version of the same flow; success loads adino.
        string activationurl = dinourl + "?id=" + userID + "&code=" + WWW.EscapeURL(dinocode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(dinourl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("dino", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("adino", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }

    IEnumerator safariunlock()
    {

        // Safari version of the same flow; success loads asafari.
        string activationurl = safariurl + "?id=" + userID + "&code=" + WWW.EscapeURL(safaricode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(safariurl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("safari", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("asafari", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }

    IEnumerator vehicleunlock()
    {

        // Vehicle version of the same flow; success loads avehicle.
        string activationurl = vehicleurl + "?id=" + userID + "&code=" + WWW.EscapeURL(vehiclecode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(vehicleurl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("vehicle", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("avehicle", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }

    IEnumerator summerunlock()
    {

        // Last of the seven matching unlock flows; its success path stores the summer flag and
        // loads asummer.
        string activationurl = summerurl + "?id=" + userID + "&code=" + WWW.EscapeURL(summercode.text) + "&secureid=" + securePassword;
        WWW query = new WWW(activationurl);
        yield return query;
        Debug.Log(summerurl);
        if (query.text.Trim() == "1")
        {
            Debug.Log("sucess");
            PlayerPrefs.SetInt("summer", 1);

            WarningMSG.text = "Successfully Activated";
            sucess.SetActive(true);
            yield return new WaitForSeconds(2);
            SceneController.LoadLevel("asummer", 0f);

        }
        else
        {
            Debug.Log("fail");
            sucess.SetActive(true);
            WarningMSG.text = "Please check your code or code already used";
            yield return new WaitForSeconds(3);
            sucess.SetActive(false);

        }

    }
}
