/*
 * Hides its GameObject one second after the movie ends, or at once when GotoStop is called.
 */
using Cinemachine;
using UnityEngine;

public class MovieEndReaperHandler : MovieEndHandler
{
    private float endTime = 0f;

    protected override void MovieEnd() {
        base.MovieEnd();
        endTime = Time.time + 1;
    }

    void Update()
    {
        // endTime stays 0 until MovieEnd, so nothing is hidden before that.
        if (endTime > 0)
        {
            if (Time.time > endTime)
            {
                base.gameObject.SetActive(false);
            }
        }
    }

    public override void GotoStop()
    {
        base.GotoStop();
        base.gameObject.SetActive(false);
    }
}
