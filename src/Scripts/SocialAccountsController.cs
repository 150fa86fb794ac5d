using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens a social profile through the app's URL scheme and falls back to the web page if focus
/// wasn't lost within a second. A visit is reported when the game resumes.
/// </summary>
public class SocialAccountsController : MonoSingleton<SocialAccountsController>
{
    #region Delegates
    public delegate void SocialAccountEvent(SocialAccount account);

    public static event SocialAccountEvent OnAccountVisited;
    #endregion

    #region Private
    /// <summary>
    /// ¿Salió de la app?
    /// </summary>
    private bool _leftApp;

    /// <summary>
    /// ¿Abrió otra app desde ésta mediante la llamada de una cuenta social?
    /// </summary>
    private bool _externalAppCalled;

    private SocialAccount _appVisiting;
    #endregion

    #region Serializables
    /// <summary>
    /// Nombre de página o perfil de Facebook
    /// </summary>
    [SerializeField] private string _facebookPageName = string.Empty;

    /// <summary>
    /// ID de página de Facebook. Para obtenerlo podés consultar tu nombre de página o usuario mediante
    /// https://graph.facebook.com/nombredepagina
    /// </summary>
    [SerializeField] private string _facebookPageID = string.Empty;

    /// <summary>
    /// Usuario de Twitter
    /// </summary>
    [SerializeField] private string _twitterUser = string.Empty;

    /// <summary>
    /// Usuario de Instagram
    /// </summary>
    [SerializeField] private string _instagramUser = string.Empty;

    /// <summary>
    /// Usuario de Snapchat
    /// </summary>
    [SerializeField] private string _snapchatUser = string.Empty;
    #endregion

    /// <summary>
    /// Inicia corrutina para abrir la aplicación social seleccionada
    /// </summary>
    /// <param name="app">Enum para escojer la app social</param>
    /// <param name="userID">ID del usuario de la cuenta social</param>
    IEnumerator OpenSocialApp(SocialAccount app = SocialAccount.Facebook, string userID = "")
    {
        string mobileURLScheme = string.Empty;
        string httpURL = string.Empty;
        string aux = string.Empty;

        // Set before opening so OnApplicationPause sees the current request.
        _appVisiting = app;
        _externalAppCalled = true;
        _leftApp = false;

        switch (app)
        {
            case SocialAccount.Facebook:
                aux = (userID != string.Empty) ? userID : _facebookPageName;
                // The Facebook deep link uses the page ID, while the web link uses the page name.
                // A given userID is used for both.
                mobileURLScheme = "fb://profile/" + ((userID != string.Empty) ? userID : _facebookPageID);
                httpURL = "https://www.facebook.com/" + aux;
                break;
            case SocialAccount.Twitter:
                aux = (userID != string.Empty) ? userID : _twitterUser;
                mobileURLScheme = "twitter://user?screen_name=" + aux;
                httpURL = "https://www.twitter.com/" + aux;
                break;
            case SocialAccount.Instagram:
                aux = (userID != string.Empty) ? userID : _instagramUser;
                mobileURLScheme = "instagram://user?username=" + aux;
                httpURL = "https://www.instagram.com/" + aux;
                break;
            case SocialAccount.Snapchat:
                aux = (userID != string.Empty) ? userID : _snapchatUser;
                mobileURLScheme = "snapchat://add/" + aux;
                httpURL = "http://snapchat.com/add/" + aux;
                break;
            default:
                // Both URLs stay empty on this path.
                Debug.LogError("Error trying to open unknown" + name + " social app");
                break;
        }

        Application.OpenURL(mobileURLScheme);

        // If the scheme opened another app, the pause has set _leftApp by now. Otherwise the
        // browser is used.
        yield return new WaitForSeconds(1f);

        if (_leftApp)
        {
            // Reset so the next request starts clean.
            _leftApp = false;
        }
        else
        {
            Application.OpenURL(httpURL);
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            _leftApp = true;
        }
        else
        {
            // Raised once per request when focus returns, then cleared.
            if (_externalAppCalled)
            {
                if (OnAccountVisited != null)
                {
                    OnAccountVisited(_appVisiting);
                }

                _externalAppCalled = false;
            }
        }
    }

    #region Public methods
    public void OpenFacebook(string userID = "")
    {
        // OpenSocialApp sets this flag again itself.
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Facebook, userID));
    }

    public void OpenInstagram(string userID = "")
    {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Instagram, userID));
    }

    public void OpenTwitter(string userID = "")
    {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Twitter, userID));
    }

    public void OpenSnapchat(string userID = "")
    {
        _externalAppCalled = true;
        StartCoroutine(OpenSocialApp(SocialAccount.Snapchat, userID));
    }
    #endregion
}
