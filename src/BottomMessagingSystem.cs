/*
 * Queues strings and shows them as spawned Text copies under this object, the first at once and
 * then one per delay. The timer stops when the queue runs dry, and the next AddMessage starts it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomMessagingSystem : MonoBehaviour
{
    public Text textPrefab;
    public float delayBetweenMessages = 2.0f;

    private List<string> messagesQueue;

    // Use this for initialization
    private void Start()
    {
        // Created in Start, so an AddMessage before this object's Start would hit a null list.
        messagesQueue = new List<string>();
    }

    private void StartDisplaing()
    {
        if (!IsInvoking("DisplayNextMessage"))
        {
            InvokeRepeating("DisplayNextMessage", 0, delayBetweenMessages);
        }
    }

    private void DisplayNextMessage()
    {
        if (messagesQueue.Count > 0)
        {
            Text message = Instantiate(textPrefab, Vector3.zero, Quaternion.identity);
            message.transform.SetParent(transform, false);
            message.text = messagesQueue[0];
            // Oldest first: the entry at index 0 is removed once it has been shown.
            messagesQueue.RemoveAt(0);
        }
        else
        {
            CancelInvoke("DisplayNextMessage");
        }
    }

    public void AddMessage(string msg)
    {
        messagesQueue.Add(msg);
        StartDisplaing();
    }
}
