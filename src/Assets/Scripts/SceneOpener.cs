using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneOpener : MonoBehaviour
{
    public string sceneName;

    public void OnClick()
    {
        SceneLoaderManager.sceneNameToLoad = sceneName;
        SceneManager.LoadScene("SceneLoader");
    }
}
