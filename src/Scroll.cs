/*
 * Detects a one-finger horizontal swipe and reports its direction; call it once per frame. The
 * first touch position is stored as the start point. Once the finger has moved at least length
 * pixels mostly sideways, the result is 1 for leftward or -1 for rightward. After that, the touch
 * is ignored until all fingers lift.
 */
using UnityEngine;
using System.Collections;

public class Scroll : MonoBehaviour {
    float angleValue = 0.6f;
    float length = 10;   //滑动距离
    Vector2 mouse;
    bool touchActive;
    int touchCount;
    Touch touch;

    /// <summary>
    /// 返回滑动方向（左或右）
    /// </summary>
    /// <returns></returns>
    public int GetScrollResult()
    {
        touchCount = Input.touchCount;
        if (touchCount == 0)
        {
            mouse = Vector2.zero;
            touchActive = true;
        }
        else if (touchCount == 1 && touchActive)
        {
            touch = Input.GetTouch(0);
            if (mouse != Vector2.zero)
            {
                Vector2 v = touch.position;
                float dot;

                //求向量的夹角
                dot = Vector2.Dot(Vector3.up, (v - mouse).normalized);

                if (dot > -angleValue && dot < angleValue)
                {
                    if (mouse.x - v.x >= length)
                    {
                        touchActive = false;
                        return 1;
                    }
                    else if (v.x - mouse.x >= length)
                    {
                        touchActive = false;
                        return -1;
                    }
                }
            }
            else
            {
                mouse = touch.position;
            }
        }
        return 0;
    }

 
   IEnumerator doSlide()
    {
        touchActive = false;
        yield return new WaitForSeconds(0.2f); //避免一个划屏执行多次
        mouse = touch.position;
        touchActive = true;
    }
}
