/*
 * Makes a box-collider object act as a button that grows while pressed and forwards a click as a
 * named message to clickTarget, passing itself as the argument. A release or a drag past
 * kCancelDragDistance pixels restores the size, and a canceled press sends nothing.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class ScriptButton : MonoBehaviour
{
    public GameObject clickTarget;
    public string message;
    Vector3 mMouseDragStart = Vector3.zero;
    protected bool mClickCanceled = false;

    [Range(0f, 150f)]
    public float kCancelDragDistance = 25f;

    public float kScaleClicked = 1f;
    

    void OnMouseDown()
    {
        mMouseDragStart = Input.mousePosition; 
        mClickCanceled = false;
        // The collider is shrunk by the same factor so its world size stays put; e.g. factor 1.2
        // makes the scale ×1.2 and the size ÷1.2.
        transform.localScale *= kScaleClicked;
        BoxCollider myCollider = GetComponent<Collider>() as BoxCollider;
        myCollider.size /= kScaleClicked;
    }

    void OnMouseUp()
    {
        if (!mClickCanceled)
        {
            transform.localScale /= kScaleClicked;
            BoxCollider myCollider = GetComponent<Collider>() as BoxCollider;
            myCollider.size *= kScaleClicked;
        }
    }

    void OnMouseUpAsButton()
    {
        if (!mClickCanceled && clickTarget != null)
        {
            clickTarget.SendMessage(message, gameObject, SendMessageOptions.DontRequireReceiver);
           
        }
        
    }

    void OnMouseDrag()
    {
        if (!mClickCanceled && Vector3.Distance(mMouseDragStart, Input.mousePosition) > kCancelDragDistance)
        {
            mClickCanceled = true;
            transform.localScale /= kScaleClicked;
            BoxCollider myCollider = GetComponent<Collider>() as BoxCollider;
            myCollider.size *= kScaleClicked;
        }
    }
}
