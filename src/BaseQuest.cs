/*
 * Passes a quest's outcome to GTAQuestSystem, which raises it to its subscribers.
 */
using UnityEngine;

public class BaseQuest : MonoBehaviour
{
    public void Completed(bool state)
    {
        GTAQuestSystem.QuestCompleted(state);
    }
}
