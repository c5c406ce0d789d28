using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Counts how long the target stays inside this trigger. After requiredTime of unbroken stay it
/// completes once, then waits for Enter to load nextSceneName.
/// </summary>
public class ZoneWithUIToolkit : MonoBehaviour
{
    public GameObject target; // Целевой объект для проверки
    public float requiredTime = 5f; // Необходимое время для обсервации
    public UIDocument uiDocument; // Ссылка на UI Document
    private Label promptLabel; // Ссылка на UI элемент для текста "Нажмите Enter"

    [SerializeField] private string nextSceneName; // Имя следующей сцены
    public AudioClip levelCompleteSfx;

    private float timer = 0f; // Таймер для подсчета времени
    private bool objectInside = false; // Флаг, указывающий, что объект внутри зоны
    private bool triggered = false; // Флаг, указывающий, что триггер уже был активирован
    private bool zoneCompleted = false; // Флаг для того, чтобы зона была завершена один раз
    private bool waitingForInput = false; // Флаг для ожидания нажатия Enter

    private void OnEnable()
    {
        if (uiDocument != null)
        {
            Debug.Log("see");
            // Получаем корневой визуальный элемент
            VisualElement root = uiDocument.rootVisualElement;

            // Находим элемент с текстом "Нажмите Enter"
            promptLabel = root.Q<Label>("prompt-label");

            // Скрываем текст изначально
            if (promptLabel != null)
            {
                promptLabel.text = "Нажмите Enter, чтобы перейти на следующий уровень";
                promptLabel.visible = false; // Скрываем, пока не завершится зона
                promptLabel.style.display = DisplayStyle.None;
            }
        }
    }

    private void Update()
    {
        // Если зона завершена, проверяем нажатие Enter
        if (waitingForInput)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                LoadNextScene();
            }
            // Once completed, timing stops and Enter is the only input handled.
            return; // Выходим, чтобы не продолжать обычный код
        }

        // Если объект внутри зоны и зона ещё не завершена
        if (objectInside && !zoneCompleted)
        {
            // Only continuous presence counts: entering and leaving both reset the timer, so two
            // 3-second visits never complete a 5-second zone.
            timer += Time.deltaTime;

            // Проверяем, достигло ли время требований
            if (!triggered && timer >= requiredTime)
            {
                triggered = true; // Триггер активирован
                CompleteZone(); // Завершаем зону и показываем текст для перехода
            }
        }
    }

    private void CompleteZone()
    {
        zoneCompleted = true; // Отметили, что зона завершена

        Debug.Log("zone completed");

        // Проигрываем звук завершения уровня
        if (AudioManager.Instance != null && levelCompleteSfx != null)
        {
            AudioManager.Instance.PlaySFX(levelCompleteSfx);
        }

        // Показываем текст "Нажмите Enter" ТОЛЬКО после завершения зоны
        if (promptLabel != null)
        {
            promptLabel.visible = true;
            Debug.Log("prompt label visible");
            StartCoroutine(ShowPromptWithAnimation());
        }

        // Set even when promptLabel is missing, so Enter still works without the label.
        waitingForInput = true; // Теперь ждём нажатия Enter
    }

    // Корутина для плавного появления текста
    private IEnumerator ShowPromptWithAnimation()
    {
        // The label was hidden with both visible and display; display must return to Flex before
        // the fade or it takes no space and is not drawn.
        promptLabel.style.display = DisplayStyle.Flex;
        float duration = 0.8f;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // t can pass 1 on the last frame; Lerp clamps it, and the values are set exactly after
            // the loop. Example: at elapsed 0.4 of 0.8, opacity is 0.5 and scale 0.9.
            float t = elapsed / duration;

            promptLabel.style.opacity = Mathf.Lerp(0f, 1f, t);

            // Анимация масштабирования для "пружинящего" эффекта, но с минимальным масштабом 1
            float scale = Mathf.Lerp(0.8f, 1f, t); // Начинаем с 0.8 и масштабируем до 1
            promptLabel.style.scale = new Scale(new Vector3(scale, scale, 1)); // Масштабируем по осям

            yield return null;
        }

        promptLabel.style.opacity = 1f;
        promptLabel.style.scale = new Scale(Vector3.one);
    }

    private void HidePrompt()
    {
        if (promptLabel != null)
        {
            promptLabel.style.display = DisplayStyle.None;
            promptLabel.style.opacity = 0f;
        }
    }

    private void LoadNextScene()
    {
        if (!string.IsNullOrEmpty(nextSceneName))
        {
            Debug.Log("go to scene: " + nextSceneName);
            // The prompt is hidden before leaving, so it is gone during the transition.
            HidePrompt();

            if (SceneTransitionUI.Instance != null)
            {
                SceneTransitionUI.Instance.TransitionToScene(nextSceneName);
            }
            else
            {
                // Фоллбек, если менеджер почему-то не найден
                UnityEngine.SceneManagement.SceneManager.LoadScene(nextSceneName);
                // This path loads directly, with no transition screen.
                Debug.LogWarning("SceneTransitionUI.Instance = null");
            }
        }
        else
        {
            Debug.LogWarning("Имя следующей сцены не указано!");
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        Debug.Log($"{other} аошел");
        // Если объект входит в зону
        if (other.gameObject == target && !zoneCompleted)
        {
            objectInside = true;
            timer = 0f; // Сброс таймера
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Если объект выходит из зоны
        if (other.gameObject == target)
        {
            objectInside = false; // Помечаем, что объект вышел
            // After completion the timer is left as it is; leaving the zone cannot undo a
            // completed zone.
            if (!zoneCompleted)
            {
                timer = 0f; // Сбрасываем таймер, если объект вышел до завершения зоны
            }
        }
    }
}
