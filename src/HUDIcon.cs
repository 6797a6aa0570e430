/*
 * Draws edge-of-screen markers for tracked objects that lie outside a zone around this UI object.
 * Start builds a pool of fifteen icon images under iconParent. Every LateUpdate hides them all,
 * then SearchGameObject walks each tag, keeps the live objects and passes each one to PlaceMarker
 * with a color. PlaceMarker turns the direction to the target into a point on the inset border of
 * this object's RectTransform, then rotates and shows one pooled icon there, using Intersection for
 * the line math.
 */
using UnityEngine;
using UnityEngine.UI;


public class HUDIcon : MonoBehaviour
{
    /// <summary>
    /// Offsets read from the camera's SizeZone: PlaceMarker treats an object as past an edge only when
    /// it is farther than these from this object's position on that axis.
    /// </summary>
    private float x, y;
    public GameObject iconParent;
    public Image icon;
    private int allIconIndex;
    /// <summary>
    /// At most fifteen markers can show at once. allIconIndex wraps over this pool across all tag
    /// searches and is not reset between frames.
    /// </summary>
    private Image[] allIcon = new Image[15];
    // Start is called before the first frame update
    void Start()
    {
        allIconIndex = 0;
        Camera mainCamera = GameObject.FindWithTag("MainCamera").gameObject.GetComponent<Camera>();
        x = mainCamera.GetComponent<SizeZone>().size.x;
        y = mainCamera.GetComponent<SizeZone>().size.y;
        for (int i = 0; i < allIcon.Length; i++)
        {
            allIcon[i] = Instantiate(icon, transform.position, Quaternion.identity); 
            allIcon[i].transform.parent = iconParent.transform;
            // Assigning transform.parent keeps world scale, so local scale is set back to one to
            // keep the prefab's size under the parent.
            allIcon[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        for (int i = 0; i < allIcon.Length; i++)
        {
            // Every marker starts hidden each frame and only the ones PlaceMarker places on a border
            // are shown again, so objects that came into view or vanished lose their marker.
            allIcon[i].gameObject.SetActive(false);
        }
        // Order matters once more than fifteen objects qualify: later tags wrap around the pool
        // and overwrite earlier markers in the same frame.
        SearchGameObject("Rocket", Color.red);
        SearchGameObject("Coin", Color.yellow);
        SearchGameObject("Shield", new Color32(48,63,159,255));
        SearchGameObject("Boost", new Color32(253, 0, 215, 255));
        SearchGameObject("NegativeZoneDopFunction", new Color32(48, 179, 69, 255));
        SearchGameObject("OtherPlayer", Color.black);
    }
    private void SearchGameObject(string thisTag, Color thisColor)
    {
        bool markerActiveOnCam = false;
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(thisTag);
        for (int i = 0; i < taggedObjects.Length; i++)
        {
            // A rocket carries either Rocket_v1 or RocketMultiplayer, and only one whose Death
            // flag is false gets a marker.
            if(thisTag == "Rocket")
            {
                if(taggedObjects[i].GetComponent<Rocket_v1>() != null)
                {
                     markerActiveOnCam = (taggedObjects[i].GetComponent<Rocket_v1>().Death == false) && taggedObjects[i].activeInHierarchy;
                }
                else
                {
                    markerActiveOnCam = (taggedObjects[i].GetComponent<RocketMultiplayer>().Death == false) && taggedObjects[i].activeInHierarchy;
                }
            }
            else
            {
                // Other tags also need an enabled SpriteRenderer, so an active object with its
                // sprite turned off gets no marker.
                markerActiveOnCam = (taggedObjects[i].activeInHierarchy) && (taggedObjects[i].GetComponent<SpriteRenderer>().enabled);
            }
            if (markerActiveOnCam) 
            {
                if (allIconIndex >= allIcon.Length)
                {
                    allIconIndex = 0;
                }
                PlaceMarker(new Vector2(taggedObjects[i].transform.position.x, taggedObjects[i].transform.position.y), allIcon[allIconIndex], thisColor);
                allIconIndex++;
            }
        }
    }
    /// <summary>
    /// Расчитываем проекцию маркера на границу камеры
    /// </summary>
    /// <param name="posObj">Позиция объекта, к которому прикреплен маркер</param>
    /// <param name="img">Маркер</param>
    /// <param name="color">Цвет маркера</param>
    public void PlaceMarker(Vector2 posObj, Image img, Color color)
    {
        img.color = color;
        // The border is inset by half the icon width plus one unit, so the whole icon stays inside
        // the rectangle.
        float sizeD = img.rectTransform.sizeDelta.x / 2 + 1;
        Vector3 direction = transform.position - new Vector3(posObj.x, posObj.y, 0);
        direction = direction.normalized;
        // Negating this-minus-object gives the unit vector from this object toward the target.
        direction.x *= -1;
        direction.y *= -1;
        float rectW = gameObject.GetComponent<RectTransform>().sizeDelta.x;
        float rectH = gameObject.GetComponent<RectTransform>().sizeDelta.y;
        Vector2 pVector = new Vector2(direction.x, direction.y);
        // Half extents minus the inset. For example, an 800 by 600 rect with a 40-wide icon gives
        // sizeD 21, rectW 379 and rectH 279.
        rectW /= 2; rectH /= 2;
        rectW -= sizeD;
        rectH -= sizeD;
        Point originMarkerIcon = new Point(0.0d, 0.0d, 0);
        Point markerDirection = new Point(pVector.x, pVector.y, 0);

        // Borders are tried right, left, top, bottom, and the first crossing that lies within that
        // border's span wins. With the numbers above and direction (0.8, 0.6), the right border is
        // hit at y 284.25, past 279, so it is rejected. If the object is also above the zone, the
        // top border gives x 372 and rotation 90.
        if (posObj.x > transform.position.x + x)
        {
            Point rightBorderUpPoint = new Point(rectW, -rectH, 0);
            Point rightBorderDownPoint = new Point(rectW, rectH, 0);
            Point intersectionRightBorder = Intersection(originMarkerIcon, markerDirection, rightBorderUpPoint, rightBorderDownPoint);
            if (!(intersectionRightBorder.Y > rectH || intersectionRightBorder.Y < -rectH))
            {
                // Each border uses a fixed rotation (0, 180, 90 or 270 degrees) so the icon turns
                // to match that edge.
                img.rectTransform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
                img.gameObject.GetComponent<RectTransform>().localPosition = new Vector3((float) intersectionRightBorder.X, (float) intersectionRightBorder.Y, 0);
                img.gameObject.SetActive(true);
                return;
            }
        }
        if (posObj.x < transform.position.x - x)
        {
            Point leftBorderUpPoint = new Point(-rectW, -rectH, 0);
            Point leftBorderDownPoint = new Point(-rectW, rectH, 0);
            Point intersectionLeftBorder = Intersection(originMarkerIcon, markerDirection, leftBorderUpPoint, leftBorderDownPoint);
            if (!(intersectionLeftBorder.Y > rectH || intersectionLeftBorder.Y < -rectH))
            {
                img.rectTransform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
                img.gameObject.GetComponent<RectTransform>().localPosition = new Vector3((float) intersectionLeftBorder.X, (float) intersectionLeftBorder.Y, 0);
                img.gameObject.SetActive(true);
                return;
            }
        }
        if (posObj.y > transform.position.y + y)
        {
            Point upBorderMinusXPoint = new Point(-rectW, rectH, 0);
            Point upBorderPlusXPoint = new Point(rectW, rectH, 0);
            Point intersectionUpBorder = Intersection(originMarkerIcon, markerDirection, upBorderMinusXPoint, upBorderPlusXPoint);
            if (!(intersectionUpBorder.X > rectW || intersectionUpBorder.X < -rectW))
            {
                img.rectTransform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
                img.gameObject.GetComponent<RectTransform>().localPosition = new Vector3((float) intersectionUpBorder.X, (float) intersectionUpBorder.Y, 0);
                img.gameObject.SetActive(true);
                return;
            }
        }
        if (posObj.y < transform.position.y - y)
        {
            Point downBorderMinusXPoint = new Point(-rectW, -rectH, 0);
            Point downBorderPlusXPoint = new Point(rectW, -rectH, 0);
            Point intersectionDownBorder = Intersection(originMarkerIcon, markerDirection, downBorderMinusXPoint, downBorderPlusXPoint);
            if (!(intersectionDownBorder.X > rectW || intersectionDownBorder.X < -rectW))
            {
                img.rectTransform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
                img.gameObject.GetComponent<RectTransform>().localPosition = new Vector3((float) intersectionDownBorder.X, (float) intersectionDownBorder.Y, 0);
                img.gameObject.SetActive(true);
                return;
            }
        }
        // This is reached when the object is inside the zone on both axes, or when no tested
        // crossing fits its border; the marker stays hidden.
        img.gameObject.SetActive(false);
    }
    /// <summary>
    /// Crosses the infinite line through A and B with the one through C and D, using two-by-two
    /// determinants. The shared denominator is the cross product of the two directions and is zero
    /// for parallel lines. PlaceMarker reads only X and Y of the result.
    /// </summary>
    public Point Intersection(Point A, Point B, Point C, Point D)
    {
        // Граани выбранной сущности
        var p1 = A.X;
        var p2 = A.Y;
        var p3 = A.Z;
        var rsp1 = B.X - A.X;
        var rsp2 = B.Y - A.Y;
        var rsp3 = B.Z - A.Z;

        // Грани выбранной перспективы камеры на заданном угле
        var rpp1 = C.X;
        var rpp2 = C.Y;
        var rpp3 = C.Z;
        var p = D.X - C.X;
        var u = D.Y - C.Y;
        var k = D.Z - C.Z;


        // Example: A (0,0), B (0.8,0.6), C (379,-279), D (379,279) give p 0 and u 558, so X is 379
        // and Y is 284.25.
        var vectorX = (p1 * rsp2 * p - rpp1 * u * rsp1 - p2 * rsp1 * p + rpp2 * rsp1 * p) / (rsp2 * p - u * rsp1);
        var vectorY = (p2 * rsp1 * u - rpp2 * p * rsp2 - p1 * rsp2 * u + rpp1 * rsp2 * u) / (rsp1 * u - p * rsp2);
        var vectorZ = (p3 * rsp2 * k - rpp3 * u * rsp3 - p2 * rsp3 * k + rpp2 * rsp3 * k) / (rsp2 * k - u * rsp3);
        return new Point(vectorX, vectorY, vectorZ);
    }
}
