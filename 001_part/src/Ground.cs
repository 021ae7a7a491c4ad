using System;
using UnityEngine;

[Serializable]
public class Ground : MonoBehaviour
{
    public static Ground instance;
    
    public virtual void Awake() {instance = this;}
    
    public virtual void OnCollisionEnter(Collision collision)
    {
        // DontRequireReceiver lets objects without an OnGroundCollided handler hit the ground
        // without an error.
        collision.gameObject.SendMessage("OnGroundCollided", SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void OnCollisionStay(Collision collision)
    {
    }
}
