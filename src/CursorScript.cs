using UnityEngine;

/// <summary>
/// Hides the system cursor, keeps it in the window and places this object at the mouse's world
/// point, drawn in front at z = -1.
/// </summary>
public class CursorScript : MonoBehaviour
{
    Camera cam;

    // Use this for initialization
    void Start()
    {
        cam = Camera.main;
    }
    
    // Update is called once per frame
    void Update()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;
        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);//puts cursor on back with mouse position in the top layer

        transform.position = new Vector3(mousePos.x, mousePos.y, -1);
    }
}
