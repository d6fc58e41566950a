/*
 * Destroys this NPC once the main camera is 40 or more units away, checking once every five
 * seconds. With afterQuestComplete set, the checks wait until a quest-completed event clears that
 * flag.
 */
using UnityEngine;

public class IsCameraFarAwayThenDestroyNPC : MonoBehaviour
{
    public bool afterQuestComplete;

    Transform m_transformCamera;
    float lastTime;

    void OnEnable()
    {
        // Subscribes only when the flag is set at enable time, and OnDisable unsubscribes under
        // the same condition.
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted += QuestComplete;
        }
    }

    void OnDisable()
    {
        if (afterQuestComplete)
        {
            GTAQuestSystem.OnQuestCompleted -= QuestComplete;
        }
    }

    void Update()
    {
        if (afterQuestComplete) return;
        lastTime += Time.deltaTime;
        // Distance is checked once per 5 seconds of summed frame time, not every frame.
        if (lastTime >= 5)
        {
            lastTime = 0;
            if (m_transformCamera == null)
            {
                //ищем камеру
                m_transformCamera = Camera.main.transform;
                // The first tick only caches the camera, so the first distance check comes on the
                // second tick, about 10 seconds in.
                return;
            }

            if (Vector3.Distance(transform.position, m_transformCamera.position) >= 40)
            {
                Destroy(gameObject);
            }
        }
    }

    void QuestComplete(bool state)
    {
        // Any completion, success or failure, starts the checks; the flag is now false, so
        // OnDisable skips its own removal.
        afterQuestComplete = false;
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }
}
