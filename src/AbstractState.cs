/*
 * Base for a character's states: it holds the character it drives, raises events when the state
 * starts or ends, and offers empty per-frame and command hooks for subclasses to override.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System;

public abstract class AbstractState{
    public GTAThirdPersonCharacter character;


    public AbstractState(GTAThirdPersonCharacter character){
        this.character = character;
    }

    public event Action OnStartStateEvent, OnEndStateEvent;

    /// <summary>
    /// Overrides must call base to keep OnStartStateEvent firing; the null check skips raising when
    /// no handler is subscribed.
    /// </summary>
    public virtual void OnStartState(){
        if(OnStartStateEvent != null)
            OnStartStateEvent();
    }
    public virtual void ExecuteCommand(TPCCommand command){}
    public virtual void Update(float deltaTime){}
    public virtual void FixedUpdate(float deltaTime){}
    public virtual void LateUpdate(){}
    public virtual void OnEndState(){
        if(OnEndStateEvent != null)
            OnEndStateEvent();
    }
}
