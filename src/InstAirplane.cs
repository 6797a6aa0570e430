/*
 * On wake, spawns the airplane prefab chosen for this session from AllInfoGamer's fly list and
 * names the instance "Airplane".
 */
using UnityEngine;

public class InstAirplane : MonoBehaviour
{
    void Awake()
    {
        AllInfoGamer instGamer = AllInfoGamer.allInfoGame;
        GameObject airplane = Instantiate(instGamer.flyInfo[instGamer.thisSeansAirplane].objectFly, transform.position, Quaternion.identity);
        airplane.name = "Airplane";
    }
}
