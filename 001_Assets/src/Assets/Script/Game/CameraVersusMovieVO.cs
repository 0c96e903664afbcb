/*
 * Serializable keyframe records edited in the inspector and read by the start and end camera
 * sequences; each pairs a time in seconds from the sequence start with what to apply then.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraVersusMovieBlackVO
{
    public float time;
    public float durtion;
    public bool front;
}

[Serializable]
public class CameraVersusMovieIntroVO
{
    public float time;
    public bool show;
    public int ind;
    public int ghostInd;
}

[Serializable]
public class CameraVersusMovieRoadVO
{
    public Transform target;
    public float time;
}

[Serializable]
public class CameraVersusMovieScaleVO
{
    public float time;
    public float scale = 1f;
}

[Serializable]
public class CameraVersusMovieSoundVO
{
    public float time;
    public int ghostInd;
}

[Serializable]
public class CameraVersusMovieVO
{
    public float time;
    public float cameraField = 60f;
}
