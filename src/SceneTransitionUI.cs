using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

/// <summary>
/// Fades the full-screen transition overlay in over fadeDuration, then loads the requested scene.
/// </summary>
public class SceneTransitionUI : MonoBehaviour
{
    public static SceneTransitionUI Instance { get; private set; } // The scene's transition screen
    public UIDocument uiDocument; // Document holding "transition-overlay"
    public float fadeDuration = 0.5f; // Fade time in seconds

    private void Awake()
    {
        Instance = this;
    }

    public void TransitionToScene(string sceneName)
    {
        StartCoroutine(FadeAndLoad(sceneName));
    }

    private IEnumerator FadeAndLoad(string sceneName)
    {
        VisualElement overlay = uiDocument.rootVisualElement.Q<VisualElement>("transition-overlay");
        overlay.style.display = DisplayStyle.Flex;
        float elapsed = 0f;

        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            overlay.style.opacity = Mathf.Lerp(0f, 1f, elapsed / fadeDuration);
            yield return null;
        }

        SceneManager.LoadScene(sceneName);
    }
}
