/*
 * Destroys this game object _delay seconds after the quest system raises its completion event,
 * listening only while enabled.
 */
using UnityEngine;

public class IsQuestCompleteThenDestroyGO : MonoBehaviour {

	[SerializeField] private float _delay;

	private void OnEnable(){
		GTAQuestSystem.OnQuestCompleted += QuestComplete;
	}

	private void OnDisable(){
		GTAQuestSystem.OnQuestCompleted -= QuestComplete;
	}

	/// <summary>
	/// The result flag is ignored, so any completion triggers destruction.
	/// </summary>
	private void QuestComplete(bool result){
		Destroy(gameObject, _delay);
	}
	
}
