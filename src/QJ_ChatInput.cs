/*
 * ChatInput subclass that adds only an empty Start method.
 */
using UnityEngine;

public class QJ_ChatInput : ChatInput
{
    void Start()
    {

    }
}
