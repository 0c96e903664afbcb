/*
 * Contract for opening a treasure box: sends a card to the server and takes an Item array.
 */
using UnityEngine;

public interface IOpenTresureBox
{
    void SendCardToServer();
    void GetItems(Item[] itemArr);
}
