/*
 * Wraps a room-choice button, showing its fx child while pressed and hiding it otherwise.
 */
using UnityEngine;

public class TeamRoomBtn {

    public GameObject root;
    GameObject mask;
    GameObject frame;

    public TeamRoomBtn(GameObject go)
    {
        root = go;
        frame = go.transform.Find("fx").gameObject;
        mask = go.transform.Find("mask").gameObject;
    }

    public void OnPress()
    {
        frame.gameObject.SetActive(true);
    }

    public void OnUnPress()
    {
        frame.gameObject.SetActive(false);
    }
}
