/*
 * Turns touches into swipe directions. A touch that ends within half a second of starting, and
 * more than 50 pixels from where it began, sets one of four public static flags, chosen by the
 * larger axis of the movement. A cancelled touch clears all four flags.
 */
using UnityEngine;

public class SwipeScripts : MonoBehaviour {
	private float fingerStartTime = 0.0f;
	private Vector2 fingerStartPos = Vector2.zero;
	
	private bool isSwipe = false;
	private float minSwipeDist = 50.0f;
	private float maxSwipeTime = 0.5f;
	public static bool isPlayerSwipeRight =false;
	public static bool isPlayerSwipeLeft =false;
	public static bool isPlayerSwipeUp = false;
	public static bool isPlayerSwipeDown =false;
	
	void resetSwipe() {
		isPlayerSwipeRight =false;
		isPlayerSwipeLeft =false;
		isPlayerSwipeUp =false;
		isPlayerSwipeDown =false;
	}
	void Update()
	{	
		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				switch (touch.phase)
				{
				case TouchPhase.Began:
					isSwipe = true;
					fingerStartTime = Time.time;
					fingerStartPos = touch.position;
					break;
					
				case TouchPhase.Canceled:
					isSwipe = false;
					resetSwipe();
					
					break;
					
				case TouchPhase.Ended:
					
					float gestureTime = Time.time - fingerStartTime;
					float gestureDist = (touch.position - fingerStartPos).magnitude;

					if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
					{
						Vector2 direction = touch.position - fingerStartPos;
						Vector2 swipeType = Vector2.zero;
						
						// Equal axes count as vertical. For a move from (100,100) to (180,130) in
						// 0.3 s, the distance is about 85, and since 80 exceeds 30 the result is
						// Vector2.right, which sets isPlayerSwipeRight.
						if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
						{
							swipeType = Vector2.right * Mathf.Sign(direction.x);
						}
						else
						{
							swipeType = Vector2.up * Mathf.Sign(direction.y);
						}
						
						if (swipeType.x != 0.0f)
						{
							if (swipeType.x > 0.0f)
							{
								isPlayerSwipeRight = true;
							}
							else
							{
								isPlayerSwipeLeft = true;
							}
						}
						
						if (swipeType.y != 0.0f)
						{
							if (swipeType.y > 0.0f)
							{
								isPlayerSwipeUp = true;
							}
							else
							{
								isPlayerSwipeDown = true;
							}
						}
						
					}
					break;
				}
				
			}
		}
	}
}
