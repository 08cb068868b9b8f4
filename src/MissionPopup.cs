/*
 * Mission popup that reuses the base popup; its empty Start replaces the base setup, which Show
 * and Hide redo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPopup : MessagePopup
{

    void Start()
    {

    }

    void Update()
    {

    }
}
