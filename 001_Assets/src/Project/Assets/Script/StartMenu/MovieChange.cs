/*
 * Tweens its object's local position. PlayMovie(X, num) slides x toward num at speedX per second.
 * PlayMovie(Y) jumps to topY and falls at speed until y reaches 0, then asks
 * MainMenuPlayer.instance to place and play the landing effect. Only the moving axis is tracked,
 * so the other local coordinates are written as zero.
 */
using UnityEngine;

public class MovieChange : MonoBehaviour {
    public float desX;
    public float speedX;
    public float topY;
    public float speed;
    public Transform downEffect;
    private Vector3 posVec1 = Vector3.zero;
    private Vector3 posVec2 = Vector3.zero;
    private bool isUpdateY = false;
    private bool isUpdateX = false;
    public void PlayMovie(MoveAxis moveAxis=MoveAxis.Y,float num=0)
    {
        switch (moveAxis)
        {
            case MoveAxis.X:
                isUpdateX = true;
                desX = num;
                posVec1.x = transform.localPosition.x;
                break;
            case MoveAxis.Y:
                isUpdateY = true;
                posVec2.y = topY;
                transform.localPosition = posVec2;
                break;
        }
    }
    void Update()
    {
        if (isUpdateX)
        {
            // The direction is picked by comparing the current x with desX. An overshoot is
            // clamped to desX and ends the tween, and an exact match ends it at once.
            if (transform.localPosition.x<desX)
            {
                posVec1.x += speedX * Time.deltaTime;
                if (posVec1.x > desX)
                {
                    isUpdateX = false;
                    posVec1.x = desX;
                }
                transform.localPosition = posVec1;
            }
            else if (transform.localPosition.x > desX)
            {
                posVec1.x -= speedX * Time.deltaTime;
                if (posVec1.x < desX)
                {
                    isUpdateX = false;
                    posVec1.x = desX;
                }
                transform.localPosition = posVec1;
            }
            else
            {
                isUpdateX = false;
            }
        }
        if(isUpdateY)
        {
            posVec2.y -= speed * Time.deltaTime;
            if(posVec2.y<=0)
            {
                isUpdateY = false;
                // Clamped so the object rests exactly at y = 0 when the landing is reported.
                posVec2.y = 0;
                MainMenuPlayer.instance.SetDownEffect(downEffect);
                MainMenuPlayer.instance.PlayeDown();
            }
            transform.localPosition = posVec2;
        }
    }
}
