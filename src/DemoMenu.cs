/*
 * Buttons step through the scenes in the build settings, wrapping around at both ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DemoMenu : MonoBehaviour
{
    int index;
    int total;

    public Button nextBtn;
    public Button prevBtn;

    void Start()
    {
        // Read once, which is enough because loading a scene creates a new instance that reads it
        // again.
        index = SceneManager.GetActiveScene().buildIndex;
        total = SceneManager.sceneCountInBuildSettings;

        prevBtn.onClick.AddListener(OnClickPrev);
        nextBtn.onClick.AddListener(OnClickNext);
    }

    void OnClickNext()
    {
        // With total 3 and index 2, the next scene is 0.
        SceneManager.LoadScene(index < total-1 ? index+1 : 0);
    }

    void OnClickPrev()
    {
        // At index 0, this wraps to total-1.
        SceneManager.LoadScene(index > 0 ? index-1 : total-1);
    }
}
