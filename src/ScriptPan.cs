/*
 * Pans this object by dragging across a plane and, on release, slides it to the path point nearest
 * to where its recent motion was heading. Start builds a bounding box around the path points.
 * Update turns the pointer into a hit on the plane z = kPlaneDistance, moves the object against
 * the drag with smoothing and soft edge resistance, and runs the curve-driven slide. FixedUpdate
 * feeds the per-step motion samples that the release averages to pick the target and curve.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptPan : MonoBehaviour {

    public Transform[] path;
    [Range(0f, 2f)]
    public float slideFriction = 1f;
    [Range(0f, 1f)]
    public float slideSmoothness = 0.7f;
    [Range(0f, 4f)]
    public float slideSpeed = 1f;
    [Range(0f, 50f)]
    public float dragVelocity = 6f;
    [Range(0f, 1f)]
    public float edgeResistance = 0.18f;
    [Range(0f, 0.5f)]
    public float slideThresold = 1f;

    private float lerpValue;
    private float lerpSpeed;

    private Vector3 boxMin;
    private Vector3 boxMax; 
    private Bounds moveBounds;

    private Plane touchPlane;

    public float kPlaneDistance = 10;
    bool friction = true;

    private Vector3 startDragPos;

    private Vector3 startObjectPos;

    private Vector3 targetPos;
    private Vector3 fromPos;

    private bool isSliding;

    public bool kLockYAxis = true;
    public bool kLockXAxis;

    private Vector3 velocity;
    private Vector3 averageVelocity;
    private Vector3 previousPos;
    /// <summary>
    /// Holds up to previousPosCount per-physics-step displacements, not positions, with the oldest
    /// dropped first.
    /// </summary>
    private List<Vector3> previousPosArray;
    private int previousPosCount = 20;

    public AnimationCurve lerpCurve;
    public AnimationCurve sineCurve;
    private AnimationCurve usedCurve;

    private float distance = 0;
    void Start()
    {
        usedCurve = sineCurve;
        // Normal +z with distance -kPlaneDistance gives the plane z = kPlaneDistance, e.g. z = 10
        // by default.
        touchPlane = new Plane(Vector3.forward, - kPlaneDistance);
        previousPosArray = new List<Vector3>();
        
        float Xmin = Mathf.Infinity;
        float Ymin = Mathf.Infinity;
        float Zmin = Mathf.Infinity;

        float Xmax = -Mathf.Infinity;
        float Ymax = -Mathf.Infinity;
        float Zmax = -Mathf.Infinity;

        for(int i = 0; i < path.Length; i++)
        {
            Vector3 subPos = path[i].position ;
            if(subPos.x < Xmin)Xmin = subPos.x;
            if (subPos.y < Ymin) Ymin = subPos.y;
            if (subPos.z < Zmin) Zmin = subPos.z;

            if (subPos.x > Xmax) Xmax = subPos.x;
            if (subPos.y > Ymax) Ymax = subPos.y;
            if (subPos.z > Zmax) Zmax = subPos.z;
        }
        float moveError = 0.005f;
        boxMin = new Vector3(Xmin - moveError, Ymin - moveError, Zmin - moveError);
        boxMax = new Vector3(Xmax + moveError, Ymax + moveError, Zmax + moveError);

        moveBounds = new Bounds((boxMin + boxMax) / 2, boxMax - boxMin);
    }

	// Update is called once per frame
	void Update ()
    {

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition * slideSpeed);

        if(Input.GetMouseButtonDown(0))
        {
            // Clearing the samples limits the release average to this drag, and clearing isSliding
            // stops any slide still running.
            previousPosArray.Clear();
            startObjectPos = this.transform.position;
            isSliding = false;
            friction = true;
            if (touchPlane.Raycast(ray, out distance))
            {           
                startDragPos = ray.GetPoint(distance);
            }
        }
        
        if(Input.GetMouseButtonUp(0))
        {
            Transform nearestTransform = null;
            float lastDistance = Mathf.Infinity;

            if (previousPosArray != null)
            {
                averageVelocity = Vector3.zero;
                foreach (Vector3 subVelocity in previousPosArray)
                        averageVelocity += subVelocity;
                // With no FixedUpdate sample yet the average stays zero.
                averageVelocity = averageVelocity / Mathf.Max(1, previousPosArray.Count);
            }
            
            // Targets the path point nearest to the current position plus average step times
            // dragVelocity; e.g. average (0.1,0,0) with dragVelocity 6 looks 0.6 units ahead in x.
            for (int i = 0; i < path.Length; i++)
            {
                float value;
                if ((value = Vector3.Distance(this.transform.position + averageVelocity * dragVelocity, path[i].position)) < lastDistance)
                {
                    lastDistance = value;
                    nearestTransform = path[i];
                }
            }

            // A fast release picks lerpCurve and a slow one sineCurve, judged by the average
            // step's length against slideThresold.
            if (Vector3.Distance(Vector3.zero, averageVelocity) > slideThresold)
            {
                usedCurve = lerpCurve;
            }
            else
            {
                usedCurve = sineCurve;
            }

            if (nearestTransform != null)
            {
                targetPos = nearestTransform.position;
                fromPos = this.transform.position;
                lerpValue = 0;
                // Slide speed is inverse to distance, then clamped: 2 units gives 5/2 = 2.5, 1
                // unit gives 5 clamped to 3.8, and distance 0 gives infinity, also clamped to 3.8.
                lerpSpeed = Mathf.Clamp(5 / Vector3.Distance(this.transform.position, nearestTransform.position), 0.01f, 3.8f);
                isSliding = true;
                // The last character of the chosen point's name is parsed as a digit and sent as
                // the SetMessage argument to this object's components.
                int index = int.Parse(nearestTransform.name[nearestTransform.name.Length - 1].ToString());
                SendMessage("SetMessage", index, SendMessageOptions.DontRequireReceiver);
            }
        }

        if(Input.GetMouseButton(0) && touchPlane.Raycast(ray, out distance))
        {
            Vector3 sameFrictionPos = ray.GetPoint(distance);
            
            if(kLockXAxis)
            {
                sameFrictionPos.x = startDragPos.x;
            }
            if (kLockYAxis)
            {
                sameFrictionPos.y = startDragPos.y;
            }
            // Movement starts only once the pointer is more than slideFriction world units from
            // the press point; after the first move friction stays off for the rest of the drag.
            if (!friction || Vector3.Distance(startDragPos, sameFrictionPos) > slideFriction)
            {
                // The target is the start position minus the pointer offset, so the object moves
                // against the drag; slideSmoothness 0.7 keeps 70% of the current position and
                // moves 30% toward the target each frame.
                Vector3 desiredPosition = (startObjectPos - (sameFrictionPos - startDragPos)) * (1.0f - slideSmoothness) + this.transform.position * slideSmoothness;
                
                if (!moveBounds.Contains(desiredPosition))
                {
                    Vector3 clampedPos = new Vector3(Mathf.Clamp(desiredPosition.x, boxMin.x, boxMax.x), Mathf.Clamp(desiredPosition.y, boxMin.y, boxMax.y), Mathf.Clamp(desiredPosition.z, boxMin.z, boxMax.z));
                    // Only the edgeResistance fraction of the overshoot is kept: with boxMax.x 5
                    // and desired x 7, 7×0.18 + 5×0.82 = 5.36.
                    desiredPosition =  desiredPosition * edgeResistance +  clampedPos * (1f - edgeResistance);
                }
                this.transform.position = desiredPosition;
               

                friction = false;
            }
        }

        if (isSliding)
        {
            // Once lerpValue passes the last key's time, it is clamped there so this final frame
            // evaluates the curve's exact end value.
            if(lerpValue > usedCurve[usedCurve.length - 1].time)
            {
                isSliding = false;
                lerpValue = usedCurve[usedCurve.length - 1].time;
            }
           this.transform.position = Vector3.Lerp(fromPos, targetPos, usedCurve.Evaluate(lerpValue));
           lerpValue += Time.deltaTime * lerpSpeed;
        }
        
	}
    void FixedUpdate()
    {
        velocity = this.transform.position - previousPos;
        previousPos = this.transform.position;
        while (previousPosArray.Count >= previousPosCount)
            previousPosArray.RemoveAt(0);

        previousPosArray.Add(velocity);
    }
}
