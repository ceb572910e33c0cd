/*
 * Holds UI text references; BackButton leaves any Photon connection and loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextClass : MonoBehaviour
{
    public Text counterText, statusText, numberText, StringText, floatText, boolText;

    public void BackButton()
    {
        if (PhotonNetwork.connected)
            PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }

}
