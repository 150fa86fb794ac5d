/*
 * Keeps the main camera at a fixed offset from the player while playing, and snaps it back to that
 * offset when GameController raises OnReset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    Vector3 offset;

    private void OnEnable()
    {
        GameController.OnReset += CamReset;
    }

    private void OnDisable()
    {
        GameController.OnReset -= CamReset;
    }

    // Use this for initialization
    void Start()
    {
        // The offset is taken once from the starting placement, so moving either object before
        // Start changes the framing for the whole session.
        offset = Camera.main.transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (GameController.Instance._playing)
        {
            Camera.main.transform.position = player.transform.position + offset;
        }
    }

    void CamReset()
    {
        Camera.main.transform.position = new Vector3(0, 0, -100);
        Camera.main.transform.position = player.transform.position + offset;
    }


}
