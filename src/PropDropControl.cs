/*
 * Gives a dropped prop physics: it is launched forward, falls until it stops moving, then becomes
 * a large, gravity-free trigger that acts as a pickup zone. When the locally owned player
 * character enters, the prop is pulled toward it and the item is added to the props bar. Half a
 * second later the drop is destroyed through JBRPC.
 */
using UnityEngine;
using System.Collections;

public class PropDropControl : MonoBehaviour {
    private Rigidbody mRigidbody;
    private bool isUseG = true;
    private bool isPicked = false;

    void Start()
    {
        // A tiny collider lets the prop land and settle while flying; Continuous detection keeps
        // the fast launch from passing through thin geometry.
        gameObject.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.1f);
        gameObject.AddComponent<Rigidbody>().freezeRotation = true;
        mRigidbody = gameObject.GetComponent<Rigidbody>();
        mRigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        mRigidbody.velocity = transform.forward * 7;
    }

    void Update()
    {
        // Checked every 32nd frame and only once, through isUseG. When velocity is exactly zero,
        // gravity is switched off so the prop stays put after its collider becomes a 3-unit
        // trigger.
        if(isUseG && Time.frameCount % 32 == 0 && mRigidbody.velocity == Vector3.zero && mRigidbody.useGravity)
        {
            mRigidbody.useGravity = false;
            isUseG = false;
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
            gameObject.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
            gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Discrete;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // isPicked stops a second overlap from granting the item twice; the isMine check means
        // only the local player's own character picks it up on this client.
        if (!isPicked && other.gameObject.name.Contains(JBRoomLogic.networkPlayerPrefabName) && other.gameObject.GetComponent<PhotonView>().isMine)
        {
            isPicked = true;
            // Points toward the player, lifted by 0.3; for a player straight ahead this gives
            // (0,0.3,1), so the velocity is (0,1.5,5).
            Vector3 pullDirection = (other.gameObject.transform.position - transform.position).normalized + new Vector3(0f, 0.3f, 0f);
            mRigidbody.velocity = pullDirection * 5;
            DropPropItemInfo itemInfo = gameObject.GetComponent<DropPropPrefab>().itemInfo;
            UIPropsBarDirector.mInstance.UpdatePropBarByGetDropPropItem(itemInfo);
            StartCoroutine(DestroyProp(0.5f));
        }
    }

    IEnumerator DestroyProp(float delay)
    {
        yield return new WaitForSeconds(delay);
        JBRPC.mInstance.DestroyDropProRPC(gameObject);
    }
}
