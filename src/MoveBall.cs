/*
 * Moves an object through waypoints in its parent's local space, easing its speed up from zero
 * after each pause. It aims at a randomly offset target that slides back onto the waypoint.
 * Waypoints come from children tagged WayPoint, optionally joined by random copies; Start records
 * and then removes them, so Update needs at least one. When animateBall is set, two endless
 * coroutines add a breathing scale and a rotation that reverses direction at random intervals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MoveBall : MonoBehaviour
{
    int currentPoint;
    float currSpeed;
    public float waitOnPoint;
    Vector2 rndShift;

    //通用参数
    [Header("通用参数 : ")]
    [Space(10)]

    List<Vector3> wayPoint = new List<Vector3>();
    public float maxSpeed = 1;
    public float accSpeed = 0.08f;
    public float hitDistance = 0.1f;
    public float speedCloseToHit = 0.3f;
    public float waitOnPointMax = 1;
    public Vector2 rndShiftMax = new Vector2(2, 2);
    public float shiftSpeed = 0.1f;
    public float scaleAmount = 0.5f;
    public float scaleTime = 3;
    public float RotationMaxSpeed = 1;
    public float RotationAcceleration = 5;
    public float RotationChangeTime = 1; 
    public float RotationRandomTime = 2;
    public bool rndOrder;
    public bool animateBall;
    public float scaleTimeRnd;
    public int CirCleRangeScale = 2;
    public int RandomGenerateWayPointNum = 0;//随机生成路点的数量


    //初始化状态
    void Start()
    {
        //随机生成多个路点在当前可行走的区域
        if(RandomGenerateWayPointNum > 0)
        {
            // Copies of the first WayPoint child are placed at random points within collider
            // radius × CirCleRangeScale × local x scale of that child's parent origin, e.g. 0.5 ×
            // 2 × 1 = 1 unit.
            GameObject[] wayPointList = Utils.FindGameObjectsWithTagUnderTargetGo(this.gameObject, "WayPoint");
            if (wayPointList != null && wayPointList.Length > 0)
            {
                GameObject item = wayPointList[0];
                CircleCollider2D collider = this.gameObject.GetComponent<CircleCollider2D>();
                if (collider == null)
                {
                    Debug.LogError(string.Format("找不到 CircleCollider2D {0}",gameObject.name));
                    RandomGenerateWayPointNum = 0;
                }

                float range = collider == null ? 0 : collider.radius * CirCleRangeScale;

                for(int i = 0; i < RandomGenerateWayPointNum; ++i)
                {
                    Vector2 rangePos = Random.insideUnitCircle * range * transform.localScale.x;

                    GameObject newItemGO = GameObject.Instantiate(item);
                    newItemGO.transform.SetParent(item.transform.parent, false);
                    newItemGO.transform.localPosition = rangePos;
                    newItemGO.transform.localRotation = Quaternion.identity;
                    newItemGO.transform.localScale = Vector3.one;
                }
            }
            else
            {
                Debug.LogWarning(string.Format("{0} 下面找不到 tga 为 WayPoint 的go", gameObject.name));           
            }
        }


        //检查子物体， 如果确实为WayPoint， 就记录其坐标，并将他们删除， 删除之前需要将他们放到上级去
        int index = 0;
        // Reparenting removes the child from this transform, so index stays put and the next child
        // slides into that slot; only non-waypoints advance index. Because the child moves to this
        // object's parent with its world position kept, its localPosition is in the same space
        // Update moves this object in.
        for (int i = 0, count = this.transform.childCount; i < count; ++i)
        {
            Transform item = this.transform.GetChild(index);
            if (item.tag != "WayPoint")
            {
                index += 1;
                continue;
            }
            item.SetParent(transform.parent);
            wayPoint.Add(item.localPosition);
            GameObject.Destroy(item.gameObject);
        }

        rndShift = Vector2.zero;

        if (animateBall)
        {
            scaleTime += Random.Range(0, scaleTimeRnd);
            StartCoroutine(ScalingCoroutine());
            StartCoroutine(RotationCoroutine());
        }
    }
    
    // Update is called once per frame
    void Update()
    {
        if (waitOnPoint > 0)
        {
            waitOnPoint -= Time.deltaTime;
            return;
        }
            

        currSpeed = Mathf.MoveTowards(currSpeed, maxSpeed, accSpeed * Time.deltaTime);

        Vector3 newPos = transform.localPosition;
        Vector3 target = (wayPoint[currentPoint]) + new Vector3(rndShift.x, rndShift.y);

        float distanceSqr = Vector3.SqrMagnitude(target - newPos);
        // Slows down near the target: the squared distance is clamped to speedCloseToHit..1, so a
        // value of 4 gives full speed and 0.05 gives 0.3 with the defaults.
        float shiftVelocity = Mathf.Clamp(distanceSqr, speedCloseToHit, 1);

        newPos = Vector3.MoveTowards(newPos, target, currSpeed * shiftVelocity * Time.deltaTime);

        // The random offset decays toward zero, pulling the target back onto the real waypoint.
        rndShift = Vector2.MoveTowards(rndShift, Vector2.zero, currSpeed * shiftSpeed * Time.deltaTime);

        // hitDistance is compared with a squared distance, so 0.1 means about 0.32 units.
        if (distanceSqr < hitDistance)
        {
            currentPoint++;
            // Random order may pick the same point again.
            if (rndOrder)
                currentPoint = Random.Range(0, wayPoint.Count);

            currSpeed = 0;

            rndShift.x = Random.Range(-rndShiftMax.x, rndShiftMax.x);
            rndShift.y = Random.Range(-rndShiftMax.y, rndShiftMax.y);
            waitOnPoint = Random.Range(0, waitOnPointMax);

            if (currentPoint >= wayPoint.Count)
                currentPoint = 0;
        }

        transform.localPosition = newPos;
    }

    IEnumerator ScalingCoroutine()
    {
        if (scaleTime == 0)
            yield break;

        Vector3 initialScale = transform.localScale;

        float scaleTimer = 0;	
        // MoveTowards lands exactly on scaleTime, so the equality test ends the loop. This first
        // pass eases x alone from its start scale to scaleAmount larger along a quarter sine.
        while (scaleTimer != scaleTime)
        {
            scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime, Time.deltaTime);
			
			float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);
			
			float newX = Mathf.Lerp (initialScale.x,initialScale.x + scaleAmount, t);
			
			transform.localScale = new Vector2(newX, initialScale.y);
			
			yield return null;
        }

        while (true)
        {
            // The phase runs from a quarter turn to a full turn: x follows the sine and y the
            // cosine around the start scale. At scaleTime, x is at its peak and y at rest, which
            // matches the end of the first pass.
            scaleTimer = Mathf.MoveTowards(scaleTimer, scaleTime * 4, Time.deltaTime);

            float t = Mathf.Sin(scaleTimer / scaleTime * Mathf.PI * 0.5f);
            float tY = Mathf.Cos(scaleTimer / scaleTime * Mathf.PI * 0.5f);

            float newX = initialScale.x + scaleAmount * t;
            float newY = initialScale.y + scaleAmount * tY;

            transform.localScale = new Vector2(newX, newY);

            // At 4 × scaleTime the phase is a full turn, equal to phase zero, so the reset keeps
            // the motion smooth with a period of 4 × scaleTime.
            if (scaleTimer == scaleTime * 4)
            {
                scaleTimer = 0;
            }

            yield return null;
        }
    }

    IEnumerator RotationCoroutine()
    {
        if (RotationMaxSpeed == 0)
            yield break;

        float rotationTimer = 0;
	    float rotationSpeed = 0;
	    // Random starting direction, +1 or -1.
	    float sign = Mathf.Sign(Random.value - 0.5f);
	    float randomTime = Random.Range(0, RotationRandomTime);

	    while (true)
	    {
		    rotationTimer = Mathf.MoveTowards(rotationTimer, RotationChangeTime + randomTime, Time.deltaTime);
		    // Speed eases toward ±RotationMaxSpeed and is added to the angle each frame, so it is
		    // measured in degrees per frame.
		    rotationSpeed = Mathf.MoveTowards(rotationSpeed, sign * RotationMaxSpeed, RotationAcceleration * Time.deltaTime);
						
		    transform.rotation = Quaternion.Euler(0, 0, transform.localEulerAngles.z + rotationSpeed);
		
		    // Every RotationChangeTime plus a fresh random 0..RotationRandomTime seconds the
		    // direction flips, and the speed then eases through zero to the other side.
		    if (rotationTimer == RotationChangeTime + randomTime)
		    {
		        rotationTimer = 0;
			    randomTime = Random.Range(0, RotationRandomTime);
			    sign*=-1;			
		    }
		    yield return null;
	    }
    }
}
