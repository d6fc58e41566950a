/*
 * Raises a static event with a quest's outcome, and nothing happens when there is no subscriber.
 */
using System;

public static class GTAQuestSystem
{
    public static event Action<bool> OnQuestCompleted;

    public static void QuestCompleted(bool state)
    {
        if (OnQuestCompleted != null)
            OnQuestCompleted(state);
    }
}
