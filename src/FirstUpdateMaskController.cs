/*
 * Holds a mask object until enough "FirstUpdate" events have arrived. Each event raises a counter.
 * From the seventh event on, each one schedules DestroyMask 4 seconds later through Invoke. The
 * first of those calls to fire destroys the object, and OnDestroy then unhooks the handler.
 */
using UnityEngine;
using System;
using Common.Event;
using Common.Base;

public class FirstUpdateMaskController : MonoBehaviour {

    private int mCounter;

    void Awake()
    {
        EventCenter.GetInstance().AddEventHandler("FirstUpdate", OnEventUpdate);
    }

	// Use this for initialization
	void Start () {
		
	}
	
    void OnDestroy()
    {
        EventCenter.GetInstance().RemoveEventHandler("FirstUpdate", OnEventUpdate);
    }

    void OnEventUpdate(object sender, System.EventArgs args)
    {
        mCounter++;

        if (mCounter >= 7){
            // Invoke finds the method by its string name, so renaming DestroyMask would silently
            // stop the mask from being removed.
            Invoke("DestroyMask", 4.0f);
        }
    }

	// Update is called once per frame
	void Update () {
        
	}

    private void DestroyMask(){
        Destroy(this.gameObject);
    }
}
