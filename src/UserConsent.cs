/*
 * Shows a consent panel until the player answers once, then remembers the answer in PlayerPrefs.
 * OnEnable keeps the panel up or hides it and calls initialize with the stored flag. Ok and No
 * store the answer, call initialize and hide the panel. Hiding triggers OnDisable, which loads the
 * next scene after a delay, so every path ends there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserConsent : MonoBehaviour
{
    public StudioPrivacyPolicy Policy;
    [Range(0, 10)]
    public float LoadingWaitTime = 5;

    void OnEnable()
    {
        // Open user consent panel if not consented yet, otherwise initialize SDK with the stored choice.
        if (PlayerPrefs.GetInt("UserConsent") == 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivating from inside OnEnable fires OnDisable at once, which schedules the scene
            // load.
            gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("IsInitialize") == 1)
            {
                ConsoliAds.Instance.initialize(true);
            }
            else
            {
                ConsoliAds.Instance.initialize(false);
            }
        }
    }

    void OnDisable()
    {
        // Invoke finds the method by its string name, so renaming LoadMainScene silently stops the
        // scene load.
        Invoke("LoadMainScene", LoadingWaitTime);
    }

    void LoadMainScene()
    {
        SceneManager.LoadScene(1);
    }

    void OpenLinks(StudioPrivacyPolicy _policy)
    {
        string _link = string.Empty;
        // Cases 3 and 4 open the same link, and any other value leaves _link empty.
        switch ((int)_policy)
        {
            case 0:
                _link = "http://www.studio-one.example/privacypolicy.html";
                break;
            case 1:
                _link = "http://www.studio-two.example/privacypolicy.html";
                break;
            case 2:
                _link = "http://www.studio-three.example/privacypolicy.html";
                break;
            case 3:
                _link = "http://www.studio-four.example/privacypolicy.html";
                break;
            case 4:
                _link = "http://www.studio-four.example/privacypolicy.html";
                break;
            case 5:
                _link = "https://docs.google.com/document/d/PRIVACY_POLICY_DOCUMENT_ID/edit?usp=sharing";
                break;
            default:
                break;
        }
        Application.OpenURL(_link);
    }

    public void PrivacyPolicy()
    {
        OpenLinks(Policy);
    }

    public void Ok()
    {
        PluginsInitialization.isConsent = true;
        ConsoliAds.Instance.initialize(true);
        PlayerPrefs.SetInt("IsInitialize", 1);
        // "UserConsent" is 1 for either answer and means only that the player was asked. The
        // answer itself is kept in "IsInitialize".
        PlayerPrefs.SetInt("UserConsent", 1);
        gameObject.SetActive(false);
    }

    public void No()
    {
        PluginsInitialization.isConsent = false;
        ConsoliAds.Instance.initialize(false);
        PlayerPrefs.SetInt("UserConsent", 1);
        PlayerPrefs.SetInt("IsInitialize", 0);
        gameObject.SetActive(false);
    }
}
