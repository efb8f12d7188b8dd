/*
 * Counts seconds from Start and fires each ClockEvent's UnityEvent once, on the first frame
 * currentTime reaches its timeToActivate; hasActivated then makes later frames skip it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ClockOrganizer : MonoBehaviour
{
    public float currentTime;
    public ClockEvent[] ClockEvents;

    // Start is called before the first frame update
    void Start()
    {
        currentTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        // Several events due in the same frame fire in array order.
        for(int i = 0; i < ClockEvents.Length; i++)
        {
            if(ClockEvents[i].timeToActivate <= currentTime && !ClockEvents[i].hasActivated)
            {
                ClockEvents[i].OnTriggered.Invoke();
                ClockEvents[i].hasActivated = true;
            }
        }

    }
}

[System.Serializable]
public class ClockEvent
{
    public UnityEvent OnTriggered;
    public string name = "New Event";
    public float timeToActivate = 120f;
    public bool hasActivated = false;
}
