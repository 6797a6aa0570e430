/*
 * On Awake, reads the world position of the camera's top-right screen corner at the near plane and
 * exposes it as size; it also sets timeScale back to 1. The script must sit on an object with a
 * Camera.
 */
using UnityEngine;


public class SizeZone : MonoBehaviour
{
    private Vector2 sizeMyZone = new Vector2(0, 0);
    //Свойства для получения и задания размера зоны
    public Vector2 size { get { return sizeMyZone; } set { sizeMyZone = value; } }


    private float x;
    private float y;

    void Awake()
    {
        //Отменяем таймскейл на старте игры
        Time.timeScale = 1;
        Camera thisCam = gameObject.GetComponent<Camera>();
        Vector3 w = thisCam.ScreenToWorldPoint(new Vector3(thisCam.pixelWidth, thisCam.pixelHeight, thisCam.nearClipPlane));
        x = w.x;
        y = w.y;
        sizeMyZone = new Vector2(x, y);
    }

}
