/*
 * Makes a Cinemachine camera follow the player: in single play Follow is set on Start, in
 * multiplay target is moved onto the player and parented to it once the match has started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamTarget : MonoBehaviour{
    public bool multiplay;
    public GameObject target;
    bool inst;
    void Start()
    {
        if (!multiplay) {
            gameObject.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GameObject.FindWithTag("Player").transform;
        }

    }

    // Update is called once per frame
    void Update()
    {
        // inst makes the attach happen only once.
        if (multiplay&&!inst) {
            if (TestGPGSMultiLogick.tgml.gameStart) {
                target.transform.position = GameObject.FindWithTag("Player").transform.position;
            target.transform.parent = GameObject.FindWithTag("Player").transform;
                inst = true;
            }
        }
    }
}
